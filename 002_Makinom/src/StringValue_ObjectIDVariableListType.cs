/*
 * Reads one string from a string variable list in the object variables found under objectID,
 * picked by index, at random or from the end according to listOrigin, and can remove it from the
 * list. No handler, or a handler without lists, gives an empty string.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Makinom
{
	// Object ID variable list.
	// Variable list linked to Maki object ID user variables.

	[EditorSettingInfo("Object ID Variable List", "The string value of an object variable list (found by 'Object ID').", "", listName = "Variable List/Object ID")]
	public class StringValue_ObjectIDVariableListType : StringValue_BaseType
	{
		[EditorHelp(	"Variable Key",
		            "The key (name) of a string variable that holds the value that will be used.",
		            "")]
		[EditorInfo(expandWidth = true, isVariableField = true, noHorizontal = true, hideName = true, hide = true)]
		public string value = "";
		
		
		/// <summary>
		/// Used exactly as typed; both objectID and value are plain strings, not resolved through
		/// the call.
		/// </summary>
		[EditorHelp(	"Object ID",
		            "Define the object ID of the object variable.\nIf the object ID doesn't exist yet, it will be created.",
		            "")]
		[EditorInfo(expandWidth = true)]
		public string objectID = "";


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

		public StringValue_ObjectIDVariableListType()
		{
		}
		
		// Methods.

		public override string GetValue(DataCall call)
		{
			VariableHandler handler = Maki.Game.GetObjectVariables(objectID);
			if (null != handler)
			{
				if (handler.HasLists)
				{
					// A null listIndex passes -1; otherwise the float index is cast to int,
					// truncating toward zero, e.g. 1.7 gives 1. It is evaluated even when
					// listOrigin is Random or Last.
					return handler.Lists.GetString(value, listOrigin, (null == listIndex) ? -1 : (int)listIndex.GetValue(call), removeFromList);
				}
			}

			return "";
		}
		
		public override string ToString()
		{
			// Shows the variable key followed by the object ID in parentheses.
			return value + " (" + objectID + ")";
		}
	}
}
