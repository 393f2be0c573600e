/*
 * Reads one axis of a Vector3 variable as a float for formulas. GetValue asks the variable
 * selection for its first handler and reads the vector stored under the key that the selection
 * resolves for this call. It then returns the x, y or z component chosen by axisType.
 */
using UnityEngine;
using Makinom;
using Makinom.Formulas;

namespace Makinom.Formulas
{
	[EditorSettingInfo("Vector3 Variable", "The axis of a Vector3 variable.", "", listName="Variable/Vector 3")]
	public class FormulaFloat_Vector3VariableType : FormulaFloat_BaseType
	{
        public FormulaVariableGet variable = new FormulaVariableGet();

        [EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150f)]
        [EditorHelp("Axis", "Select the axis of the Vector3 that will be used.", "")]
        public AxisType axisType = AxisType.X;

        public FormulaFloat_Vector3VariableType()
        {
		}

        public override float GetValue(FormulaCall call)
        {
            // Starts at zero, so a missing handler yields 0 for any axis. For example, a stored
            // (1, 2, 3) with axis Y returns 2.
            Vector3 vector = Vector3.zero;
            VariableHandler firstHandler = variable.GetFirstHandler(call);
            if (firstHandler != null)
            {
                vector = variable.GetVector3(call, firstHandler, variable.key.GetValue(call));
            }
            if (axisType == AxisType.X)
            {
                return vector.x;
            }
            else if (AxisType.Y == axisType)
            {
                return vector.y;
            }
            else if (AxisType.Z == axisType)
            {
                return vector.z;
            }
            return 0f;
        }

		public override string ToString ()
		{
            // Display text is the variable selection followed by the axis name, such as ".X".
            return variable + "." + axisType;
		}
	}
}
