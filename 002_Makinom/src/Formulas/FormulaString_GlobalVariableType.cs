/*
 * Returns the string stored in a global variable under the key in value. Instances compare equal
 * when their keys match, and ToString labels the key as global.
 */
using UnityEngine;

namespace Makinom.Formulas
{
	[EditorSettingInfo("Global Variable", "The string value of a global variable.", "", listName="Variable/Global")]
	public class FormulaString_GlobalVariableType : FormulaString_BaseType 
	{
		[EditorInfo(expandWidth = true,
					isVariableField = true,
					noHorizontal = true,
					hideName = true,
					hide = true)]
		[EditorHelp("Variable Key", "The key (name) of a string variable that holds the value that will be used.", "")]
		public string value = "";

        public override bool Equals(FormulaString_BaseType check)
        {
            if (check is FormulaString_GlobalVariableType)
            {
                return value == (check as FormulaString_GlobalVariableType).value;
            }
            return false;
        }


		public override string GetValue(FormulaCall call)
		{
            // Handling of a missing key is left to the global variable store; nothing here adds a
            // default.
            return Maki.Game.Variables.GetString(value);
		}
		
		public override string ToString ()
		{
			return value+"(Global Variable)";
		}
	}
}
