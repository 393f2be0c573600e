/*
 * Gives the real clock time since midnight in seconds, in local time or UTC, plus an offset.
 */
using System;
using UnityEngine;

namespace Makinom.Schematics
{
	[EditorSettingInfo("Time Of Day", "The current real time since midnight in seconds.", "", listName="Time/Time of Day")]
	public class SchematicFloat_TimeOfDayType : SchematicFloat_BaseType
	{
		[EditorHelp("Time Offset (s)", "The offset time in seconds that will be added to the current time.", "")]
		[EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150)]
		public float offset = 0;
		[EditorHelp("Is UTC", "The time of day is in UTC format.\nIf disabled, the local time is used.", "")]
		public bool isUTC = false;
		
		public SchematicFloat_TimeOfDayType(){}
		public override float GetValue(Schematic schematic)
		{
			// TimeOfDay runs from 0 to just under 86400, e.g. 13:30 gives 48600. The offset is
			// added without wrapping, so the sum can exceed 86400 or drop below 0.
			return (float)(isUTC ? DateTime.UtcNow.TimeOfDay.TotalSeconds : DateTime.Now.TimeOfDay.TotalSeconds) + this.offset;
		}
		
		public override string ToString()
		{
			return (isUTC ? "UTC Time since Midnight" : "Local Time since Midnight") + " + " + this.offset;
		}
	}
}
