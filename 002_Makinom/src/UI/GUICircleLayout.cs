/*
 * Places the content boxes of a layout on a circle around an anchor point inside padded bounds.
 * Placement is lazy: ContentChanged only marks the layout, and UpdatePlacement recomputes every
 * position when the mark is set and there is content. The angle step depends on the fixed offset,
 * the spread in degrees and the number of boxes.
 */
using UnityEngine;


namespace Makinom.UI
{
	public class GUICircleLayout : GUIBaseLayout<GUICircleLayoutSettings>
	{
		public GUICircleLayout(GUICircleLayoutSettings settings, Rect bounds)
		{
			this.settings = settings;
			this.bounds = bounds;

			// Padding x, y, z and w shrink the bounds from the left, top, right and bottom; bounds
			// 200 wide with x = 10 and z = 20 start 10 further right and are 170 wide.
			this.bounds.x += this.settings.padding.x;
			this.bounds.y += this.settings.padding.y;

			this.bounds.width -= this.settings.padding.x + this.settings.padding.z;
			this.bounds.height -= this.settings.padding.y + this.settings.padding.w;
		}


		public override void ContentChanged()
		{
			MarkUpdate();
		}


		public override void UpdatePlacement()
		{
			if (markUpdate > 0 && content.Count > 0) {
				markUpdate = 0;

				// The step is the fixed offset if set; otherwise a spread under 360 is divided
				// over the gaps (90 degrees with 4 boxes gives 30), and a full circle over the
				// boxes (4 boxes give 90).
				float offsetSquared = settings.useFixedOffset == true ? settings.fixedOffset : (settings.degree < 360f ? (content.Count > 2 ? settings.degree / (content.Count - 1) : settings.degree) : (content.Count > 1 ? 360f / content.Count : 360f));
				// Angles start at 180 minus the first offset; invert counts the step upward
				// instead of downward.
				float start = 180f - settings.firstOffset;

				Vector2 position = new Vector2(bounds.x + GUIHelper.GetXAnchor(bounds.width, settings.anchor), bounds.y + GUIHelper.GetYAnchor(bounds.height, settings.anchor));

				for (int i = 0; i < content.Count; i++) {
					Vector2 placement = VectorHelper.CirclePosition(position, settings.radius, settings.invert == true ? start + offsetSquared * i : start - offsetSquared * i);
					// The box is shifted so its contentAnchor point lands on the circle, then
					// corrected for the box's own layout anchor.
					content[i].SetLayoutPosition(placement.x - GUIHelper.GetXAnchor(content[i].Bounds.width, settings.contentAnchor) + GUIHelper.GetXAnchor(content[i].Bounds.width, content[i].LayoutAnchor),
						placement.y - GUIHelper.GetYAnchor(content[i].Bounds.height, settings.contentAnchor) + GUIHelper.GetYAnchor(content[i].Bounds.height, content[i].LayoutAnchor));
				}
			}
		}
	}
}
