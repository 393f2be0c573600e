/*
 * Returns the calculation's running result, so a formula step can reuse the value built so far.
 */
using UnityEngine;

namespace Makinom.Formulas
{
    /// <summary>
    /// The current result/value of the formula.
    /// </summary>
    [EditorSettingInfo("Current Value", "The current value of the formula.", "", listName = "Value/Current Value")]
    public class FormulaFloat_CurrentValueType : FormulaFloat_BaseType
    {
        public override float GetValue(FormulaCall call)
        {
            // The value read depends on where in the formula this step runs, because call.result
            // holds the running total at that point.
            return call.result;
        }

        public override string ToString()
        {
            return "Current value";
        }
    }
}
