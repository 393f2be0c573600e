/*
 * Supplies positive infinity as a formula value.
 */
using System;
using UnityEngine;

namespace Makinom.Formulas
{
    /// <summary>
    /// A value representing infinity.
    /// </summary>
    [EditorSettingInfo("Infinity", "A representation of positive infinity.", "", listName = "Math/Infinity")]
    public class FormulaFloat_InfinityType : FormulaFloat_BaseType
    {
        public override float GetValue(FormulaCall call)
        {
            // Arithmetic with this value follows IEEE rules. Adding any finite number keeps
            // infinity.
            return Mathf.Infinity;
        }

        public override string ToString()
        {
            return "Infinity";
        }
    }
}
