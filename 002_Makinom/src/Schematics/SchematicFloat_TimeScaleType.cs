/*
 * Reports the current time scale from the clock chosen by timeOrigin: Unity, Makinom's game-wide
 * clock, or the running schematic.
 */
using UnityEngine;

namespace Makinom.Schematics
{
	[EditorSettingInfo("Time Scale", "The current time scale (Unity, Makinom or this schematic).", "", listName="Time/Time Scale")]
	public class SchematicFloat_TimeScaleType : SchematicFloat_BaseType
	{
		[EditorHelp("Time Origin", "Select where the time value originates:\n- Unity: The overall Unity time.\n- Makinom: The Makinom time.\n- Schematic: The running schematic's time.", "")]
		public SchematicTimeOriginType timeOrigin = SchematicTimeOriginType.Schematic;
		
		public SchematicFloat_TimeScaleType(){}
		public override float GetValue(Schematic schematic)
		{
			// Each known origin returns its scale as-is, e.g. 0.5 for half speed. Any other enum
			// value returns 0, which reads like a paused clock.
			if (this.timeOrigin == SchematicTimeOriginType.Unity) return Time.timeScale;
			else if (SchematicTimeOriginType.Makinom == this.timeOrigin) return Maki.Game.TimeScale;
			else if (SchematicTimeOriginType.Schematic == this.timeOrigin) return schematic.TimeScale;
			else return 0;
		}
		
		public override string ToString()
		{
			return this.timeOrigin.ToString();	
		}
	}
}
