/*
 * Reads the axis value of a configured input key. The key is fetched by ID from Maki.InputKeys and
 * asked for its axis.
 */
using UnityEngine;

namespace Makinom.Schematics
{
	[EditorSettingInfo("Input Key Axis", "The axis of an input key.", "", listName="Input/Input Key Axis")]
	public class SchematicFloat_InputKeyAxisType : SchematicFloat_BaseType
	{
		[EditorHelp("Input Key", "Select the input key.", "")]
		[EditorInfo(DataType.InputKey, noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150)]
		public int keyID = 0;
		
		public SchematicFloat_InputKeyAxisType(){}
		public override float GetValue(Schematic schematic)
		{	
			// The schematic's local input ID is passed, not the global one from Maki.Control.
			return Maki.InputKeys.Get(this.keyID).GetAxis(schematic.InputID);
		}
		
		public override string ToString()
		{
			return Maki.InputKeys.GetName(this.keyID);
		}
	}
}
