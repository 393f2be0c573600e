using Makinom;
using UnityEngine;

namespace Makinom.Schematics {
    // String variable get schematic type.
	[EditorSettingInfo("Persistent Data Path", "A path based on the persistent data folder (Application.persistentDataPath + defined path).", "", listName = "Path/Persistent Data Path")]
    public class SchematicString_PersistentDataPathType: SchematicString_BaseType {
        [EditorHelp("Path", "The path added to Application.persistentDataPath.", "")]
        [EditorInfo(expandWidth = true, isVariableField = true, noHorizontal = true, hideName = true, hide = true)]
        public string value = "";

        // Is the type the same as the defined check.
        public override bool Equals(SchematicString_BaseType check) {
            if(check is SchematicString_PersistentDataPathType) {
                return value == ((SchematicString_PersistentDataPathType)check).value;
            }
            return false;
        }

        // Get the value the type is holding.
        public override string GetValue(Schematic schematic) {
            return Application.persistentDataPath + value;
        }

		// Get a string value that defines the type.
		public override string ToString () {
			return value;
		}
    }
}
