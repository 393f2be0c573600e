/*
 * Holds the editor-set options of a circle layout, which are the anchor, padding, radius, degree
 * range, first and fixed offsets, content anchor and invert. Create builds a GUICircleLayout from
 * this object and the given bounds, so the layout keeps reading these fields after it is created.
 */
using UnityEngine;

namespace Makinom.UI
{
	[EditorSettingInfo("Circle", "Arranges content by placing it in a circle.")]
	public class GUICircleLayoutSettings : GUIBaseLayoutSettings
	{
		[EditorHelp("Anchor", "Select the anchor for placing the content within the available bounds.\nThe anchor defines the center of the circle, e.g. 'Middle Center' will place the center of the circle in the center of the available bounds.")]
		[EditorInfo("Circle Layout Settings", "Define how the circle layout is arranged.")]
		public TextAnchor anchor = TextAnchor.UpperLeft;

		[EditorHelp("Padding", "The padding added at the borders of the available bounds - left (x), top (y), right (z) and bottom (w).")]
		public Vector4 padding = Vector4.zero;

		/// <summary>
		/// EditorLimit(0, false) keeps the radius at zero or above, with no upper limit.
		/// </summary>
		[EditorHelp("Circle Radius", "Define the radius of the circle.")]
		[EditorInfo(separator = true)]
		[EditorLimit(0, false)]
		public float radius = 100;

		/// <summary>
		/// Held between 1 and 360 by the editor limit, so a degree of zero is not offered.
		/// </summary>
		[EditorHelp("Circle Degree", "Define the degree of the circle that will be used.\n360 is a full circle, 180 is a half circle, etc.")]
		[EditorLimit(1, 360)]
		public float degree = 360;

		[EditorHelp("First Content Offset", "The offset in degrees the first content will be placed at on the circle.\nThe offset will be added clockwise to the top point of the circle, i.e. 0 will be at the top, 90 will be at the right side, 180 will be at the bottom and 270 will be at the left side.")]
		[EditorInfo(separator = true)]
		[EditorLimit(0, 360)]
		public float firstOffset = 0;

		/// <summary>
		/// When this is off, the spacing between items depends on the item count, so adding or
		/// removing content changes where every item sits.
		/// </summary>
		[EditorHelp("Use Fixed Offset", "Use a fixed offset between content.\nIf disabled, the offset between content is determined by the number of content and the 'Circle Degree'.")]
		public bool useFixedOffset = false;

		/// <summary>
		/// Guarded by EditorLayout("useFixedOffset", true), in the same way moveTime depends on
		/// useMove. endCheckGroup closes that group.
		/// </summary>
		[EditorHelp("Fixed Offset", "The offset in degrees between content.")]
		[EditorInfo(indent = true)]
		[EditorLayout("useFixedOffset", true, endCheckGroup = true)]
		public float fixedOffset = 30;

		[EditorHelp("Content Anchor", "Select the anchor for placing content in relation to its position on the circle.\nThis defines which corner of the content will be placed on its circle position.")]
		[EditorInfo(separator = true)]
		public TextAnchor contentAnchor = TextAnchor.MiddleCenter;

		[EditorHelp("Invert", "The list will be reversed.")]
		[EditorInfo(endFoldout = true)]
		public bool invert = false;

		/// <summary>
		/// Passes this settings object itself to the layout, not a copy of its values.
		/// </summary>
		public override GUIBaseLayout Create(Rect bounds)
		{
			return new GUICircleLayout(this, bounds);
		}
	}
}
