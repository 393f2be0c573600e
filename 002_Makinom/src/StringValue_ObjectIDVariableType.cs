/*
 * Returns a string variable from the object variables found by objectID, or an empty string when
 * Maki.Game.GetObjectVariables returns null; unlike the list form, no HasLists check is made.
 */
using UnityEngine;

namespace Makinom
{
	// Object ID variable.
	// Variable linked to Maki object ID user variables.

	[EditorSettingInfo("Object ID Variable", "The string value of an object variable (found by 'Object ID').", "", listName = "Variable/Object ID")]
	public class StringValue_ObjectIDVariableType : StringValue_BaseType
	{
		[EditorHelp(	"Variable Key",
		            "The key (name) of a string variable that holds the value that will be used.",
		            "")]
		[EditorInfo(expandWidth = true, isVariableField = true, noHorizontal = true, hideName = true, hide = true)]
		public string value = "";
		
		
		[EditorHelp(	"Object ID",
		            "Define the object ID of the object variable.\nIf the object ID doesn't exist yet, it will be created.",
		            "")]
		[EditorInfo(expandWidth = true)]
		public string objectID = "";
		
		// Constructors.

		public StringValue_ObjectIDVariableType()
		{
		}
		
		// Methods.

		public override string GetValue(DataCall call)
		{
			VariableHandler handler = Maki.Game.GetObjectVariables(objectID);
			if (null != handler)
			{
				// The variable key in value is used as typed, not resolved through the call, e.g.
				// value name with objectID npc1 reads name from that object's variables.
				return handler.GetString(value);
			}

			return "";
		}
		
		public override string ToString()
		{
			return value + " (" + objectID + ")";
		}
	}
}
