/*
 * Returns Unity's Mathf.Epsilon, the smallest positive float, regardless of the schematic;
 * ToString shows the fixed label.
 */
using UnityEngine;

namespace Makinom.Schematics
{
	[EditorSettingInfo("Epsilon", "The smallest value a float can have different from 0.", "", listName="Math/Epsilon")]
	public class SchematicFloat_EpsilonType : SchematicFloat_BaseType
	{	
		public SchematicFloat_EpsilonType(){}
		public override float GetValue(Schematic schematic)
		{
			return Mathf.Epsilon;
		}
		
		public override string ToString()
		{
			return "Epsilon";
		}
	}
}
