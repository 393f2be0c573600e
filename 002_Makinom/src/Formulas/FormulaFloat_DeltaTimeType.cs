/*
 * Returns the duration of the last frame from either Unity's clock or the Makinom game clock, plus
 * an offset.
 */
using UnityEngine;

namespace Makinom.Formulas
{
    /// <summary>
    /// The game time since the last frame.
    /// </summary>
    [EditorSettingInfo("Delta Time", "The time in seconds since the last frame.", "", listName = "Time/Delta Time")]
    public class FormulaFloat_DeltaTimeType : FormulaFloat_BaseType
    {
        [EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150f)]
        [EditorHelp("Time Offset (s)", "The offset time in seconds that will be added to the current time.", "")]
        public float offset = 0;

        [EditorHelp("Time Origin", "Select where the time value originates:\n- Unity: The overall Unity time.\n- Makinom: The Makinom time.", "")]
        public TimeOriginType timeOrigin = TimeOriginType.Makinom;

        public override float GetValue(FormulaCall call)
        {
            if (timeOrigin == TimeOriginType.Unity)
            {
                return Time.deltaTime + offset;
            }
            else if (TimeOriginType.Makinom == timeOrigin)
            {
                return Maki.Game.DeltaTime + offset;
            }

            // A timeOrigin outside both handled values returns 0 without the offset.
            return 0;
        }

        public override string ToString()
        {
            return "Delta time + " + offset;
        }
    }
}
