using UnityEngine;

namespace Makinom.Formulas
{
    /// <summary>
    /// The input ID used in a schematic or a schematic call.
    /// </summary>
    [EditorSettingInfo("Local Input ID", "The locally used input ID (e.g. in a schematic or formula called by a schematic).", "", listName = "Input/Local Input ID")]
    public class FormulaFloat_LocalInputIDType : FormulaFloat_BaseType
    {
        public override float GetValue(FormulaCall call)
        {
            return call.inputID;
        }

        public override string ToString()
        {
            return "Local input ID";
        }
    }
}
