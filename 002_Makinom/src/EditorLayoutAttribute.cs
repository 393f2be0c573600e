/*
 * Groups settings fields in the editor: a check group shows the fields while the named fields
 * hold the given values (needed tells whether all, one, ... of the checks must match), an else
 * group shows them when the group before it doesn't, and endCheckGroup/endGroups close groups.
 * Fields that are shown only in such a group can be created when they are shown (autoInit, with
 * the constructor arguments constTypes/constValues) and reset to a default value when hidden
 * (setDefault/defaultValue). A check names a field and a value; a name without value ("gui:legacy")
 * is a condition the editor resolves itself.
 */
using System;
using System.Collections.Generic;

namespace Makinom
{
	/// <summary>
	/// Editor check groups of a settings field.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public class EditorLayoutAttribute : EditorAttribute
	{
		/// <summary>
		/// The names of the checked fields, one per check.
		/// </summary>
		public string[] field = new string[0];

		/// <summary>
		/// The value each checked field is compared with, one per check.
		/// </summary>
		public object[] value = new object[0];

		/// <summary>
		/// How many of the checks must match.
		/// </summary>
		public Needed needed = Needed.All;

		public bool elseCheckGroup = false;

		public bool endCheckGroup = false;

		public int endGroups = 1;


		// field creation
		public bool autoInit = false;

		public Type[] constTypes = null;

		public object[] constValues = null;

		public bool autoLangSize = false;

		public int autoSize = 0;


		// default when hidden
		public bool setDefault = false;

		public object defaultValue = null;


		public EditorLayoutAttribute()
		{
		}

		/// <param name="field">A condition the editor resolves (e.g. "gui:legacy").</param>
		public EditorLayoutAttribute(string field)
		{
			this.field = new string[] { field };
			this.value = new object[] { null };
		}

		public EditorLayoutAttribute(string field, object value)
		{
			this.field = new string[] { field };
			this.value = new object[] { value };
		}

		/// <summary>
		/// A check with more values or more checks. Each entry of more is a further value for the
		/// field checked last, unless it is a string followed by another entry: then the two are the
		/// next field and its value, e.g. ("type", A, B) or ("type", A, "type", B).
		/// </summary>
		public EditorLayoutAttribute(string field, object value, params object[] more)
		{
			List<string> fields = new List<string>();
			List<object> values = new List<object>();
			fields.Add(field);
			values.Add(value);

			if (more != null)
			{
				for (int i = 0; i < more.Length; i++)
				{
					if (more[i] is string && i + 1 < more.Length)
					{
						field = (string)more[i];
						i++;
					}
					fields.Add(field);
					values.Add(more[i]);
				}
			}

			this.field = fields.ToArray();
			this.value = values.ToArray();
		}

		/// <summary>
		/// One check per field name, field[i] compared with value[i].
		/// </summary>
		public EditorLayoutAttribute(string[] field, params object[] value)
		{
			this.field = field != null ? field : new string[0];
			this.value = value != null ? value : new object[0];
		}
	}
}
