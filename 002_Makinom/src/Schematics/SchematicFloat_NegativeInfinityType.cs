/*
 * Returns Unity's Mathf.NegativeInfinity and ignores the schematic; ToString shows the fixed
 * label.
 */
using UnityEngine;

namespace Makinom.Schematics
{
	[EditorSettingInfo("Negative Infinity", "A representation of negative infinity.", "", listName="Math/Negative Infinity")]
	public class SchematicFloat_NegativeInfinityType : SchematicFloat_BaseType
	{	
		public SchematicFloat_NegativeInfinityType(){}
		public override float GetValue(Schematic schematic)
		{
			return Mathf.NegativeInfinity;
		}
		
		public override string ToString()
		{
			return "Negative infinity";
		}
	}
}
