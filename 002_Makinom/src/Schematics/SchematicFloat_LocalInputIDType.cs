/*
 * Returns the running schematic's own input ID as a float. The global input ID type reads
 * Maki.Control instead.
 */
using UnityEngine;

namespace Makinom.Schematics
{
	[EditorSettingInfo("Local Input ID", "The locally used input ID (e.g. in a schematic or formula called by a schematic).", "", listName="Input/Local Input ID")]
	public class SchematicFloat_LocalInputIDType : SchematicFloat_BaseType
	{	
		public SchematicFloat_LocalInputIDType(){}
		public override float GetValue(Schematic schematic)
		{
			return schematic.InputID;
		}
		
		public override string ToString()
		{
			return "Local input ID";
		}
	}
}
