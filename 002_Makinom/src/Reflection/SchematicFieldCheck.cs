/*
 * One field or property a Check Fields node checks: its name (or a path "a.b.field"), whether
 * it's a property, and the check its value has to pass.
 */
using UnityEngine;

namespace Makinom.Reflection
{
	public class SchematicFieldCheck : SchematicReturnCheck
	{
		[EditorHelp("Field Name", "The name of the field/property that will be checked.", "")]
		[EditorInfo(expandWidth = true, isFieldField = true, reflectionFieldName = "className", reflectionPropertyFieldName = "isProperty", reflectionBaseType = typeof(Component))]
		public string fieldName = "";

		[EditorHelp("Is Property", "Checks the value of a property.\nIf disabled, the value of a field will be checked.", "")]
		public bool isProperty = false;

		public SchematicFieldCheck()
		{
		}

		public override string ToString()
		{
			return fieldName + " " + base.ToString();
		}
	}
}
