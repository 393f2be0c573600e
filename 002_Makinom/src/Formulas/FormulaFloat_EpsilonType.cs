using System;
using UnityEngine;

namespace Makinom.Formulas
{
    /// <summary>
    /// A value representing the smallest value a float can have, different from 0.
    /// </summary>
    [EditorSettingInfo("Epsilon", "The smallest value a float can have different from 0.", "", listName = "Math/Epsilon")]
    public class FormulaFloat_EpsilonType : FormulaFloat_BaseType
    {
        public override float GetValue(FormulaCall call)
        {
            return Mathf.Epsilon;
        }

        public override string ToString()
        {
            return "Epsilon";
        }
    }
}
