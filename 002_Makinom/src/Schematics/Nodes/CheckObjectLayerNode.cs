/*
 * Schematic check node that reads a layer number from a schematic float and branches to the
 * success or failed output, depending on whether all of the selected game objects, or just one of
 * them, are on that layer. SetData reads the object selection from a nested "checkObject" entry
 * when one is present. Execute returns the fetched list to the pooled list store before finishing
 * on either branch.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Check Object Layer", "Checks an object's layer.\n" +
		"If check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo(new string[] { "Game Object/Game Object", "Check/Game Object" })]
	public class CheckObjectLayerNode : BaseSchematicCheckNode 
	{
		[EditorHelp("Layer", "The layer the game object must be on.")]
		public SchematicFloat layer = new SchematicFloat();

		[EditorInfo(isEnumToolbar=true, toolbarWidth=75, separator=true, titleLabel="Check Object")]
		[EditorHelp("Needed", "Either all or only one of the objects must be on the defined layer.")]
		public Needed needed = Makinom.Needed.AllNeeded;
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		public override void SetData(DataObject data)
		{
			base.SetData(data);
			if (data.Contains<DataObject>("checkObject"))
			{
				usedObject.SetData(data.GetFile("checkObject"));
			}
		}

		public override void Execute(Schematic schematic)
		{
			List<GameObject> objectList = usedObject.GetObjects(schematic);
			// The cast truncates the float, so a value of 8.7 checks layer 8.
			if (DoCheck((int)layer.GetValue(schematic), objectList))
			{
				Maki.Pooling.GameObjectLists.Add(objectList);
				schematic.NodeFinished(next);
			}
			else
			{
				Maki.Pooling.GameObjectLists.Add(objectList);
				schematic.NodeFinished(nextFail);
			}
		}

		// With IsNeeded the first matching object returns true. With AllNeeded the first mismatch
		// returns false. Null entries are skipped, so an empty list or a list of only nulls gives
		// false in both modes.
		private bool DoCheck(int tmpLayer, List<GameObject> list)
		{
			bool hasPassed = false;
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] != null)
				{
					if (list[i].layer == tmpLayer)
					{
						if (Needed.IsNeeded == needed)
						{
							return true;
						}
						hasPassed = true;
					}
					else
					{
						if (needed == Needed.AllNeeded)
						{
							return false;
						}
					}
				}
			}
			return hasPassed;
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
