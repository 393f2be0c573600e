/*
 * Returns the global input ID from Maki.Control as a float and ignores the schematic's own input
 * ID.
 */
using UnityEngine;

namespace Makinom.Schematics
{
	[EditorSettingInfo("Global Input ID", "The current global input ID.", "", listName="Input/Global Input ID")]
	public class SchematicFloat_GlobalInputIDType : SchematicFloat_BaseType
	{	
		public SchematicFloat_GlobalInputIDType(){}
		public override float GetValue(Schematic schematic)
		{
			return Maki.Control.InputID;
		}
		
		public override string ToString()
		{
			return "Global input ID";
		}
	}
}
