/*
 * Draws a random float between two configured limits each time the formula is evaluated.
 */
using System;
using UnityEngine;

namespace Makinom.Formulas
{
    /// <summary>
    /// A random value between two limits.
    /// </summary>
    [EditorSettingInfo("Random", "A random value between two defined values.", "", listName = "Value/Random")]
    public class FormulaFloat_RandomType : FormulaFloat_BaseType
    {
        [EditorHelp("Minimum Value", "Define the minimum random value that will be used (inclusive).", "")]
        [EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150f)]
        public float value = 0;
        [EditorHelp("Maximum Value", "Define the maximum random value that will be used (inclusive).", "")]
        [EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150f)]
        [EditorLimit("value", false)]
        public float value2 = 0;

        public override float GetValue(FormulaCall call) 
        {
            // A new number is drawn on every call, so evaluating the same formula twice can give
            // two different results.
            return UnityWrapper.Range(value, value2);
        }

        public override string ToString()
        {
            // Shows the range as "min~max", for example "0~5".
            return value.ToString() + "~" + value2.ToString();
        }
    }
}
