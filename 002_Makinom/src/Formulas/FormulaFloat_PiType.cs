/*
 * Supplies Unity's single-precision value of PI as a formula constant.
 */
using System;
using UnityEngine;

namespace Makinom.Formulas
{
    /// <summary>
    /// A value representing PI (3.14159...).
    /// </summary>
    [EditorSettingInfo("Pi", "3.14159...", "", listName = "Math/Pi")]
    public class FormulaFloat_PiType : FormulaFloat_BaseType
    {
        public override float GetValue(FormulaCall call)
        {
            // Mathf.PI is a float, so it carries about seven significant digits.
            return Mathf.PI;
        }

        public override string ToString()
        {
            return "Pi";
        }
    }
}
