/*
 * Returns Unity's Mathf.PI and ignores the schematic.
 */
using UnityEngine;

namespace Makinom.Schematics
{
	[EditorSettingInfo("Pi", "3.14159...", "", listName="Math/Pi")]
	public class SchematicFloat_PiType : SchematicFloat_BaseType
	{	
		public SchematicFloat_PiType(){}
		public override float GetValue(Schematic schematic)
		{
			return Mathf.PI;
		}
		
		public override string ToString()
		{
			return "Pi";
		}
	}
}
