/*
 * Editor automation of the settings classes: reads the editor layout a settings field is tagged
 * with.
 */
using System;
using System.Reflection;

namespace Makinom.Editor
{
	public static class EditorAutomation
	{
		/// <summary>
		/// The field's EditorInfo attribute, or null.
		/// </summary>
		public static EditorInfoAttribute GetEditorInfo(FieldInfo field)
		{
			return (EditorInfoAttribute)Attribute.GetCustomAttribute(field, typeof(EditorInfoAttribute), true);
		}
	}
}
