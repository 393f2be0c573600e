/*
 * Returns Unity's time since application start plus a fixed offset.
 */
using UnityEngine;

namespace Makinom.Formulas
{
    /// <summary>
    /// The current time in seconds since application start.
    /// </summary>
    [EditorSettingInfo("Time", "The current game time in seconds (time since application start).", "", listName = "Time/Time")]
    public class FormulaFloat_TimeType : FormulaFloat_BaseType
    {
        [EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150f)]
        [EditorHelp("Time Offset (s)", "The offset time in seconds that will be added to the current time.", "")]
        public float offset = 0;

        public override float GetValue(FormulaCall call)
        {
            // Time.time holds the time at the start of the current frame, so every read within one
            // frame gives the same value.
            return Time.time + offset;
        }

        public override string ToString()
        {
            return "Time + " + offset;
        }
    }
}
