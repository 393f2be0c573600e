using Makinom;
using System;

namespace Makinom.Schematics {
    // String variable get schematic type.
	[EditorSettingInfo("GUID", "Creates a new, unique GUID.", "", listName = "Value/GUID")]
	public class SchematicString_GUIDType: SchematicString_BaseType {

        // Get the value the type is holding.
        public override string GetValue(Schematic schematic) {
            return Guid.NewGuid().ToString();
        }

		// Get a string value that defines the type.
		public override string ToString () {
			return "GUID";
		}
	}
}
