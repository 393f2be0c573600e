using Makinom;
using UnityEngine;

namespace Makinom.Schematics {
    // String variable get schematic type.
    [EditorSettingInfo("Game Object Tag", "The tag of a game object.", "", listName = "Game Object/Tag")]
    public class SchematicString_GameObjectTagType: SchematicString_BaseType {

        public SchematicObjectSelection fromObject = new SchematicObjectSelection();

        // Is the type the same as the defined check.
        public override bool Equals(SchematicString_BaseType check) {
            if(check is SchematicString_GameObjectTagType) {
                return fromObject.Equals(((SchematicString_GameObjectTagType)check).fromObject);
            }
            return false;
        }

        // Get the value the type is holding.
        public override string GetValue(Schematic schematic) {
            GameObject value = fromObject.GetObject(schematic);
            if(value != null) {
                return value.tag;
            }
            return "";
        }

        public override string ToString() {
            return "Tag("+fromObject+")";
        }
    }
}
