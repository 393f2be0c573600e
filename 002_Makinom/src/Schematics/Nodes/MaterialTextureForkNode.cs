/*
 * Branches the schematic on the texture found in a renderer's material. Each object from
 * usedObject is searched for renderers within scope, and the first renderer whose texture passes
 * one of the textureCheck entries chooses that entry's next node. Execute walks the objects and
 * their renderers, while CheckTexture reads the texture, tests the checks in order and passes the
 * chosen node back through its ref parameter. If nothing matches, the node continues at next,
 * shown as 'Failed'. GetNextCount, GetNextName, GetNext and SetNext expose next as output 0 and
 * each check as its index plus one.
 */
using System.Collections.Generic;
using Makinom.Schematics;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
	[NodeInfo("Game Object/Renderer")]
	[EditorHelp("Material Texture Fork", "Checks the texture of a renderer's material.\nIf a texture matches, it's next node will be executed.\nIf no texture matches, 'Failed' will be executed.", "")]
	public class MaterialTextureForkNode : BaseSchematicNode
	{
		[EditorHelp("Property Name", "Define the property name of the texture, e.g.:\n- _MainTex: The main texture.\n- _BumpMap: The normal map.\n- _Cube: The reflection cubemap.", "")]
		public SchematicString propertyName = new SchematicString("_MainTex");
		
		[EditorHelp("Material Index", "The index of the material.", "")] 
		[EditorLayout("useIndexed", true, endCheckGroup=true, autoInit=true)]
		public SchematicFloat materialIndex;

		[EditorInfo(separator=true)]
		[EditorHelp("Check Indexed Material", "Check a material texture of the renderer's material array (renderer.materials).\nIf disabled, the renderer's main material texture will be checked (renderer.material).", "")] 
		public bool useIndexed = false;
		
		[EditorInfo(separator=true,titleLabel="Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Scope", "Select the scope of renderers that will be used:\n- Single: A single renderer attached to the game object.\n- In Children: A single renderer attached to the game object or any child object.\n- In Parent: A single renderer attached to the game object or any parent object.\n- From Root: A single renderer attached to the game object's root or any child object (from the root).\n- All: All renderers attached to the game object.\n- All In Children: All renderers attached to the game object and child objects.\n- All In Parent: All renderers attached to the game object and parent objects.\n- All From Root: All renderers attached to the game object's root and child objects (from the root).", "")]
		public ComponentScope scope = ComponentScope.Single;

		[EditorArray(false, "Add Texture", "Adds a texture that will be checked.", "",
		             "Remove", "Removes this texture.", "",
		             isMove=true, isCopy=true, noRemoveCount=1,
		             foldout=true, foldoutText=new string[]{"Texture","Define the texture that must be matched.",""})]
		public SchematicTextureCheck[] textureCheck = new SchematicTextureCheck[] {new SchematicTextureCheck()};
	
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			if (data.Contains<DataObject>("useObject"))
			{
				usedObject.SetData(data.GetFile("useObject"));
			}
		}

		public override void Execute(Schematic schematic)
		{
			// Starts as the 'Failed' output and is replaced only when a check matches.
			int check = next;
			List<GameObject> list = usedObject.GetObjects(schematic);
			for (int i=0; i<list.Count; ++i)
			{
				if (list[i] != null)
				{
					if (ComponentHelper.IsSingleScope(scope))
					{
						if (CheckTexture(ref check, ComponentHelper.GetSingle<Renderer>(list[i], scope), schematic))
						{
							// The first match ends the search; later objects are not checked.
							break;
						}
					}
					else
					{
						Renderer[] temp = ComponentHelper.GetAll<Renderer>(list[i], scope);
						if (temp != null)
						{
							// Records a match inside the renderer loop so the outer object loop
							// can stop as well.
							bool found = false;
							for (int j=0; j<temp.Length; ++j)
							{
								if (CheckTexture(ref check, temp[j], schematic))
								{
									found = true;
									break;
								}
							}
							if (found)
							{
								break;
							}
						}
					}
				}
			}
			// The object list is handed to Maki.Pooling.GameObjectLists only after the search, on
			// both the matched and the failed path.
			Maki.Pooling.GameObjectLists.Add(list);
			schematic.NodeFinished(check);
		}

		private bool CheckTexture(ref int check, Renderer renderer, Schematic schematic)
		{
			if (renderer != null)
			{
				Texture texture = null;
				if (useIndexed)
				{
					// The float index is truncated toward zero, so 1.7 reads material 1 and -0.5
					// becomes 0, which passes the range check; an index at or past the array
					// length yields no texture and so no match.
					int ind = (int)materialIndex.GetValue(schematic);
					if (ind >= 0 && ind < renderer.materials.Length && renderer.materials[ind] != null)
					{
						texture = renderer.materials[ind].GetTexture(propertyName.GetValue(schematic)); 
        			}
    			}
    			else if (renderer.material != null)
    			{
    				texture = renderer.material.GetTexture(propertyName.GetValue(schematic)); 
    			}
    			// Checks run in array order and the first passing one wins, so when two checks
    			// would match, only the earlier one's output is taken.
    			if (texture != null)
    			{
    				for (int i=0; i<textureCheck.Length; ++i)
    				{
    					if (textureCheck[i].Check(texture, schematic))
    					{
    						check = textureCheck[i].next;
    						return true;
    					}
    				}
				}
			}
			return false;
		}
		
		public override string GetNodeDetails()
		{
			return usedObject.ToString();
		}
		
		public override Color EditorColor 
		{ 
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}
		
		/// <summary>
		/// Output 0 is 'Failed'; output k is labelled with textureCheck[k-1] and its zero-based
		/// position, so output 2 reads '1: ' followed by the second check.
		/// </summary>
		public override string GetNextName(int index)
		{
			if (index == 0)
			{
				return "Failed";
			}
			else if (index > 0)
			{
				return (index-1)+": "+textureCheck[index-1].ToString();
			}
			return "";
		}
	
		public override int GetNextCount()
		{
			// There is one output per check plus the 'Failed' output, so two checks give 3.
			return textureCheck.Length+1;
		}
	
		public override int GetNext(int index)
		{
			if (index == 0)
			{
				return next;
			}
			else if (index > 0)
			{
				return textureCheck[index-1].next;
			}
			// Negative indexes have no output.
			return -1;
		}
		
		public override void SetNext(int index, int next)
		{
			if (index == 0)
			{
				this.next = next;
			}
			else if (index > 0)
			{
				// Example: index 1 rewires the first check's output.
				textureCheck[index-1].next = next;
			}
		}
	}
}
