/*
 * Returns the string stored under the key in value among the local variables carried by the
 * FormulaCall. The result therefore depends on which call evaluates it. Keys decide equality.
 */
using UnityEngine;

namespace Makinom.Formulas
{
	[EditorSettingInfo("Local Variable", "The string value of a local variable.", "", listName="Variable/Local")]
	public class FormulaString_LocalVariableType : FormulaString_BaseType 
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
            if (check is FormulaString_LocalVariableType)
            {
                return value == (check as FormulaString_LocalVariableType).value;
            }
            return false;
        }
		
		public override string GetValue(FormulaCall call)
		{
			// Requires a call with local variables; both are used directly.
			return call.localVariables.GetString(value);
		}
		
		public override string ToString ()
		{
			return value+"(Local Variable)";
		}
	}
}
