/*
 * Marks a settings class to be highlighted in the editor with the highlight color of the given
 * index.
 */
using System;

namespace Makinom
{
	/// <summary>
	/// Editor highlight of a settings class.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = false, Inherited = true)]
	public class HighlightSettingsAttribute : EditorAttribute
	{
		/// <summary>
		/// The index of the highlight color.
		/// </summary>
		public int index;

		public HighlightSettingsAttribute(int index)
		{
			this.index = index;
		}
	}
}
