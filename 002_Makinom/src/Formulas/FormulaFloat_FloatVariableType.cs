/*
 * Reads a float variable from the first handler the variable selection finds for the call.
 */
using UnityEngine;

namespace Makinom.Formulas
{
    /// <summary>
    /// A float variable's value.
    /// </summary>
    [EditorSettingInfo("Float Variable", "The value of a float variable.", "", listName = "Variable/Float")]
    public class FormulaFloat_FloatVariableType : FormulaFloat_BaseType
    {
        public FormulaVariableGet variable = new FormulaVariableGet();

        public override float GetValue(FormulaCall call)
        {
            // Only the first handler counts. When none is found the result is 0, the same as a
            // stored value of 0.
            var handler = variable.GetFirstHandler(call);
            if (handler != null)
            {
                // The key is evaluated per call, and the handler found above is passed back into
                // GetFloat for the read.
                return variable.GetFloat(call, handler, variable.key.GetValue(call));
            }

            return 0;
        }

        public override string ToString()
        {
            return variable.ToString(); 
        }
    }
}
