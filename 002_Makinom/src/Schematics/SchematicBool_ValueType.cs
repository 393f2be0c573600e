/*
 * Supplies a fixed bool to a schematic: GetValue ignores the schematic it is given and returns the
 * stored field, and ToString prints that same value.
 */
namespace Makinom.Schematics
{
	[EditorSettingInfo("Value", "A defined value.", "")]
	public class SchematicBool_ValueType : SchematicBool_BaseType
	{
		[EditorHelp("Bool Value", "Define the bool value that will be used.", "")]
		public bool value = false;
		
		public SchematicBool_ValueType(){}
		public override bool GetValue(Schematic schematic)
		{
			return this.value;
		}
		
		public override string ToString()
		{
			return this.value.ToString();
		}
	}
}
