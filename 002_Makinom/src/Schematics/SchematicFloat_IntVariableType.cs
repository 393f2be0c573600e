/*
 * Reads an int variable as a float through the first handler found by SchematicVariableGet,
 * returning 0 without one.
 */
using UnityEngine;

namespace Makinom.Schematics
{
	[EditorSettingInfo("Int Variable", "The value of an int variable.", "", listName="Variable/Int")]
	public class SchematicFloat_IntVariableType : SchematicFloat_BaseType
	{
		public SchematicVariableGet variable = new SchematicVariableGet();
		
		public SchematicFloat_IntVariableType(){}
		public override float GetValue(Schematic schematic)
		{
			VariableHandler since = this.variable.GetFirstHandler(schematic);
			// The int converts to float implicitly, and values above 2^24 can round, e.g. 16777217
			// becomes 16777216.
			if (since != null) return this.variable.GetInt(schematic, since, this.variable.key.GetValue(schematic));
			return 0;
		}
		
		public override string ToString()
		{
			return this.variable.ToString();
		}
	}
}
