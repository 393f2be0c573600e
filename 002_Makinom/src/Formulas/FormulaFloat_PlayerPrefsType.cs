/*
 * Reads an int or a float stored in Unity's PlayerPrefs under a fixed key and returns it as a
 * float.
 */
using UnityEngine;

namespace Makinom.Formulas
{
    /// <summary>
    /// A value from PlayerPrefs.
    /// </summary>
    [EditorSettingInfo("Player Prefs", "The value of a PlayerPrefs int or float variable.", "", listName = "Variable/Player Prefs")]
    public class FormulaFloat_PlayerPrefsType : FormulaFloat_BaseType
    {
        [EditorHelp("PlayerPrefs Key", "The key (name) of the PlayerPrefs that contains the value.", "")]
        [EditorInfo(expandWidth = true, isVariableField = true, noHorizontal = true, hideName = true, hide = true)]
        public string playerPrefsKey = "";

        [EditorHelp("Is Int", "The value will be taken from an Integer PlayerPrefs (using GetInt).\nIf disabled, the value will be taken from a Float PlayerPrefs (using GetFloat)."
           , "")]
        public bool isInt = false;

        public FormulaFloat_PlayerPrefsType()
        {
        }

        public override float GetValue(FormulaCall call)
        {
            if (isInt)
            {
                // PlayerPrefs.GetInt returns 0 when the key is missing, and the int is widened to
                // float.
                return PlayerPrefs.GetInt(playerPrefsKey);
            }
            else
            {
                // PlayerPrefs.GetFloat returns 0 when the key is missing.
                return PlayerPrefs.GetFloat(playerPrefsKey);
            }
        }

        public override string ToString()
        {
            return playerPrefsKey;
        }
    }
}
