/*
 * Returns the current time scale, from Unity's Time.timeScale or from Maki.Game.TimeScale, chosen
 * by timeOrigin.
 */
using UnityEngine;

namespace Makinom
{
	// Time scale.
	// The scale of the flow of time.

	[EditorSettingInfo("Time Scale", "The current time scale (Unity or Makinom).", "", listName = "Time/Time Scale")]
	public class FloatValue_TimeScaleType : FloatValue_BaseType
	{
		[EditorHelp(	"Time Origin",
		            "Select where the time value originates:\n" +
					"- Unity: The overall Unity time.\n" +
					"- Makinom: The Makinom time.",
		            "")]
		public TimeOriginType timeOrigin = TimeOriginType.Makinom;

		// Constructors.
		
		public FloatValue_TimeScaleType()
		{
		}
		
		// Methods.
		
		public override float GetValue(DataCall call)
		{
			if (timeOrigin == TimeOriginType.Unity)
			{
				return Time.timeScale;
			}
			else
			if (TimeOriginType.Makinom == timeOrigin)
			{
				return Maki.Game.TimeScale;
			}
			
			// Reached only for a timeOrigin other than Unity or Makinom, which yields 0.
			return 0;
		}
		
		public override string ToString()
		{
			return timeOrigin.ToString();
		}
	}
}
