/*
 * Holds a fixed string set in the editor and returns it unchanged from GetValue and ToString. The
 * second constructor presets it, and instances are equal when their texts match.
 */
using UnityEngine;

namespace Makinom.Formulas
{
	[EditorSettingInfo("Value", "A defined value.", "", listName="Value/Value")]
	public class FormulaString_ValueType : FormulaString_BaseType
	{
		[EditorInfo(expandWidth = true,
					isVariableField = true,
					noHorizontal = true,
					hideName = true,
					hide = true)]
		[EditorHelp("Value", "The text will be used as value.", "")]
		public string value = "";
		
		public FormulaString_ValueType()
		{
		}
		
		public FormulaString_ValueType(string value)
		{
			this.value = value;
		}

        public override bool Equals(FormulaString_BaseType check)
        {
            if (check is FormulaString_ValueType)
            {
                return value == (check as FormulaString_ValueType).value;
            }
            return false;
        }

		public override string GetValue(FormulaCall call)
		{
			// The call is ignored, so the result is the same for every evaluation.
			return value;
		}
		
		public override string ToString ()
		{
			return value;
		}
	}
}
