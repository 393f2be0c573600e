/*
 * Extracts one axis of a Vector3 variable as a float. GetValue resolves the first handler from the
 * variable selection, reads the Vector3 at the resolved key, and returns the component chosen by
 * axisType.
 */
using Makinom;
using UnityEngine;

namespace Makinom.Schematics {
    // Float variable get schematic type.
    [EditorSettingInfo("Vector3 Variable", "The axis of a Vector3 variable.", "", listName = "Variable/Vector 3")]
    public class SchematicFloat_Vector3VariableType: SchematicFloat_BaseType {
        [EditorHelp("Axis", "Select the axis that will be used.", "")]
        [EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150f)]
        public AxisType axisType = AxisType.X;
        public SchematicVariableGet variable = new SchematicVariableGet();

        // Get the value the type is holding.
        public override float GetValue(Schematic schematic) {
			// Default used when no handler is found, so every axis then reads 0.
			Vector3 value = Vector3.zero;
            VariableHandler handler = variable.GetFirstHandler(schematic);
            if (handler != null) {
				value = variable.GetVector3(schematic, handler, variable.key.GetValue(schematic));
            }
			// Example: a value of (1, 2, 3) with axisType Y returns 2.
			if(axisType == AxisType.X) {
				return value.x;
			}else if(AxisType.Y == axisType) {
				return value.y;
			}else if(AxisType.Z == axisType) {
				return value.z;
			}
            // Reached only for an AxisType other than X, Y or Z.
            return 0f;
        }

        public override string ToString() {
            return variable + "." + axisType;
        }
    }
}
