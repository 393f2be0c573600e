using Makinom;
using UnityEngine;

namespace Makinom.Schematics {
    // String variable get schematic type.
    [EditorSettingInfo("Local Variable", "The string value of a local variable.", "", listName = "Variable/Local")]
    public class SchematicString_LocalVariableType: SchematicString_BaseType {
        [EditorHelp("Variable Key", "The key (name) of a string variable that holds the value that will be used.", "")]
        [EditorInfo(expandWidth = true, isVariableField = true, noHorizontal = true, hideName = true, hide = true)]
        public string value = "";

        // Is the type the same as the defined check.
        public override bool Equals(SchematicString_BaseType check) {
            if(check is SchematicString_LocalVariableType) {
                return value == ((SchematicString_LocalVariableType)check).value;
            }
            return false;
        }

        // Get the value the type is holding.
        public override string GetValue(Schematic schematic) {
            return schematic.Variables.GetString(value);
        }

		// Get a string value that defines the type.
		public override string ToString () {
			return value + "(Local Variable)";
		}
    }
}
