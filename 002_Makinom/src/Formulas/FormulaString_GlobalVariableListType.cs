/*
 * Reads one string from a global variable list stored under the key in value. GetValue checks that
 * global lists exist, evaluates the index formula, and hands key, origin, index and the remove
 * flag to the list store. With no lists it returns "". There is no Equals override, so comparisons
 * return false.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Makinom.Formulas
{
	[EditorSettingInfo("Global Variable List", "The string value of a global variable list.", "", listName="Variable List/Global")]
	public class FormulaString_GlobalVariableListType : FormulaString_BaseType 
	{
		[EditorInfo(expandWidth = true,
					isVariableField = true,
					noHorizontal = true,
					hideName = true,
					hide = true)]
		[EditorHelp("Variable Key", "The key (name) of a string variable that holds the value that will be used.", "")]
		public string value = "";

		[EditorHelp("List Origin", "Select which list index will be used:\n- Index: The value of a defined index.\n- Random: The value of a random index in the list.\n- Last: The last value of the list.", "")]
		public VariableListGetType listOrigin = VariableListGetType.Index;
		
		[EditorLayout("listOrigin", VariableListGetType.Index, endCheckGroup=true)]
		[EditorHelp("List Index", "Define the index that will be used.", "")]
		public FormulaFloat listIndex = new FormulaFloat();

		[EditorHelp("Remove From List", "Removes the used value from the list.", "")]
		public bool removeFromList = false;

		public override string GetValue(FormulaCall call)
		{
            if (Maki.Game.Variables.HasLists)
            {
                // The index is evaluated whatever the origin, and the cast truncates toward zero:
                // 2.9 gives 2 and -0.5 gives 0. A null formula sends -1.
                int index = (listIndex != null) ? (int)listIndex.GetValue(call) : -1;
                return Maki.Game.Variables.Lists.GetString(value, listOrigin, index, removeFromList);
            }
            return "";
		}
		
		public override string ToString ()
		{
			return value+"(Global Variable List)";
		}
	}
}
