/*
 * Holds the options a GUIListLayout reads to place content in one row or column. Create builds
 * that layout from this object and the given bounds.
 */
using UnityEngine;

namespace Makinom.UI
{
	[EditorSettingInfo("List", "Arranges content in a vertical or horizontal.")]
	public class GUIListLayoutSettings : GUIBaseLayoutSettings
	{
		[EditorHelp("Anchor", "Select the anchor for placing the content within the available bounds.")]
		[EditorInfo("List Layout Settings", "Define how the list layout is arranged.")]
		public TextAnchor anchor = TextAnchor.UpperLeft;

		[EditorHelp("Padding", "The padding added at the borders of the available bounds - left (x), top (y), right (z) and bottom (w).")]
		public Vector4 padding = Vector4.zero;

		/// <summary>
		/// A single float, applied only along the fill axis and only between items.
		/// </summary>
		[EditorHelp("Spacing", "The space between added content.")]
		public float spacing = 0;

		/// <summary>
		/// Horizontal places the items left to right; any other value takes the vertical branch in
		/// GUIListLayout.
		/// </summary>
		[EditorHelp("List Fill", "Defines how the content will be filled into the list.\nEither 'Vertical' or 'Horizontal'.")]
		[EditorInfo(separator = true)]
		public ColumnFill fill = ColumnFill.Horizontal;

		/// <summary>
		/// Positions an item inside the space its row or column leaves over, beside the item's own
		/// LayoutAnchor.
		/// </summary>
		[EditorHelp("Fill Anchor", "Select the anchor for placing content in relation to other content in the list.")]
		public TextAnchor fillAnchor = TextAnchor.UpperLeft;

		/// <summary>
		/// With this on, each item takes a slot of the largest size along the fill axis instead of
		/// its own size.
		/// </summary>
		[EditorHelp("Align Size", "Vertical: The height for placing content will be aligned to the highest content height.\nHorizontal: The width for placing content will be aligned to the highest content width.")]
		public bool alignSize = false;

		[EditorHelp("Invert", "The list will be reversed.")]
		[EditorInfo(endFoldout = true)]
		public bool invert = false;

		public override GUIBaseLayout Create(Rect bounds)
		{
			return new GUIListLayout(this, bounds);
		}
	}
}
