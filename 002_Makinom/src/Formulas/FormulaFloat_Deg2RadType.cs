/*
 * Supplies Unity's degrees-to-radians factor as a constant formula value.
 */
using System;
using UnityEngine;

namespace Makinom.Formulas
{
    /// <summary>
    /// A value that converts degrees to radians.
    /// </summary>
    [EditorSettingInfo("Deg 2 Rad", "Degrees-to-radians conversion constant.", "", listName = "Math/Deg 2 Rad")]
    public class FormulaFloat_Deg2RadType : FormulaFloat_BaseType
    {
        public FormulaFloat_Deg2RadType()
        {
        }

        /// <summary>
        /// Fills the fields from serialized data through the inherited SetData. The type has no
        /// fields of its own to restore.
        /// </summary>
        public FormulaFloat_Deg2RadType(DataObject data)
            : base()
        {
            SetData(data);
        }

        public override float GetValue(FormulaCall call)
        {
            // Mathf.Deg2Rad is PI/180, so multiplying 180 degrees by it gives PI.
            return Mathf.Deg2Rad;
        }

        public override string ToString()
        {
            return "Deg2Rad";
        }
    }
}
