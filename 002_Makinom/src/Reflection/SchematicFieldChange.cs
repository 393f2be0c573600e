/*
 * One field or property a Change Fields node sets: its name (or a path "a.b.field"), whether it's
 * a property, and the string, bool, int or float value it gets (the value settings of
 * ExternalCallParameter).
 */
using UnityEngine;

namespace Makinom.Reflection
{
	public class SchematicFieldChange : ExternalCallParameter
	{
		[EditorHelp("Field Name", "The name of the field/property that will be changed.", "")]
		[EditorInfo(expandWidth = true, isFieldField = true, reflectionFieldName = "className", reflectionPropertyFieldName = "isProperty", reflectionBaseType = typeof(Component))]
		public string fieldName = "";

		[EditorHelp("Is Property", "Changes the value of a property.\nIf disabled, the value of a field will be changed.", "")]
		public bool isProperty = false;

		public SchematicFieldChange()
		{
		}

		public override string ToString()
		{
			return fieldName + " = " + base.ToString();
		}
	}
}
