/*
 * Sets the layer of each selected game object, and by default of all its children, to a value
 * taken from a schematic float. Values outside Unity's 0 to 31 layer range skip the change and the
 * node still continues.
 */
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Set Object Layer", "Sets an object's layer.", "")]
	[NodeInfo("Game Object/Game Object")]
	public class SetObjectLayerNode : BaseSchematicNode 
	{
		[EditorHelp("Set Child Objects", "Sets the layer of child objects of the selected game object.\n" +
			"If disabled, only the selected object will be set.")]
		public bool setChilObjects = true;

		[EditorHelp("Layer", "The layer the game object will be set to.")]
		public SchematicFloat layer = new SchematicFloat();
		
		[EditorInfo(separator=true, titleLabel="Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		public override void SetData(DataObject data)
		{
			base.SetData(data);
			if (data.Contains<DataObject>("setObject"))
			{
				usedObject.SetData(data.GetFile("setObject"));
			}
		}

		public override void Execute(Schematic schematic)
		{
			// The cast truncates, so 3.9 becomes layer 3.
			int tmpLayer = (int)layer.GetValue(schematic);
			// Unity layers run from 0 to 31, so values such as 32 or -1 change nothing; in that
			// case the objects are never fetched, so no list needs pooling.
			if (tmpLayer >= 0 && tmpLayer < 32)
			{
				var objects = usedObject.GetObjects(schematic);
				for (int i = 0; i < objects.Count; i++)
				{
					if (objects[i] != null)
					{
						if (setChilObjects)
						{
							// Passing true includes inactive children, and the object's own
							// Transform is in the result, so the object itself is set too.
							Transform[] children = objects[i].GetComponentsInChildren<Transform>(true);
							for (int j = 0; j < children.Length; j++)
							{
								if (children[j] != null) { children[j].gameObject.layer = tmpLayer; }
							}
						}
						else
						{
							objects[i].layer = tmpLayer;
						}
					}
				}
		
				Maki.Pooling.GameObjectLists.Add(objects);
			}

			schematic.NodeFinished(next);
		}	

		public override string GetNodeDetails()
		{
			return usedObject.ToString() + ": " + layer.ToString();
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}
	}
}
