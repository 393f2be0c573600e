/*
 * Returns Unity's Time.time plus an offset in seconds; Time.time is taken at the start of the
 * current frame and follows Time.timeScale.
 */
using UnityEngine;

namespace Makinom
{
	// Time.
	// The current time in seconds since application start.

	[EditorSettingInfo("Time", "The current game time in seconds (time since application start).", "", listName = "Time/Time")]
	public class FloatValue_TimeType : FloatValue_BaseType
	{
		[EditorHelp(	"Time Offset (s)",
		            "The offset time in seconds that will be added to the current time.",
		            "")]
		[EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150)]
		public float offset = 0;

		// Constructors.
		
		public FloatValue_TimeType()
		{
		}
		
		// Methods.
		
		public override float GetValue(DataCall call)
		{
			// E.g. a Time.time of 10 with an offset of 2.5 gives 12.5.
			return Time.time + offset;
		}
		
		public override string ToString()
		{
			return "Time + " + offset;
		}
	}
}
