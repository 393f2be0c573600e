/*
 * Returns Makinom's game time plus a fixed offset in seconds.
 */
using UnityEngine;

namespace Makinom.Schematics
{
	[EditorSettingInfo("Game Time", "The current game time in seconds (time since 'New Game').", "", listName="Time/Game Time")]
	public class SchematicFloat_GameTimeType : SchematicFloat_BaseType
	{
		[EditorHelp("Time Offset (s)", "The offset time in seconds that will be added to the current time.", "")]
		[EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150)]
		public float offset = 0;
		
		public SchematicFloat_GameTimeType(){}
		public override float GetValue(Schematic schematic)
		{
			// The offset may be negative, e.g. a game time of 120 with an offset of -20 gives 100.
			return Maki.Game.GameTime + this.offset;
		}
		
		public override string ToString()
		{
			return "Game time" + " + " + this.offset;	
		}
	}
}
