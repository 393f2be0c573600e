/*
 * Branches to success or failed depending on whether the selected game objects exist, meaning
 * their entries in the fetched list are non-null. Needed decides whether one existing object is
 * enough or every entry must exist. The list goes back to the pool before either branch.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Object Exists", "Checks if a game object exists.\n" +
		"If the object exists, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo(new string[] { "Game Object/Game Object", "Check/Game Object" })]
	public class ObjectExistsNode : BaseSchematicCheckNode
	{
		[EditorInfo(separator = true, titleLabel = "Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Needed", "Either all or only one of the game objects must exist.")]
		[EditorInfo(isEnumToolbar = true, toolbarWidth = 75)]
		public Needed needed = Makinom.Needed.IsNeeded;

		public override void SetData(DataObject data)
		{
			base.SetData(data);
			if (data.Contains<DataObject>("onObject"))
			{
				usedObject.SetData(data.GetFile("onObject"));
			}
		}

		public override void Execute(Schematic schematic)
		{
			List<GameObject> objectList = usedObject.GetObjects(schematic);

			if (Check(objectList))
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

		// An empty list fails in both modes. With IsNeeded, the first non-null entry returns true.
		// With AllNeeded, the first null returns false and reaching the end returns true. For
		// example, [A, null] passes with IsNeeded but fails with AllNeeded.
		private bool Check(List<GameObject> list)
		{
			if (list.Count > 0)
			{
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i] != null)
					{
						if (Needed.IsNeeded == needed)
						{
							return true;
						}
					}
					else
					{
						if (needed == Needed.AllNeeded)
						{
							return false;
						}
					}
				}

				if (needed == Needed.AllNeeded)
				{
					return true;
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
	}
}
