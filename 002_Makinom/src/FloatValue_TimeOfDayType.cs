/*
 * Returns the seconds since midnight from the system clock, in UTC or local time, plus an offset;
 * neither Unity time nor game time is used.
 */
using UnityEngine;

namespace Makinom
{
	// Time of day.
	// The current time since midnight in seconds.

	[EditorSettingInfo("Time Of Day", "The current real time since midnight in seconds.", "", listName = "Time/Time of Day")]
	public class FloatValue_TimeOfDayType : FloatValue_BaseType
	{
		[EditorHelp(	"Time Offset (s)",
		            "The offset time in seconds that will be added to the current time.",
		            "")]
		[EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150)]
		public float offset = 0;

		[EditorHelp(	"Is UTC",
		            "The time of day is in UTC format.\nIf disabled, the local time is used.",
		            "")]
		public bool isUTC = false;

		// Constructors.
		
		public FloatValue_TimeOfDayType()
		{
		}
		
		// Methods.
		
		public override float GetValue(DataCall call)
		{
			// TotalSeconds is a double below 86400 and is cast to float before the offset is
			// added; the sum is not wrapped, so 86000 seconds with an offset of 1000 returns
			// 87000.
			return (float)(isUTC ? System.DateTime.UtcNow.TimeOfDay.TotalSeconds :
			               System.DateTime.Now.TimeOfDay.TotalSeconds) + offset;
		}
		
		public override string ToString()
		{
			return (isUTC ? "UTC Time since Midnight + " : "Local Time since Midnight + ") + offset;
		}
	}
}
