/*
 * Reports the frame delta time plus a fixed offset, taken from one of three clocks chosen by
 * timeOrigin: Unity, Makinom's game-wide clock, or the running schematic.
 */
using UnityEngine;

namespace Makinom.Schematics
{
	[EditorSettingInfo("Delta Time", "The time in seconds since the last frame.", "", listName="Time/Delta Time")]
	public class SchematicFloat_DeltaTimeType : SchematicFloat_BaseType
	{
		[EditorHelp("Time Offset (s)", "The offset time in seconds that will be added to the current time.", "")]
		[EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150)]
		public float offset = 0;
		
		[EditorHelp("Time Origin", "Select where the time value originates:\n- Unity: The overall Unity time.\n- Makinom: The Makinom time.\n- Schematic: The running schematic's time.", "")]
		public SchematicTimeOriginType timeOrigin = SchematicTimeOriginType.Schematic;
		
		public SchematicFloat_DeltaTimeType(){}
		/// <summary>
		/// Fills the fields from stored data through SetData instead of the field defaults.
		/// </summary>
		public SchematicFloat_DeltaTimeType(DataObject data)
		{
			this.SetData(data);
		}
		
		public override float GetValue(Schematic schematic)
		{
			// The offset is added in each of the three known cases, e.g. a delta of 0.016 with an
			// offset of 0.1 gives 0.116. Any other enum value returns a flat 0, without the
			// offset.
			if (this.timeOrigin == SchematicTimeOriginType.Unity) return Time.deltaTime + this.offset;
			else if (SchematicTimeOriginType.Makinom == this.timeOrigin) return Maki.Game.DeltaTime + this.offset;
			else if (SchematicTimeOriginType.Schematic == this.timeOrigin) return schematic.GetDeltaTime() + this.offset;
			else return 0;
		}
		
		public override string ToString()
		{
			return "Delta time" + " + " + this.offset;	
		}
	}
}
