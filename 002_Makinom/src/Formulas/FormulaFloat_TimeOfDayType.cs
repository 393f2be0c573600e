/*
 * Returns the seconds elapsed since midnight in UTC or local time, plus a fixed offset.
 */
using System;
using UnityEngine;

namespace Makinom.Formulas
{
    /// <summary>
    /// The current real time since midnight in seconds.
    /// </summary>
    [EditorSettingInfo("Time Of Day", "The current real time since midnight in seconds.", "", listName = "Time/Time of Day")]
    public class FormulaFloat_TimeOfDayType : FormulaFloat_BaseType
    {
        [EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150f)]
        [EditorHelp("Time Offset (s)", "The offset time in seconds that will be added to the current time.", "")]
        public float offset = 0;

        [EditorHelp("Is UTC", "The time of day is in UTC format.\nIf disabled, the local time is used.", "")]
        public bool isUTC = false;

        public override float GetValue(FormulaCall call)
        {
            // TimeOfDay.TotalSeconds lies between 0 and just under 86400, and is taken before the
            // offset is added.
            return (float)(isUTC ? DateTime.UtcNow.TimeOfDay.TotalSeconds : DateTime.Now.TimeOfDay.TotalSeconds) + offset;
        }

        public override string ToString()
        {
            return (isUTC ? "UTC Time since Midnight + " : "Local Time since Midnight + ") + offset;
        }
    }
}
