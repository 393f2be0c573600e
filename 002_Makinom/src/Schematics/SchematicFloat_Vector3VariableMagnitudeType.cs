/*
 * Turns a Vector3 variable into its length or squared length as a float. GetValue takes the first
 * handler from the variable selection, reads the Vector3 stored under the resolved key, and
 * applies magnitude or sqrMagnitude depending on isSquareMagnitude.
 */
using Makinom;
using UnityEngine;

namespace Makinom.Schematics {
    // Float variable get schematic type.
    [EditorSettingInfo("Vector3 Variable Magnitude", "The magnitude (length) of a Vector3 variable.", "", listName = "Variable/Vector 3 Magnitude")]
    public class SchematicFloat_Vector3VariableMagnitudeType: SchematicFloat_BaseType {
        [EditorHelp("Square Magnitude", "Uses the square magnitude instead of the magnitude.\nThe square magnitude is the squared length of the Vector3 value.", "")]
        public bool isSquareMagnitude = false;
        public SchematicVariableGet variable = new SchematicVariableGet();

        // Get the value the type is holding.
        public override float GetValue(Schematic schematic) {
            // Stays zero when no handler is found, so both modes then return 0.
            Vector3 value = Vector3.zero;
            VariableHandler handler = variable.GetFirstHandler(schematic);
            if (handler != null) {
                value = variable.GetVector3(schematic, handler, variable.key.GetValue(schematic));
            }
            // Example: (3, 4, 0) gives 5 as magnitude and 25 as sqrMagnitude. The squared form
            // skips the square root.
            return isSquareMagnitude ? value.sqrMagnitude : value.magnitude;
        }

        public override string ToString() {
            return variable.ToString()+"."+(isSquareMagnitude ? "sqrMagnitude" : "magnitude");
        }
    }
}
