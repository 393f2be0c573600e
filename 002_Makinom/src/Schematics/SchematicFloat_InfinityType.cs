/*
 * Returns Unity's Mathf.Infinity and ignores the schematic; ToString shows the fixed label.
 */
using UnityEngine;

namespace Makinom.Schematics
{
	[EditorSettingInfo("Infinity", "A representation of positive infinity.", "", listName="Math/Infinity")]
	public class SchematicFloat_InfinityType : SchematicFloat_BaseType
	{	
		public SchematicFloat_InfinityType(){}
		public override float GetValue(Schematic schematic)
		{
			return Mathf.Infinity;
		}
		
		public override string ToString()
		{
			return "Infinity";
		}
	}
}
