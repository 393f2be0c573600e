/*
 * Gives an enum value the name it is shown with in the editor; a path ("Direction/Up") sorts it
 * into a sub-menu.
 */
using System;

namespace Makinom
{
	/// <summary>
	/// Editor name of an enum value.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
	public class EditorNameAttribute : EditorAttribute
	{
		/// <summary>
		/// The shown name.
		/// </summary>
		public string name;

		public EditorNameAttribute(string name)
		{
			this.name = name;
		}
	}
}
