/*
 * Gives the current real time as seconds since the Unix epoch plus an offset, measured in either
 * UTC or local time.
 */
using System;
using UnityEngine;

namespace Makinom.Schematics
{
	[EditorSettingInfo("Date And Time", "The current real date and time in seconds (since 1-1-1970).", "", listName="Time/Date and Time")]
	public class SchematicFloat_DateAndTimeType : SchematicFloat_BaseType
	{
		[EditorHelp("Time Offset (s)", "The offset time in seconds that will be added to the current time.", "")]
		[EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150)]
		public float offset = 0;
		[EditorHelp("Is UTC", "The date and time are in UTC format.\nIf disabled, the local date and time is used.", "")]
		public bool isUTC = false;
		
		public SchematicFloat_DateAndTimeType(){}
		public override float GetValue(Schematic schematic)
		{			
			// Now and the epoch use the same kind, UTC or local, so the difference is consistent.
			// The double seconds are cast to float before the offset is added, which makes results
			// at this size coarse: near 1.7e9 seconds, neighbouring floats are 128 seconds apart.
			return (float)((isUTC ? DateTime.UtcNow : DateTime.Now) - new DateTime(1970,1,1,0,0,0, isUTC ? DateTimeKind.Utc : DateTimeKind.Local)).TotalSeconds + offset;
		}
		
		public override string ToString()
		{
			return (isUTC ? "UTC Date/Time" : "Local Date/Time") + " + " + this.offset;
		}
	}
}
