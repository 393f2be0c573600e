/*
 * Counts the entries of an int variable list: the configured SchematicVariable finds the first
 * handler and supplies the key.
 */
using UnityEngine;

namespace Makinom.Schematics
{
	[EditorSettingInfo("Int List Count", "The number of values in an int variable list.", "", listName="List Count/Int")]
	public class SchematicFloat_IntListCountType : SchematicFloat_BaseType
	{
		public SchematicVariable listCount = new SchematicVariable();
		
		public SchematicFloat_IntListCountType(){}
		public override float GetValue(Schematic schematic)
		{
			VariableHandler since = this.listCount.GetFirstHandler(schematic);
			// Without a handler, or with a handler that has no lists, the result is 0, the same as
			// for an empty list.
			if (since != null && since.HasLists) return since.Lists.CountInt(this.listCount.key.GetValue(schematic));
			return 0;
		}
		
		public override string ToString()
		{
			return this.listCount.ToString();
		}
	}
}
