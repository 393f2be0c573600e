/*
 * Returns a fixed number that is stored in the formula step.
 */
using UnityEngine;

namespace Makinom.Formulas
{
    /// <summary>
    /// A defined value.
    /// </summary>
    [EditorSettingInfo("Value", "A defined value.", "", listName = "Value/Value")]
    public class FormulaFloat_ValueType : FormulaFloat_BaseType
    {
        [EditorHelp("Value", "Define the value that will be used.", "")]
        [EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150f)]
        public float value = 0;

        public FormulaFloat_ValueType()
        {
        }

        /// <summary>
        /// Lets code build a constant step directly, for example new FormulaFloat_ValueType(2)
        /// always returns 2.
        /// </summary>
        public FormulaFloat_ValueType(float value)
        {
            this.value = value;
        }

        public override float GetValue(FormulaCall call) 
        {
            return value;
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }
}
