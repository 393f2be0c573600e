/*
 * Reads a named axis from Unity's Input Manager, either smoothed or raw.
 */
using UnityEngine;

namespace Makinom.Formulas
{
    /// <summary>
    /// An unity input axis' value.
    /// </summary>
    [EditorSettingInfo("Unity Input Axis", "The axis of an Unity input.", "", listName = "Input/Unity Input Axis")]
    public class FormulaFloat_UnityInputAxisType : FormulaFloat_BaseType
    {
        [EditorHelp("Input Name", "Define the name of the Unity input that will be used.\nMust match the input's name in the Unity Input Manager.", "")]
        public FormulaString unityInputName = new FormulaString();

        [EditorHelp("Use Raw Axis", "Use the raw axis value, without smoothing filtering applied (Input.GetAxisRaw).", "")]
        public bool unityRawAxis = false;

        public override float GetValue(FormulaCall call)
        {
            // Only the chosen branch resolves the name. GetAxis applies the Input Manager's
            // smoothing, and GetAxisRaw does not.
            return unityRawAxis ? Input.GetAxisRaw(unityInputName.GetValue(call)) : Input.GetAxis(unityInputName.GetValue(call));
        }

        public override string ToString()
        {
            return (unityRawAxis ? "RawAxis(" : "Axis(") + unityInputName.ToString() + ")"; 
        }
    }
}
