/*
 * Assigns a texture to a named property on the materials of renderers found on each object picked
 * by usedObject, one object per step. Execute gathers the objects, reads the delay once and starts
 * Continue. Each Continue call changes one object's renderers, advances index, and then either
 * schedules the next step through schematic.StartContinue or recurses when the delay is zero or
 * less. ChangeRenderer picks the main material or one entry of the materials array, depending on
 * useIndexed. The list, index and delay fields are shared across these calls for the length of one
 * run.
 */
using System.Collections.Generic;
using Makinom.Schematics;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
	[NodeInfo("Game Object/Renderer")]
	[EditorHelp("Material Texture", "Changes a texture of a renderer's material or indexed material.", "")]
	public class MaterialTextureNode : BaseSchematicNode
	{
		/// <summary>
		/// Holds the current run's objects between steps; null when no run is active.
		/// </summary>
		List<GameObject> list = null;
		
		[EditorHelp("Texture", "Select the texture that will be used.", "")]
		public SchematicTextureSelection texture = new SchematicTextureSelection();

		[EditorHelp("Property Name", "Define the property name of the texture, e.g.:\n- _MainTex: The main texture.\n- _BumpMap: The normal map.\n- _Cube: The reflection cubemap.", "")]
		public SchematicString propertyName = new SchematicString("_MainTex");

		[EditorHelp("Material Index", "The index of the material.", "")] 
		[EditorLayout("useIndexed", true, endCheckGroup=true, autoInit=true)]
		public SchematicFloat materialIndex;

		[EditorHelp("Change Indexed Material", "Change a material texture of the renderer's material array (renderer.materials).\nIf disabled, the renderer's main material texture will be changed (renderer.material).", "")] 
		public bool useIndexed = false;
		
		[EditorInfo(separator=true,titleLabel="Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Scope", "Select the scope of renderers that will be used:\n- Single: A single renderer attached to the game object.\n- In Children: A single renderer attached to the game object or any child object.\n- In Parent: A single renderer attached to the game object or any parent object.\n- From Root: A single renderer attached to the game object's root or any child object (from the root).\n- All: All renderers attached to the game object.\n- All In Children: All renderers attached to the game object and child objects.\n- All In Parent: All renderers attached to the game object and parent objects.\n- All From Root: All renderers attached to the game object's root and child objects (from the root).", "")]
		public ComponentScope scope = ComponentScope.Single;

		[EditorHelp("Time Between (s)", "The time in seconds between changing two game objects.\nOnly used if greater than 0 and more than one game object will be changed.", "")]
		public SchematicFloat timeBetweenValue = new SchematicFloat();
		[EditorHelp("Wait Between", "Wait for all game objects to change before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
		public bool waitBetween = true;

		private int index = 0;

		private float tmpTimeBetween = 0;
		
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			if (data.Contains<float>("timeBetween"))
			{
				float temp = 0;
				data.Get<float>("timeBetween",ref temp);
				timeBetweenValue = new SchematicFloat(temp);
			}
			if (data.Contains<DataObject>("useObject"))
			{
				usedObject.SetData(data.GetFile("useObject"));
			}
		}
	
		public override void Execute(Schematic schematic)
		{
			// A list left from a run that has not finished is handed to
			// Maki.Pooling.GameObjectLists before a new one is fetched.
			if (list != null)
			{
				Maki.Pooling.GameObjectLists.Add(list);
			}
			list = usedObject.GetObjects(schematic);
			index = 0;
			if (list.Count > 0)
			{
				tmpTimeBetween = timeBetweenValue.GetValue(schematic);
				Continue(schematic);
				if (!waitBetween)
				{
					schematic.NodeFinished(next);
				}
			}
			else
			{
				// With no objects, Continue is never called, so list[index] is never read on an
				// empty list, and the next node runs at once.
				Maki.Pooling.GameObjectLists.Add(list);
				list = null;
				schematic.NodeFinished(next);
			}
		}
	
		public override void Continue(Schematic schematic)
		{
			// Null entries are skipped but still count toward index.
			if (list[index] != null)
			{
				if (ComponentHelper.IsSingleScope(scope))
				{
					ChangeRenderer(ComponentHelper.GetSingle<Renderer>(list[index], scope), schematic);
				}
				else
				{
					Renderer[] temp = ComponentHelper.GetAll<Renderer>(list[index], scope);
					if (temp != null)
					{
						for (int i=0; i<temp.Length; ++i)
						{
							ChangeRenderer(temp[i], schematic);
						}
					}
				}
			}
			index++;
			if (index < list.Count)
			{
				// A delay of zero or less makes each step call the next directly, so all objects
				// change before Execute returns.
				if (tmpTimeBetween > 0)
				{
					schematic.StartContinue(tmpTimeBetween, this);
				}
				else
				{
					Continue(schematic);
				}
			}
			else
			{
				Maki.Pooling.GameObjectLists.Add(list);
				list = null;
				index = 0;
				// Example: with waitBetween on, a delay of 1 and three objects, two delays pass
				// before the next node runs.
				if (waitBetween)
				{
					schematic.NodeFinished(next);
				}
			}
		}
		
		private void ChangeRenderer(Renderer renderer, Schematic schematic)
		{
			if (renderer != null)
			{
				if (useIndexed)
				{
					// Truncated toward zero, so 2.9 selects material 2; out-of-range indexes
					// change nothing.
					int ind = (int)materialIndex.GetValue(schematic);
					if (ind >= 0 && ind < renderer.materials.Length && renderer.materials[ind] != null)
					{
						// Renderer.material and Renderer.materials give this renderer its own
						// material instances, so the change does not reach the shared material
						// asset.
						renderer.materials[ind].SetTexture(propertyName.GetValue(schematic), texture.GetTexture(schematic));
					}
				}
				else if (renderer.material != null)
				{
					renderer.material.SetTexture(propertyName.GetValue(schematic), texture.GetTexture(schematic));
				}
			}
		}
		
		public override string GetNodeDetails ()
		{
			// The material index is appended only when useIndexed is set, as ', index ' followed
			// by materialIndex.
			return usedObject.ToString()+": "+texture.ToString()+", "+propertyName+(useIndexed?(", index "+materialIndex.ToString()):"");
		}
		
		public override Color EditorColor 
		{ 
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}
	}
}
