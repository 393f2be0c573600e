/*
 * Reads the axis of a configured Makinom input key for the input ID of the current call.
 */
using UnityEngine;

namespace Makinom.Formulas
{
    /// <summary>
    /// An input key's axis.
    /// </summary>
    [EditorSettingInfo("Input Key Axis", "The axis of an input key.", "", listName = "Input/Input Key Axis")]
    public class FormulaFloat_InputKeyAxisType : FormulaFloat_BaseType
    {
        [EditorHelp("Input Key", "Select the input key.", "")]
        [EditorInfo(DataType.Input, noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150f)]
        public int keyID = 0;

        public override float GetValue(FormulaCall call)
        {
            // Passes call.inputID, so a schematic's local input ID decides which input is read,
            // not the global one.
            return Maki.InputKeys.Get(keyID).GetAxis(call.inputID);
        }

        public override string ToString()
        {
            return Maki.InputKeys.GetName(keyID);
        }
    }
}
