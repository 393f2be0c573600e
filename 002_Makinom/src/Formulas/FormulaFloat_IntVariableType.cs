/*
 * Reads an int variable from the first handler found for the call and returns it as a float.
 */
using UnityEngine;

namespace Makinom.Formulas
{
    /// <summary>
    /// A variable that's an int value.
    /// </summary>
    [EditorSettingInfo("Int Variable", "The value of an int variable.", "", listName = "Variable/Int")]
    public class FormulaFloat_IntVariableType : FormulaFloat_BaseType
    {
        public FormulaVariableGet variable = new FormulaVariableGet();

        public override float GetValue(FormulaCall call)
        {
            // When no handler is found the result is 0, the same as a stored 0.
            var handler = variable.GetFirstHandler(call);
            if (handler != null)
            {
                // Converting the int to float is implicit. Values above 16777216 can lose
                // exactness, so 16777217 reads back as 16777216.
                return variable.GetInt(call, handler, variable.key.GetValue(call));
            }

            return 0;
        }

        public override string ToString()
        {
            return variable.ToString(); 
        }
    }
}
