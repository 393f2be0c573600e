/*
 * Holds the options a GUIGridLayout reads to group content into rows or columns and to anchor the
 * grid. Create builds that layout from this object and the given bounds.
 */
using UnityEngine;

namespace Makinom.UI
{
	[EditorSettingInfo("Grid", "Arranges content in a grid.")]
	public class GUIGridLayoutSettings : GUIBaseLayoutSettings
	{
		[EditorHelp("Anchor", "Select the anchor for placing the content within the available bounds.")]
		[EditorInfo("Grid Layout Settings", "Define how the grid layout is arranged.")]
		public TextAnchor anchor = TextAnchor.UpperLeft;

		[EditorHelp("Padding", "The padding added at the borders of the available bounds - left (x), top (y), right (z) and bottom (w).")]
		public Vector4 padding = Vector4.zero;

		[EditorHelp("Spacing", "The space between added content.\nX = horizontal space\nY = vertical space")]
		public Vector2 spacing = Vector2.zero;

		[EditorHelp("Filling", "Defines how the content will be filled into the grid layout.\nEither 'Vertical' or 'Horizontal'.")]
		[EditorInfo(separator = true)]
		public ColumnFill filling = ColumnFill.Horizontal;

		/// <summary>
		/// The editor keeps this at 1 or above. It is the item count at which a new row (Horizontal
		/// filling) or a new column (Vertical filling) begins.
		/// </summary>
		[EditorHelp("Fill Count", "Define the number of content per column/row.\nVertical: The number of content per column.\nHorizontal: The number of content per row.")]
		[EditorLimit(1, false)]
		public int fillCount = 10;

		/// <summary>
		/// Besides reversing each group's items, this also right-aligns rows when the filling is
		/// Horizontal.
		/// </summary>
		[EditorHelp("Invert Horizontal", "Horizontal filling of a row will be reversed.")]
		public bool invertHorizontal = false;

		/// <summary>
		/// Besides reversing the group order, this also bottom-aligns columns when the filling is
		/// Vertical.
		/// </summary>
		[EditorHelp("Invert Vertical", "Vertical filling of a column will be reversed.")]
		public bool invertVertical = false;

		/// <summary>
		/// Passed to each group's UpdatePlacement.
		/// </summary>
		[EditorHelp("Content Anchor", "Select the anchor for placing content in relation to other content in the same row/column.")]
		[EditorInfo(endFoldout = true)]
		public TextAnchor contentAnchor = TextAnchor.UpperLeft;

		public override GUIBaseLayout Create(Rect bounds)
		{
			return new GUIGridLayout(this, bounds);
		}
	}
}
