/*
 * Compares two object selections and branches to success when they refer to the same game objects,
 * otherwise to failed. Both lists are fetched first and both go back to the pool whatever the
 * result. Needed switches between matching the whole lists position by position and finding any
 * object the two lists share.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Is Object", "Checks if 2 game objects are the same.\n" +
		"If the objects are the same, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo(new string[] { "Game Object/Game Object", "Check/Game Object" })]
	public class IsObjectNode : BaseSchematicCheckNode 
	{
		[EditorInfo(separator=true, titleLabel="Object 1")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorInfo(separator = true, titleLabel="Object 2")]
		public SchematicObjectSelection usedObject2 = new SchematicObjectSelection();

		[EditorHelp("Needed", "Either all or only one of the game objects must match.")]
		[EditorInfo(separator = true, isEnumToolbar=true, toolbarWidth=75)]
		public Needed needed = Makinom.Needed.IsNeeded;

		public override void SetData(DataObject data)
		{
			base.SetData(data);
			if (data.Contains<DataObject>("onObject"))
			{
				usedObject.SetData(data.GetFile("onObject"));
			}
			if (data.Contains<DataObject>("onObject2"))
			{
				usedObject2.SetData(data.GetFile("onObject2"));
			}
		}

		public override void Execute(Schematic schematic)
		{
			List<GameObject> objectList = usedObject.GetObjects(schematic);
			List<GameObject> objectList2 = usedObject2.GetObjects(schematic);

			if (Check(objectList, objectList2))
			{
				Maki.Pooling.GameObjectLists.Add(objectList);
				Maki.Pooling.GameObjectLists.Add(objectList2);
				schematic.NodeFinished(next);
			}
			else
			{
				Maki.Pooling.GameObjectLists.Add(objectList);
				Maki.Pooling.GameObjectLists.Add(objectList2);
				schematic.NodeFinished(nextFail);
			}
		}

		private bool Check(List<GameObject> list, List<GameObject> list2)
		{
			// If either list is empty, the check fails in both modes.
			if (list.Count > 0 && list2.Count > 0)
			{
				if (needed == Needed.AllNeeded)
				{
					// AllNeeded requires equal lengths and the same object at each index, so order
					// matters. For example, [A,B] against [B,A] fails, and a null on either side
					// also fails.
					if (list.Count == list2.Count)
					{
						for (int i = 0; i < list.Count; i++)
						{
							if ((list[i] == null || list2[i] == null) || (list[i] != list2[i]))
							{
								return false;
							}
						}

						return true;
					}
				}
				else if (Needed.IsNeeded == needed)
				{
					// IsNeeded compares every pair looking for a non-null object present in both
					// lists. For example, [A,B] against [C,B] succeeds through B.
					for (int i = 0; i < list.Count; i++)
					{
						if (list[i] != null) 
						{ 
							for (int j = 0; j < list2.Count; j++)
							{
								if ((list2[j] != null) && (list[i] == list2[j]))
								{
									return true;
								}
							}
						}
					}
				}
			}

			return false;
		}

		// Only the first selection appears in the node details.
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
