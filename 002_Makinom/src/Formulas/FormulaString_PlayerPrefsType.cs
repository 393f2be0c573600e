/*
 * Reads a string saved in Unity's PlayerPrefs under the key in value. Instances are equal when
 * their keys match, and ToString marks the key as a PlayerPrefs entry.
 */
using UnityEngine;

namespace Makinom.Formulas
{
	[EditorSettingInfo("Player Prefs", "The string value of a PlayerPrefs string variable.", "", listName="Variable/Player Prefs")]
	public class FormulaString_PlayerPrefsType : FormulaString_BaseType 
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
            if (check is FormulaString_PlayerPrefsType)
            {
                return value == (check as FormulaString_PlayerPrefsType).value;
            }
            return false;
        }
		
		public override string GetValue(FormulaCall call)
		{
			// PlayerPrefs returns an empty string for a key that was never saved, so a missing
			// setting reads as "".
			return PlayerPrefs.GetString(value);
		}
		
		public override string ToString ()
		{
			return value+" (PlayerPrefs)";
		}
	}
}
