/*
 * Finds game objects in the scene by name, tag or attached component (the check can also be
 * 'starts with', 'ends with' or 'contains', and be inverted), either the first one or all of them,
 * optionally only those within or outside a range of a position, and optionally the nearest one.
 * Used outside of schematics (HUDs, UI components, timelines); the name comes from a string value
 * of the data call. The schematic version is SchematicFindObjectSetting.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Makinom
{
	public class FindObjectSetting : BaseData
	{
		[EditorHelp("Search Type", "Select how the game object will be searched:\n- Name: Using the game object's name.\n- Tag: Using the game object's tag.\n- Component: Using the name of a component attached to the game object.", "")]
		public FindObjectTypeSimple type = FindObjectTypeSimple.Name;

		[EditorHelp("Find All", "Find all objects with the defined name, tag or component.\nIf disabled, the first object found will be used.", "")]
		public bool multiple = false;

		[EditorHelp("Search Name", "The name, tag or component to search for.\nWhen searching for a name, you can use '/' to traverse hierarchies like a path to get child objects.", "")]
		[EditorInfo(expandWidth = true)]
		public StringValue name = new StringValue();

		[EditorHelp("Check Type", "The check is valid if:\n- Is Equal: The game object's name/tag equals the defined value.\n- Starts With: The game object's name/tag starts with the defined value.\n- Ends With: The game object's name/tag ends with the defined value.\n- Contains: The game object's name/tag contains the defined value.", "")]
		[EditorLayout(new string[] { "type", "type" }, new object[] { FindObjectTypeSimple.Name, FindObjectTypeSimple.Tag }, needed = Needed.One)]
		public StringValueCheck nameCheck = StringValueCheck.IsEqual;

		[EditorHelp("Is Valid", "The check must be valid to use the game object.\nIf disabled, the check must be invalid (e.g. name doesn't contain the defined value).", "")]
		[EditorLayout(endCheckGroup = true)]
		public bool nameIsValid = true;

		[EditorHelp("Check Range", "Check of the game object's distance to a defined position:\n- None: Don't check the distance.\n- In Range: The game object must be within a defined range (i.e. range - threshold).\n- Out Of Range: The game object must be outside a defined range (i.e. range + threshold).", "")]
		[EditorInfo(separator = true, titleLabel = "Range Settings")]
		public RangeCheckType rangeCheck = RangeCheckType.None;

		[EditorLayout("rangeCheck", RangeCheckType.None, elseCheckGroup = true, autoInit = true)]
		public RangeValue range;

		[EditorHelp("Nearest Object", "Find the nearest object in range.\nIf disabled, the first object in range will be used.", "")]
		[EditorLayout("multiple", false, endCheckGroup = true, endGroups = 2, setDefault = true, defaultValue = false)]
		public bool useNearest = false;

		public FindObjectSetting()
		{
		}

		/// <summary>
		/// Finds the game objects; the returned list is taken from the game object list pool (hand
		/// it back with Maki.Pooling.GameObjectLists.Add).
		/// </summary>
		public List<GameObject> Find(Vector3 position, DataCall call)
		{
			List<GameObject> list = Maki.Pooling.GameObjectLists.Get();
			Find(position, call, list);
			return list;
		}

		/// <summary>
		/// Finds the game objects and adds them to the list.
		/// </summary>
		/// <param name="position">The position the range is checked from.</param>
		/// <param name="call">The call the search name is taken from.</param>
		/// <param name="list">The list the found game objects are added to.</param>
		public void Find(Vector3 position, DataCall call, List<GameObject> list)
		{
			string searchName = name != null ? name.GetValue(call) : "";
			Range tmpRange = RangeCheckType.None == rangeCheck || range == null ? null : range.GetRange(call);
			int start = list.Count;

			// the plain lookups find a single object by exact name or tag
			if (!multiple && tmpRange == null && nameCheck == StringValueCheck.IsEqual && nameIsValid &&
				FindObjectTypeSimple.Component != type)
			{
				GameObject found = FindObjectTypeSimple.Name == type ?
					GameObject.Find(searchName) :
					GameObject.FindGameObjectWithTag(searchName);
				if (found != null)
				{
					list.Add(found);
				}
				return;
			}

			System.Type componentType = null;
			if (FindObjectTypeSimple.Component == type)
			{
				componentType = TypeHandler.GetType(searchName, typeof(Component));
				if (componentType == null)
				{
					return;
				}
			}

			GameObject[] objects = GameObject.FindObjectsOfType<GameObject>();
			for (int i = 0; i < objects.Length; i++)
			{
				if (objects[i] == null)
				{
					continue;
				}
				if (FindObjectTypeSimple.Name == type)
				{
					if (nameIsValid != ValueHelper.CheckValue(objects[i].name, searchName, nameCheck))
					{
						continue;
					}
				}
				else if (FindObjectTypeSimple.Tag == type)
				{
					if (nameIsValid != ValueHelper.CheckValue(objects[i].tag, searchName, nameCheck))
					{
						continue;
					}
				}
				else if (objects[i].GetComponent(componentType) == null)
				{
					continue;
				}
				if (tmpRange != null && !tmpRange.Check(rangeCheck, position, objects[i]))
				{
					continue;
				}
				list.Add(objects[i]);
				if (!multiple && (!useNearest || tmpRange == null))
				{
					break;
				}
			}

			// keep only the nearest of the found objects
			if (!multiple && tmpRange != null && useNearest && list.Count - start > 1)
			{
				int nearest = -1;
				float min = Mathf.Infinity;
				for (int i = start; i < list.Count; i++)
				{
					float distance = Mathf.Infinity;
					tmpRange.Check(rangeCheck, position, list[i], ref distance);
					if (distance < min)
					{
						min = distance;
						nearest = i;
					}
				}
				if (nearest >= 0)
				{
					GameObject current = list[nearest];
					list.RemoveRange(start, list.Count - start);
					list.Add(current);
				}
			}
		}

		public override string ToString()
		{
			return type.ToString() + " " + (name != null ? name.ToString() : "");
		}
	}
}
