/*
 * Returns Maki.Game.GameTime plus a fixed offset in seconds; no object or variable is read, so the
 * call argument is ignored.
 */
using UnityEngine;

namespace Makinom
{
	// Game time.
	// The current game time in seconds.

	[EditorSettingInfo("Game Time", "The current game time in seconds (time since 'New Game').", "", listName = "Time/Game Time")]
	public class FloatValue_GameTimeType : FloatValue_BaseType
	{
		[EditorHelp(	"Time Offset (s)",
		            "The offset time in seconds that will be added to the current time.",
		            "")]
		[EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150)]
		public float offset = 0;

		// Constructors.
		
		public FloatValue_GameTimeType()
		{
		}
		
		// Methods.
		
		public override float GetValue(DataCall call)
		{
			// A negative offset can give a negative result, e.g. 3 seconds of game time with an
			// offset of -5 yields -2.
			return Maki.Game.GameTime + offset;
		}
		
		public override string ToString()
		{
			return "Game time + " + offset;
		}
	}
}
