/*
 * Common base of the editor attributes that describe how a setting is shown in the editor. It
 * also names the kinds of text area a text field can use.
 */
using System;

namespace Makinom
{
	/// <summary>
	/// Base class of the editor attributes on settings fields and classes.
	/// </summary>
	public abstract class EditorAttribute : Attribute
	{
		/// <summary>
		/// The kind of text area a text field is edited in.
		/// </summary>
		public enum TextAreaType
		{
			TextInput
		}
	}
}
