/*
 * Returns the string stored under the key in value within the object variables registered for
 * objectID. It returns "" when Maki.Game gives no handler for that ID. Equality needs both the key
 * and the object ID to match.
 */
using UnityEngine;

namespace Makinom.Formulas
{
	[EditorSettingInfo("Object ID Variable", "The string value of an object variable (found by 'Object ID').", "", listName="Variable/Object ID")]
	public class FormulaString_ObjectIDVariableType : FormulaString_BaseType 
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

        public override bool Equals(FormulaString_BaseType check)
        {
            if (check is FormulaString_ObjectIDVariableType)
            {
                FormulaString_ObjectIDVariableType obj = (FormulaString_ObjectIDVariableType)check;
                return (value == obj.value && objectID == obj.objectID);
            }
            return false;
        }

		public override string GetValue(FormulaCall call)
		{
            // The handler is looked up anew on every evaluation, so the current registration for
            // the ID is always the one read.
            VariableHandler handler = Maki.Game.GetObjectVariables(objectID);
			if (handler != null)
            {
                return handler.GetString(value);
			}
			return "";
		}
		
		public override string ToString ()
		{
			// Display only: the key followed by the object ID in brackets.
			return value+" ("+objectID+")";
		}
	}
}
