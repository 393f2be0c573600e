/*
 * Builds a path string under the game's data folder by appending the configured text to
 * Application.dataPath. Equality and ToString use only that appended text.
 */
using UnityEngine;

namespace Makinom.Formulas
{
	[EditorSettingInfo("Data Path", "A path based on the game data folder (Application.dataPath + defined path).", "", listName="Path/Data Path")]
	public class FormulaString_DataPathType : FormulaString_BaseType 
	{
		[EditorInfo(expandWidth = true,
					isVariableField = true,
					noHorizontal = true,
					hideName = true,
					hide = true)]
		[EditorHelp("Path", "The path added to Application.dataPath.", "")]
		public string value = "";

        public override bool Equals(FormulaString_BaseType check)
        {
            if (check is FormulaString_DataPathType)
            {
                return value == (check as FormulaString_DataPathType).value;
            }
            return false;
        }
		
		public override string GetValue(FormulaCall call)
		{
            // Plain concatenation adds no separator, so the value should start with one, such as
            // "/Saves".
            return Application.dataPath + value;
		}
		
		public override string ToString ()
		{
			return value;
		}
	}
}
