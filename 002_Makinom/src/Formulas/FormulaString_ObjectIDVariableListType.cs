/*
 * Reads one string from a variable list of the object variables registered under objectID.
 * GetValue fetches that handler from Maki.Game and needs it to be non-null and to hold lists. Only
 * then does it evaluate the index and ask the lists for the entry; otherwise it returns "".
 * ToString shows key and object ID. There is no Equals override, so comparisons return false.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Makinom.Formulas
{
	[EditorSettingInfo("Object ID Variable List", "The string value of an object variable list (found by 'Object ID').", "", listName="Variable List/Object ID")]
	public class FormulaString_ObjectIDVariableListType : FormulaString_BaseType 
	{
		[EditorInfo(expandWidth = true,
					isVariableField = true,
					noHorizontal = true,
					hideName = true,
					hide = true)]
		[EditorHelp("Variable Key", "The key (name) of a string variable that holds the value that will be used.", "")]
		public string value = "";
		
		[EditorInfo(expandWidth = true)]
		[EditorHelp("Object ID", "Define the object ID of the object variable.\nIf the object ID doesn't exist yet, it will be created.", "")]
		public string objectID = "";

		[EditorHelp("List Origin", "Select which list index will be used:\n- Index: The value of a defined index.\n- Random: The value of a random index in the list.\n- Last: The last value of the list.", "")]
		public VariableListGetType listOrigin = VariableListGetType.Index;
		
		[EditorLayout("listOrigin", VariableListGetType.Index, endCheckGroup=true)]
		[EditorHelp("List Index", "Define the index that will be used.", "")]
		public FormulaFloat listIndex = new FormulaFloat();
		
		[EditorHelp("Remove From List", "Removes the used value from the list.", "")]
		public bool removeFromList = false;

		public override string GetValue(FormulaCall call)
		{
            VariableHandler handler = Maki.Game.GetObjectVariables(objectID);
			if (handler != null)
            {
                if (handler.HasLists)
                {
                    // Evaluated only after both checks pass. The float is truncated toward zero,
                    // so 3.7 gives index 3, and a null formula gives -1.
                    int index = (listIndex != null) ? (int)listIndex.GetValue(call) : -1;
                    return handler.Lists.GetString(value, listOrigin, index, removeFromList);
                }
			}
			return "";
		}
		
		public override string ToString ()
		{
			return value+" ("+objectID+")";
		}
	}
}
