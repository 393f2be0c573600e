using Makinom;
using UnityEngine;

namespace Makinom.Schematics {
    // String variable get schematic type.
    [EditorSettingInfo("Game Object Name", "The name of a game object.", "", listName = "Game Object/Name")]
    public class SchematicString_GameObjectNameType: SchematicString_BaseType {

        public SchematicObjectSelection fromObject = new SchematicObjectSelection();

        // Is the type the same as the defined check.
        public override bool Equals(SchematicString_BaseType check) {
            if(check is SchematicString_GameObjectNameType) {
                return fromObject.Equals(((SchematicString_GameObjectNameType)check).fromObject);
            }
            return false;
        }

        // Get the value the type is holding.
        public override string GetValue(Schematic schematic) {
            GameObject value = fromObject.GetObject(schematic);
            if(value != null) {
                return value.name;
            }
            return "";
        }

        public override string ToString() {
            return "Name("+fromObject+")";
        }
    }
}
