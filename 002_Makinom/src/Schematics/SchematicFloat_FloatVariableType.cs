/*
 * Reads a float variable: SchematicVariableGet supplies the first handler, and that handler is
 * passed back to GetFloat with the evaluated key.
 */
using UnityEngine;

namespace Makinom.Schematics
{
	[EditorSettingInfo("Float Variable", "The value of a float variable.", "", listName="Variable/Float")]
	public class SchematicFloat_FloatVariableType : SchematicFloat_BaseType
	{
		public SchematicVariableGet variable = new SchematicVariableGet();
		
		public SchematicFloat_FloatVariableType(){}
		public override float GetValue(Schematic schematic)
		{
			VariableHandler since = this.variable.GetFirstHandler(schematic);
			// If no handler resolves, the value is 0.
			if (since != null) return this.variable.GetFloat(schematic, since, this.variable.key.GetValue(schematic));
			return 0;
		}
		
		public override string ToString()
		{
			return this.variable.ToString();
		}
	}
}
