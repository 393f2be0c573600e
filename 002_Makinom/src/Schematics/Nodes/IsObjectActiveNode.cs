/*
 * Branches to the Active or Inactive output depending on whether the selected game objects are
 * active. Activity is judged by each object's own flag when checkActiveSelf is set, otherwise by
 * activeInHierarchy. Needed chooses whether one active object is enough or all must be active. The
 * list is returned to the pool before either branch finishes, and GetNextName gives the two
 * outputs their labels.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Is Object Active", "Checks if a game object is active (enabled) or inactive (disabled).\n" +
		"If the object is active, 'Active' will be executed, otherwise 'Inactive'.", "")]
	[NodeInfo(new string[] { "Game Object/Game Object", "Check/Game Object" })]
	public class IsObjectActiveNode : BaseSchematicCheckNode 
	{
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Needed", "Either all or only one of the game objects must be active.")]
		[EditorInfo(isEnumToolbar = true, toolbarWidth=75)]
		public Needed needed = Makinom.Needed.IsNeeded;

		[EditorHelp("Check Active Self", "Checks if the game object itself is active.\n" +
			"If disabled, checks if the game object is active in the hierarchy (e.g. the game object is active, but " +
			"a parent object is inactive, making the game object not active in the scene).")]
		public bool checkActiveSelf = false;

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

		// An empty list always gives false. With AllNeeded, reaching the end of the loop returns
		// true when no non-null object was inactive, so a list holding only nulls counts as all
		// active. With IsNeeded, only finding an active object returns true.
		private bool Check(List<GameObject> list)
		{
			if (list.Count > 0)
			{
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i] != null)
					{
						if ((checkActiveSelf ? list[i].activeSelf : list[i].activeInHierarchy))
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

		public override string GetNextName(int index)
		{
			// These are the labels for the two outputs; any other index gets an empty name.
			if (index == 0) { return "Active"; }
			else if (index == 1) { return "Inactive"; }
			return "";
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}
	}
}
