/*
 * Returns Unity's Mathf.Deg2Rad and ignores the schematic; 180 times this factor is about 3.14159.
 */
using UnityEngine;

namespace Makinom.Schematics
{
	[EditorSettingInfo("Deg 2 Rad", "Degrees-to-radians conversion constant.", "", listName="Math/Deg 2 Rad")]
	public class SchematicFloat_Deg2RadType : SchematicFloat_BaseType
	{	
		public SchematicFloat_Deg2RadType(){}
		public override float GetValue(Schematic schematic)
		{
			return Mathf.Deg2Rad;
		}
		
		public override string ToString()
		{
			return "Deg2Rad";
		}
	}
}
