using Makinom;
using UnityEngine;

namespace Makinom.Schematics {
    // String variable get schematic type.
    [EditorSettingInfo("Global Variable", "The string value of a global variable.", "", listName = "Variable/Global")]
    public class SchematicString_GlobalVariableType: SchematicString_BaseType {
        [EditorHelp("Variable Key", "The key (name) of a string variable that holds the value that will be used.", "")]
        [EditorInfo(expandWidth = true, isVariableField = true, noHorizontal = true, hideName = true, hide = true)]
        public string value = "";

        // Is the type the same as the defined check.
        public override bool Equals(SchematicString_BaseType check) {
            if(check is SchematicString_GlobalVariableType) {
                return value == ((SchematicString_GlobalVariableType)check).value;
            }
            return false;
        }

        // Get the value the type is holding.
        public override string GetValue(Schematic schematic) {
            return Maki.Game.Variables.GetString(value);
        }

		// Get a string value that defines the type.
		public override string ToString () {
			return value + "(Global Variable)";
		}
    }
}
