/*
 * Reports how many Vector3 values a variable list holds, as a float. GetValue takes the first
 * variable handler from the listCount selection, resolves the list key for the current schematic,
 * and asks that handler's lists for the Vector3 count.
 */
using Makinom;
using System.Collections.Generic;

namespace Makinom.Schematics {
    // Float variable list get schematic type.
    [EditorSettingInfo("Vector3 List Count", "The number of values in a Vector3 variable list.", "", listName = "List Count/Vector 3")]
    public class SchematicFloat_Vector3ListCountType: SchematicFloat_BaseType {

        public SchematicVariable listCount = new SchematicVariable();

        // Get the value the type is holding.
        public override float GetValue(Schematic schematic) {
            VariableHandler handler = listCount.GetFirstHandler(schematic);
            // Both checks guard the Lists access. If either fails, the method returns 0.
            if (handler != null && handler.HasLists) {
				return handler.Lists.CountVector3(listCount.key.GetValue(schematic));
            }
            return 0f;
        }

        public override string ToString() {
            return listCount.ToString();
        }
    }
}
