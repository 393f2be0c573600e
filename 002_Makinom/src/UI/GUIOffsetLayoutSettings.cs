/*
 * Holds the options a GUIOffsetLayout reads when it chains items by a fixed step. Create builds
 * that layout from this object and the given bounds.
 */
using UnityEngine;

namespace Makinom.UI
{
	[EditorSettingInfo("Offset", "Arranges content by adding an offset between each added content's position.")]
	public class GUIOffsetLayoutSettings : GUIBaseLayoutSettings
	{
		[EditorHelp("Anchor", "Select the anchor for placing the content within the available bounds.")]
		[EditorInfo("Offset Layout Settings", "Define how the offset layout is arranged.")]
		public TextAnchor anchor = TextAnchor.UpperLeft;

		[EditorHelp("Padding", "The padding added at the borders of the available bounds - left (x), top (y), right (z) and bottom (w).")]
		public Vector4 padding = Vector4.zero;

		/// <summary>
		/// Added to the chain position after each item, together with the relativeTo corner of that
		/// item's size. A negative value steps left or up.
		/// </summary>
		[EditorHelp("Offset", "The offset between added content.")]
		public Vector2 offset = Vector2.zero;

		/// <summary>
		/// The point of each item's size taken by GetVector2Anchor and added to the step.
		/// </summary>
		[EditorHelp("Relative To", "Select the corner of the previous content the next content's position will be relative to.")]
		public TextAnchor relativeTo = TextAnchor.UpperLeft;
		
		[EditorHelp("Invert", "The content will be reversed.")]
		[EditorInfo(endFoldout = true)]
		public bool invert = false;

		public override GUIBaseLayout Create(Rect bounds)
		{
			return new GUIOffsetLayout(this, bounds);
		}
	}
}
