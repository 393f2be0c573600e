/*
 * Supplies Unity's radians-to-degrees factor as a constant formula value.
 */
using System;
using UnityEngine;

namespace Makinom.Formulas
{
    /// <summary>
    /// The radians-to-degrees conversion constant.
    /// </summary>
    [EditorSettingInfo("Rad 2 Deg", "Radians-to-degrees conversion constant.", "", listName = "Math/Rad 2 Deg")]
    public class FormulaFloat_Rad2DegType : FormulaFloat_BaseType
    {
        public override float GetValue(FormulaCall call)
        {
            // Mathf.Rad2Deg is 180/PI, about 57.29578, so multiplying PI by it gives 180.
            return Mathf.Rad2Deg;
        }

        public override string ToString()
        {
            return "Rad2Deg";
        }
    }
}
