/*
 * Exposes the input ID currently set in Makinom's control, as a float.
 */
using UnityEngine;

namespace Makinom.Formulas
{
    /// <summary>
    /// The global input ID that's currently applied.
    /// </summary>
    [EditorSettingInfo("Global Input ID", "The current global input ID.", "", listName = "Input/Global Input ID")]
    public class FormulaFloat_GlobalInputIDType : FormulaFloat_BaseType
    {
        public override float GetValue(FormulaCall call)
        {
            // Ignores call.inputID and always reads the global setting, even when a schematic
            // supplies its own ID.
            return Maki.Control.InputID;
        }

        public override string ToString()
        {
            return "Global input ID";
        }
    }
}
