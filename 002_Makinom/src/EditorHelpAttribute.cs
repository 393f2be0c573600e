/*
 * Gives a field or class the name shown for it in the editor, its help text and an optional
 * extra info text. The three texts are kept in that order in one array.
 */
using System;

namespace Makinom
{
	/// <summary>
	/// Name and help text of a setting or settings class.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public class EditorHelpAttribute : EditorAttribute
	{
		/// <summary>
		/// The name, the help text and the extra info text, in that order.
		/// </summary>
		public string[] text;

		public EditorHelpAttribute(string name) : this(name, "", "")
		{
		}

		public EditorHelpAttribute(string name, string helpText) : this(name, helpText, "")
		{
		}

		public EditorHelpAttribute(string name, string helpText, string helpInfo)
		{
			text = new string[] { name, helpText, helpInfo };
		}
	}
}
