using Makinom;
using UnityEngine;

namespace Makinom.Schematics {
    // String variable get schematic type.
	[EditorSettingInfo("Data Path", "A path based on the game data folder (Application.dataPath + defined path).", "", listName = "Path/Data Path")]
    public class SchematicString_DataPathType: SchematicString_BaseType {
        [EditorHelp("Path", "The path added to Application.dataPath.", "")]
        [EditorInfo(expandWidth = true, isVariableField = true, noHorizontal = true, hideName = true, hide = true)]
        public string value = "";

        // Is the type the same as the defined check.
        public override bool Equals(SchematicString_BaseType check) {
            if(check is SchematicString_DataPathType) {
                return value == ((SchematicString_DataPathType)check).value;
            }
            return false;
        }

        // Get the value the type is holding.
        public override string GetValue(Schematic schematic) {
            return Application.dataPath + value;
        }

		// Get a string value that defines the type.
		public override string ToString () {
			return value;
		}
    }
}
