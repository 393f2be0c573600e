/*
 * Counts the entries of a string variable list: the configured SchematicVariable finds the first
 * handler and supplies the key.
 */
using UnityEngine;

namespace Makinom.Schematics
{
	[EditorSettingInfo("String List Count", "The number of values in a string variable list.", "", listName="List Count/String")]
	public class SchematicFloat_StringListCountType : SchematicFloat_BaseType
	{
		public SchematicVariable listCount = new SchematicVariable();
		
		public SchematicFloat_StringListCountType(){}
		public override float GetValue(Schematic schematic)
		{
			VariableHandler since = this.listCount.GetFirstHandler(schematic);
			// Without a handler, or with a handler that has no lists, the result is 0, the same as
			// for an empty list.
			if (since != null && since.HasLists) return since.Lists.CountString(this.listCount.key.GetValue(schematic));
			return 0;
		}
		
		public override string ToString()
		{
			return this.listCount.ToString();
		}
	}
}
