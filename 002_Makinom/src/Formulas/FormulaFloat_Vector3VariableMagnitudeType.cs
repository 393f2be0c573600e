/*
 * Reads a Vector3 variable and returns its length or squared length.
 */
using UnityEngine;

namespace Makinom.Formulas
{
    /// <summary>
    /// The magnitude of a Vector3 variable.
    /// </summary>
    [EditorSettingInfo("Vector3 Variable Magnitude", "The magnitude (length) of a Vector3 variable.", "", listName = "Variable/Vector 3 Magnitude")]
    public class FormulaFloat_Vector3VariableMagnitudeType : FormulaFloat_BaseType
    {
        [EditorHelp("Square Magnitude", "Uses the square magnitude instead of the magnitude.\nThe square magnitude is the squared length of the Vector3 value."
           , "")]
        public bool isSquareMagnitude = false;
        public FormulaVariableGet variable = new FormulaVariableGet();

        public override float GetValue(FormulaCall call)
        {
            // Starting from zero means a missing handler gives a length of 0.
            Vector3 vec = Vector3.zero;

            var handler = variable.GetFirstHandler(call);
            if (handler != null)
            {
                vec = variable.GetVector3(call, handler, variable.key.GetValue(call));
            }

            // For (3, 4, 0) the magnitude is 5 and the squared magnitude is 25.
            return isSquareMagnitude ? vec.sqrMagnitude : vec.magnitude; 
        }

        public override string ToString()
        {
            return variable.ToString() + "." + (isSquareMagnitude ? "sqrMagnitude" : "magnitude");
        }
    }
}
