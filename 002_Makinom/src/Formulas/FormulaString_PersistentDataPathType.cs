/*
 * Builds a path string under Unity's persistent data folder by appending the configured text to
 * Application.persistentDataPath. Equality and ToString use only that text.
 */
using UnityEngine;

namespace Makinom.Formulas
{
	[EditorSettingInfo("Persistent Data Path", "A path based on the persistent data folder (Application.persistentDataPath + defined path).", "", listName="Path/Persistent Data Path")]
	public class FormulaString_PersistentDataPathType : FormulaString_BaseType 
	{
		[EditorInfo(expandWidth = true,
					isVariableField = true,
					noHorizontal = true,
					hideName = true,
					hide = true)]
		[EditorHelp("Path", "The path added to Application.persistentDataPath.", "")]
		public string value = "";

        public override bool Equals(FormulaString_BaseType check)
        {
            if (check is FormulaString_PersistentDataPathType)
            {
                return value == (check as FormulaString_PersistentDataPathType).value;
            }
            return false;
        }
		
		public override string GetValue(FormulaCall call)
		{
            // Simple concatenation without a separator, so a value like "/saves/slot1.dat" must
            // carry its leading slash.
            return Application.persistentDataPath + value;
		}
		
		public override string ToString ()
		{
			return value;
		}
	}
}
