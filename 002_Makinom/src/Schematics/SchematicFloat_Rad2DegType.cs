/*
 * Returns Unity's Mathf.Rad2Deg and ignores the schematic; pi times this factor is about 180.
 */
using UnityEngine;

namespace Makinom.Schematics
{
	[EditorSettingInfo("Rad 2 Deg", "Radians-to-degrees conversion constant.", "", listName="Math/Rad 2 Deg")]
	public class SchematicFloat_Rad2DegType : SchematicFloat_BaseType
	{	
		public SchematicFloat_Rad2DegType(){}
		public override float GetValue(Schematic schematic)
		{
			return Mathf.Rad2Deg;
		}
		
		public override string ToString()
		{
			return "Rad2Deg";
		}
	}
}
