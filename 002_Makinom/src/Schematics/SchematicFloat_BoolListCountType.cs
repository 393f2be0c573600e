/*
 * Counts the entries of a bool variable list: the configured SchematicVariable finds the first
 * handler and supplies the key.
 */
using UnityEngine;

namespace Makinom.Schematics
{
	[EditorSettingInfo("Bool List Count", "The number of values in a bool variable list.", "", listName="List Count/Bool")]
	public class SchematicFloat_BoolListCountType : SchematicFloat_BaseType
	{
		public SchematicVariable listCount = new SchematicVariable();
		
		public SchematicFloat_BoolListCountType(){}
		public override float GetValue(Schematic schematic)
		{
			VariableHandler since = this.listCount.GetFirstHandler(schematic);
			// Without a handler, or with a handler that has no lists, the result is 0, the same as
			// for an empty list.
			if (since != null && since.HasLists) return since.Lists.CountBool(this.listCount.key.GetValue(schematic));
			return 0;
		}
		
		public override string ToString()
		{
			return this.listCount.ToString();
		}
	}
}
