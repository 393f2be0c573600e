/*
 * Supplies a fixed float and ignores the schematic; ToString prints the value.
 */
using UnityEngine;

namespace Makinom.Schematics
{
	[EditorSettingInfo("Value", "A defined value.", "", listName="Value/Value")]
	public class SchematicFloat_ValueType : SchematicFloat_BaseType
	{
		[EditorHelp("Value", "Define the value that will be used.", "")]
		[EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150)]
		public float value = 0;
		
		public SchematicFloat_ValueType(){}
		/// <summary>
		/// Sets the value directly, e.g. new SchematicFloat_ValueType(2.5f) always returns 2.5.
		/// </summary>
		public SchematicFloat_ValueType(float value)
		{
			this.value = value;
		}
		
		public override float GetValue(Schematic schematic)
		{
			return this.value;
		}

		public override string ToString()
		{
			return this.value.ToString();
		}
	}
}
