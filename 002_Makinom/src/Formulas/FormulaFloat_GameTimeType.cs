/*
 * Returns the Makinom game time in seconds plus a fixed offset.
 */
using UnityEngine;

namespace Makinom.Formulas
{
    /// <summary>
    /// The current game time in seconds.
    /// </summary>
    [EditorSettingInfo("Game Time", "The current game time in seconds (time since 'New Game').", "", listName = "Time/Game Time")]
    public class FormulaFloat_GameTimeType : FormulaFloat_BaseType
    {
        [EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150f)]
        [EditorHelp("Time Offset (s)", "The offset time in seconds that will be added to the current time.", "")]
        public float offset = 0;

        public override float GetValue(FormulaCall call)
        {
            // The offset is added to every reading, so 120 seconds of game time with an offset of
            // -20 gives 100.
            return Maki.Game.GameTime + offset;
        }

        public override string ToString()
        {
            return "Game time + " + offset;
        }
    }
}
