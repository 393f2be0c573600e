using System;
using UnityEngine;

namespace Makinom.UI
{
    [Serializable, EditorSettingInfo("Row", "Arranges content in rows.", "")]
    public class GUIRowLayoutSettings : GUIBaseLayoutSettings
    {
        /// <summary>
        /// Anchor content within bounds.
        /// </summary>
        [EditorHelp("Anchor", "Select the anchor for placing the content within the " +
            "available bounds.", ""),
        EditorInfo("Row Layout Settings", "Define how the row layout is arranged.", "")]
        public TextAnchor anchor = TextAnchor.UpperLeft;
        /// <summary>
        /// Padding within bounds.
        /// </summary>
        [EditorHelp("Padding", "The padding added at the borders of the available bounds - " +
            "left (x), top (y), right (z) and bottom (w).", "")]
        public Vector4 padding = Vector4.zero;
        /// <summary>
        /// Section offset between columns/rows.
        /// </summary>
        [EditorHelp("Spacing", "The space between added content.\n" +
            "X = horizontal space\nY = vertical space", "")]
        public Vector2 spacing = Vector2.zero;
        /// <summary>
        /// Define how column/rows are filled.
        /// </summary>
        [EditorHelp("Filling", "Defines how the content will be filled into the row layout.\n" +
            "Either 'Vertical' or 'Horizontal'.", ""),
        EditorInfo(separator = true)]
        public ColumnFill filling = ColumnFill.Horizontal;
        /// <summary>
        /// Number of content per column/row.
        /// </summary>
        [EditorHelp("Fill Count", "Define the number of content per column/row.\n" +
            "Vertical: The number of content per column.\nHorizontal: The number of content per " +
            "row.", ""), EditorLimit(1)]
        public int fillCount = 10;
        /// <summary>
        /// Invert horizontal filling.
        /// </summary>
        [EditorHelp("Invert Horizontal", "Horizontal filling of a row will be reversed.", "")]
        public bool invertHorizontal = false;
        /// <summary>
        /// Invert vertical filling.
        /// </summary>
        [EditorHelp("Invert Vertical", "Vertical filling of a column will be reversed.", "")]
        public bool invertVertical = false;
        /// <summary>
        /// Anchor content within a row.
        /// </summary>
        [EditorHelp("Content Anchor", "Select the anchor for placing content in relation to " +
            "other content in the same row.", ""), EditorInfo(separator = true)]
        public TextAnchor contentAnchor = TextAnchor.UpperLeft;
        /// <summary>
        /// Aligns rows.
        /// </summary>
        [EditorHelp("Row Alignment", "Select how rows of content will be aligned.\nRows will be " +
            "aligned using the row with the highest width.", "")]
        public TextAlignment rowAlignment = TextAlignment.Left;
        /// <summary>
        /// Aligns the height of rows.
        /// </summary>
        [EditorHelp("Align Row Height", "The height of all rows will be aligned to the highest " +
            "row height.", "")]
        public bool alignRowHeight = false;
        /// <summary>
        /// Aligns the width of columns.
        /// </summary>
        [EditorHelp("Align Column Width", "The width of all columns will be aligned to the " +
            "highest column width.", ""), EditorInfo(endFoldout = true)]
        public bool alignColumnWidth = false;

        /// <summary>
        /// Create a new row layout.
        /// </summary>
        /// <param name="bounds">Boundaries of layout.</param>
        public override UI.GUIBaseLayout Create(Rect bounds)
        {
            return new GUIRowLayout(this, bounds);
        }
    }
}
