/*
 * Reads one string from a variable list kept in an ObjectVariablesComponent on a selected game
 * object. GetValue resolves the game object, finds one component within the configured scope, and
 * takes its variable handler. Only a handler that exists and holds lists is asked for the entry,
 * using the index formula, origin and remove flag. Any missing link along that chain yields "".
 * There is no Equals override, so comparisons return false.
 */
using UnityEngine;
using System.Collections.Generic;
using Makinom.Behaviours;

namespace Makinom.Formulas
{
	[EditorSettingInfo("Object Variable List", "The string value of an object variable list (from a game object).", "", listName="Variable List/Object")]
	public class FormulaString_ObjectVariableListType : FormulaString_BaseType 
	{
		[EditorInfo(expandWidth = true,
					isVariableField = true,
					noHorizontal = true,
					hideName = true,
					hide = true)]
		[EditorHelp("Variable Key", "The key (name) of a string variable that holds the value that will be used.", "")]
		public string value = "";
		
		public FormulaObjectSelection fromObject = new FormulaObjectSelection();

		[EditorHelp("Scope", "Select the scope of object variable components that will be used:\n- Single: A single object variable component attached to the game object.\n- In Children: A single object variable component attached to the game object or any child object.\n- In Parent: A single object variable component attached to the game object or any parent object.\n- From Root: A single object variable component attached to the game object's root or any child object (from the root).\n- All: All object variable components attached to the game object.\n- All In Children: All object variable components attached to the game object and child objects.\n- All In Parent: All object variable components attached to the game object and parent objects.\n- All From Root: All object variable components attached to the game object's root and child objects (from the root).", "")]
		public ComponentScope objectScope = ComponentScope.InChildren;

		[EditorHelp("List Origin", "Select which list index will be used:\n- Index: The value of a defined index.\n- Random: The value of a random index in the list.\n- Last: The last value of the list.", "")]
		public VariableListGetType listOrigin = VariableListGetType.Index;
		
		[EditorLayout("listOrigin", VariableListGetType.Index, endCheckGroup=true)]
		[EditorHelp("List Index", "Define the index that will be used.", "")]
		public FormulaFloat listIndex = new FormulaFloat();
		
		[EditorHelp("Remove From List", "Removes the used value from the list.", "")]
		public bool removeFromList = false;

		public override string GetValue(FormulaCall call)
		{
			VariableHandler handler = null;
			GameObject go = fromObject.GetObject(call);
			if (go != null)
			{
				// ToSingleScope converts the configured scope before the lookup, and only the
				// single component returned is read.
				ObjectVariablesComponent com = ComponentHelper.Get<ObjectVariablesComponent>(go, ComponentHelper.ToSingleScope(this.objectScope));
				if (com != null)
				{
					handler = com.Handler;
				}
			}
			
			if (handler != null)
            {
                if (handler.HasLists)
                {
                    // The index is computed for every origin. The cast truncates toward zero, so
                    // 1.99 gives 1, and a null formula gives -1.
                    int index = (listIndex != null) ? (int)listIndex.GetValue(call) : -1;
                    return handler.Lists.GetString(value, listOrigin, index, removeFromList);
                }
			}
			// Reached when the object, component or handler is missing, or when the handler has no
			// lists.
			return "";
		}
		
		public override string ToString ()
		{
			return value+" ("+fromObject+")";
		}
	}
}
