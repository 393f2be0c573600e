/*
 * Returns a random float between the minimum and maximum fields through UnityWrapper.Range.
 */
using UnityEngine;

namespace Makinom.Schematics
{
	[EditorSettingInfo("Random", "A random value between two defined values.", "", listName="Value/Random")]
	public class SchematicFloat_RandomType : SchematicFloat_BaseType
	{
		[EditorHelp("Minimum Value", "Define the minimum random value that will be used (inclusive).", "")]
		[EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150)]
		public float value = 0;
		[EditorHelp("Maximum Value", "Define the maximum random value that will be used (inclusive).", "")]
		[EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150)]
		[EditorLimit("value", false)]
		public float value2 = 0;
		
		public SchematicFloat_RandomType(){}
		public override float GetValue(Schematic schematic)
		{
			// A new number is drawn on every call, so the same source read twice can differ. Store
			// the result if one value must be reused.
			return UnityWrapper.Range(this.value, this.value2);
		}
		
		public override string ToString()
		{
			return this.value + "~" + this.value2;
		}
	}
}
