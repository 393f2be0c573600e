using Makinom;
using UnityEngine;

namespace Makinom.Schematics {
    // String variable get schematic type.
    [EditorSettingInfo("Player Prefs", "The string value of a PlayerPrefs variable.", "", listName = "Variable/Player Prefs")]
    public class SchematicString_PlayerPrefsType: SchematicString_BaseType {
        [EditorHelp("PlayerPrefs Key", "The key (name) of a string PlayerPrefs variable that holds the value that will be used.", "")]
        [EditorInfo(expandWidth = true, isVariableField = true, noHorizontal = true, hideName = true, hide = true)]
        public string value = "";

        // Is the type the same as the defined check.
        public override bool Equals(SchematicString_BaseType check) {
            if(check is SchematicString_PlayerPrefsType) {
                return value == ((SchematicString_PlayerPrefsType)check).value;
            }
            return false;
        }

        // Get the value the type is holding.
        public override string GetValue(Schematic schematic) {
            return PlayerPrefs.GetString(value);
        }

		// Get a string value that defines the type.
		public override string ToString () {
			return value + " (PlayerPrefs)";
		}
    }
}
