/*
 * Supplies negative infinity as a formula value.
 */
using System;
using UnityEngine;

namespace Makinom.Formulas
{
    /// <summary>
    /// The value representing negative infinity.
    /// </summary>
    [EditorSettingInfo("Negative Infinity", "A representation of negative infinity.", "", listName = "Math/Negative Infinity")]
    public class FormulaFloat_NegativeInfinityType : FormulaFloat_BaseType
    {
        public override float GetValue(FormulaCall call)
        {
            // Any finite number added to this value leaves it at negative infinity. Multiplying it
            // by 0 yields NaN.
            return Mathf.NegativeInfinity;
        }

        public override string ToString()
        {
            return "Negative Infinity";
        }
    }
}
