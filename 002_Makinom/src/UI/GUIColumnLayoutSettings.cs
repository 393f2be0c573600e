/*
 * Holds the options a GUIColumnLayout reads while grouping and placing content. Create builds that
 * layout from this object and the given bounds.
 */
using UnityEngine;

namespace Makinom.UI
{
	[EditorSettingInfo("Column", "Arranges content in columns.")]
	public class GUIColumnLayoutSettings : GUIBaseLayoutSettings
	{
		[EditorHelp("Anchor", "Select the anchor for placing the content within the available bounds.")]
		[EditorInfo("Column Layout Settings", "Define how the column layout is arranged.")]
		public TextAnchor anchor = TextAnchor.UpperLeft;

		[EditorHelp("Padding", "The padding added at the borders of the available bounds - left (x), top (y), right (z) and bottom (w).")]
		public Vector4 padding = Vector4.zero;

		[EditorHelp("Spacing", "The space between added content.\nX = horizontal space\nY = vertical space")]
		public Vector2 spacing = Vector2.zero;

		[EditorHelp("Filling", "Defines how the content will be filled into the column layout.\nEither 'Vertical' or 'Horizontal'.")]
		[EditorInfo(separator = true)]
		public ColumnFill filling = ColumnFill.Vertical;

		/// <summary>
		/// The editor keeps this at 1 or above. In GUIColumnLayout, Horizontal filling uses it as
		/// the number of columns that items are dealt into, and Vertical filling uses it as the
		/// item count at which a new column starts.
		/// </summary>
		[EditorHelp("Fill Count", "Define the number of content per column/row.\nVertical: The number of content per column.\nHorizontal: The number of content per row.")]
		[EditorLimit(1, false)]
		public int fillCount = 10;

		[EditorHelp("Invert Horizontal", "Horizontal filling of a row will be reversed.")]
		public bool invertHorizontal = false;

		[EditorHelp("Invert Vertical", "Vertical filling of a column will be reversed.")]
		public bool invertVertical = false;

		/// <summary>
		/// Passed to each column's UpdatePlacement.
		/// </summary>
		[EditorHelp("Content Anchor", "Select the anchor for placing content in relation to other content in the same column.")]
		[EditorInfo(separator = true)]
		public TextAnchor contentAnchor = TextAnchor.UpperLeft;

		/// <summary>
		/// Applied to each column using the height left over against the combined height of all
		/// columns.
		/// </summary>
		[EditorHelp("Column Alignment", "Select how columns of content will be aligned.\nColumns will be aligned using the column with the highest height.")]
		public VerticalTextAlignment columnAlignment = VerticalTextAlignment.Top;

		/// <summary>
		/// Also passed as the flag to UpdateSizes and UpdatePlacement, besides feeding the largest
		/// height into maxSize.
		/// </summary>
		[EditorHelp("Align Row Height", "The height of all rows will be aligned to the highest row height.")]
		public bool alignRowHeight = false;

		/// <summary>
		/// When this is off, maxSize.x stays zero for UpdateSizes.
		/// </summary>
		[EditorHelp("Align Column Width", "The width of all columns will be aligned to the highest column width.")]
		[EditorInfo(endFoldout = true)]
		public bool alignColumnWidth = false;

		public override GUIBaseLayout Create(Rect bounds)
		{
			return new GUIColumnLayout(this, bounds);
		}
	}
}
