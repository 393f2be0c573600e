/*
 * Returns the current time scale of either Unity or the Makinom game clock.
 */
using UnityEngine;

namespace Makinom.Formulas
{
    /// <summary>
    /// The current time scale.
    /// </summary>
    [EditorSettingInfo("Time Scale", "The current time scale (Unity or Makinom).", "", listName = "Time/Time Scale")]
    public class FormulaFloat_TimeScaleType : FormulaFloat_BaseType
    {
        [EditorHelp("Time Origin", "Select where the time value originates:\n- Unity: The overall Unity time.\n- Makinom: The Makinom time.", "")]
        public TimeOriginType timeOrigin = TimeOriginType.Makinom;

        public override float GetValue(FormulaCall call)
        {
            if (timeOrigin == TimeOriginType.Unity)
            {
                return Time.timeScale;
            }
            else if (TimeOriginType.Makinom == timeOrigin)
            {
                return Maki.Game.TimeScale;
            }

            // Any other timeOrigin value gives 0, a scale at which time stands still, rather than
            // an error.
            return 0;
        }

        /// <summary>
        /// Shows the selected origin's name, not the current scale value.
        /// </summary>
        public override string ToString()
        {
            return timeOrigin.ToString();
        }
    }
}
