/*
 * Branches a schematic to success or failed depending on whether the selected game objects pass a
 * string comparison against a schematic string value. The comparison uses each object's name, or
 * its tag when checkTag is set. The comparison mode in check is passed on to
 * ValueHelper.CheckValue, and needed decides whether every object or just one must pass. The
 * object list is handed back to the pool before the node finishes on next or nextFail.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Check Object Name", "Checks an object's name or tag.\n" +
		"If check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo(new string[] { "Game Object/Game Object", "Check/Game Object" })]
	public class CheckObjectNameNode : BaseSchematicCheckNode 
	{
		[EditorHelp("Check Tag", "Check the tag of the object.\n" +
			"If disabled, the name will be checked.")]
		public bool checkTag = false;

		[EditorHelp("Check Value", "The string value the name or tag will be checked with.")]
		public SchematicString value = new SchematicString();

		[EditorHelp("Check Type", "The check is valid if:\n" +
			"- Is Equal: The game object's name/tag equals the defined value.\n" +
			"- Starts With: The game object's name/tag starts with the defined value.\n" +
			"- Ends With: The game object's name/tag ends with the defined value.\n" +
			"- Contains: The game object's name/tag contains the defined value.")]
		public StringValueCheck check = StringValueCheck.IsEqual;

		[EditorInfo(isEnumToolbar=true, toolbarWidth=75, separator=true, titleLabel="Check Object")]
		[EditorHelp("Needed", "Either all or only one of the objects must match the defined name or tag.")]
		public Needed needed = Makinom.Needed.AllNeeded;
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		public override void SetData(DataObject data)
		{
			base.SetData(data);
			// The object selection is read only when a nested "checkObject" entry exists;
			// otherwise the field keeps its default selection.
			if (data.Contains<DataObject>("checkObject"))
			{
				usedObject.SetData(data.GetFile("checkObject"));
			}
		}

		public override void Execute(Schematic schematic)
		{
			List<GameObject> objectList = usedObject.GetObjects(schematic);
			// The string value is evaluated once, so every object is compared against the same
			// text.
			if (DoCheck(value.GetValue(schematic), objectList))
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

		// IsNeeded returns on the first passing object, and AllNeeded returns false on the first
		// failing one. Null entries are ignored, so a list with no non-null object gives false.
		// For example, names "Door1" and "Wall" with Starts With "Door" pass with IsNeeded on the
		// first object but fail with AllNeeded on the second.
		private bool DoCheck(string name, List<GameObject> list)
		{
			bool hasPassed = false;
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] != null)
				{
					if (checkTag ? ValueHelper.CheckValue(list[i].tag, name, check) : ValueHelper.CheckValue(list[i].name, name, check))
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
			return usedObject.ToString() + ": " + (checkTag ? "Tag " : "Name ") + check.ToString() + " " + value.ToString();
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}
	}
}
