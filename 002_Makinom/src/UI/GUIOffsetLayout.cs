/*
 * Places each item at the previous item's position plus the fixed offset, plus the corner of the
 * previous item's size chosen by relativeTo. A first pass measures the union of all item
 * rectangles along that chain. The whole chain is then shifted so that this union sits at the
 * anchor inside the padded bounds, and a second pass places the items.
 */
using UnityEngine;

namespace Makinom.UI
{
	public class GUIOffsetLayout : GUIBaseLayout<GUIOffsetLayoutSettings>
	{
		public GUIOffsetLayout(GUIOffsetLayoutSettings settings, Rect bounds)
		{
			this.settings = settings;
			this.bounds = bounds;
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
			if (markUpdate > 0 && content.Count > 0)
			{
				markUpdate = 0;
				Vector2 position = Vector2.zero;
				// The union starts as a zero-size rectangle at (0,0), so it always contains the
				// origin, even when negative offsets lead the chain away from it.
				Rect tempBounds = new Rect(0, 0, 0, 0);

				for (int i = 0; i < content.Count; i++)
				{
					ValueHelper.RectCombine(ref tempBounds, new Rect(position, content[i].Bounds.size));
					position += settings.offset + GUIHelper.GetVector2Anchor(content[i].Bounds.size, settings.relativeTo);
				}
				// Subtracting tempBounds.x and tempBounds.y moves the chain so the union's
				// top-left corner, which can be negative, lands on the anchored spot.
				position.x = bounds.x - tempBounds.x + GUIHelper.GetXAnchor(bounds.width - tempBounds.width, settings.anchor);
				position.y = bounds.y - tempBounds.y + GUIHelper.GetYAnchor(bounds.height - tempBounds.height, settings.anchor);

				// The second pass repeats the same step as the first pass, but in reverse order
				// when invert is set.
				if (settings.invert)
				{
					for (int i = content.Count - 1; i >= 0; i--)
					{
						content[i].SetLayoutPosition(
							position.x + GUIHelper.GetXAnchor(content[i].Bounds.width, content[i].LayoutAnchor),
							position.y + GUIHelper.GetYAnchor(content[i].Bounds.height, content[i].LayoutAnchor)
							);
						position += settings.offset + GUIHelper.GetVector2Anchor(content[i].Bounds.size, settings.relativeTo);
					}
				}
				else
				{
					for (int i = 0; i < content.Count; i++)
					{
						content[i].SetLayoutPosition(
							position.x + GUIHelper.GetXAnchor(content[i].Bounds.width, content[i].LayoutAnchor),
							position.y + GUIHelper.GetYAnchor(content[i].Bounds.height, content[i].LayoutAnchor)
							);
						position += settings.offset + GUIHelper.GetVector2Anchor(content[i].Bounds.size, settings.relativeTo);
					}
				}
			}
		}
	}
}
