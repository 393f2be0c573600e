/*
 * Returns Unity's Time.time plus a fixed offset in seconds.
 */
using UnityEngine;

namespace Makinom.Schematics
{
	[EditorSettingInfo("Time", "The current game time in seconds (time since application start).", "", listName="Time/Time")]
	public class SchematicFloat_TimeType : SchematicFloat_BaseType
	{
		[EditorHelp("Time Offset (s)", "The offset time in seconds that will be added to the current time.", "")]
		[EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150)]
		public float offset = 0;
		
		public SchematicFloat_TimeType(){}
		public override float GetValue(Schematic schematic)
		{
			// This uses Unity's clock, not the Makinom game time, so it is not reset by starting a
			// new game.
			return Time.time + this.offset;
		}
		
		public override string ToString()
		{
			return "Time" + " + " + this.offset;	
		}
	}
}
