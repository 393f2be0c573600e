/*
 * Reads one string from a global variable list, picked by index, at random or from the end
 * according to listOrigin, and can remove it from the list. Returns an empty string when the
 * global variables hold no lists.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Makinom
{
	// Global variable list.
	// Variable list linked to Maki global variables.

	[EditorSettingInfo("Global Variable List", "The string value of a global variable list.", "", listName = "Variable List/Global")]
	public class StringValue_GlobalVariableListType : StringValue_BaseType
	{
		[EditorHelp(	"Variable Key",
		            "The key (name) of a string variable that holds the value that will be used.",
		            "")]
		[EditorInfo(expandWidth = true, isVariableField = true, noHorizontal = true, hideName = true, hide = true)]
		public string value = "";


		[EditorHelp(	"List Origin",
		            "Select which list index will be used:\n" +
					"- Index: The value of a defined index.\n" +
					"- Random: The value of a random index in the list.\n" +
					"- Last: The last value of the list.",
		            "")]
		public VariableListGetType listOrigin = VariableListGetType.Index;


		[EditorHelp(	"List Index",
		            "Define the index that will be used.",
		            "")]
		[EditorLayout("listOrigin", VariableListGetType.Index, endCheckGroup = true)]
		public FloatValue listIndex = new FloatValue();
		
		
		[EditorHelp(	"Remove From List",
		            "Removes the used value from the list.",
		            "")]
		public bool removeFromList = false;

		// Constructors.

		public StringValue_GlobalVariableListType()
		{
		}
		
		// Methods.

		public override string GetValue(DataCall call)
		{
			if (Maki.Game.Variables.HasLists)
			{
				// A null listIndex sends -1; otherwise the float index is cast to int, truncating
				// toward zero, so 2.9 becomes 2 and -0.5 becomes 0. The index is computed even
				// when listOrigin is Random or Last, and the list key is the literal text in
				// value.
				return Maki.Game.Variables.Lists.GetString(value, listOrigin, (null == listIndex) ? -1 : (int)listIndex.GetValue(call), removeFromList);
			}

			return "";
		}
		
		public override string ToString()
		{
			return value + "(Global Variable List)";
		}
	}
}
