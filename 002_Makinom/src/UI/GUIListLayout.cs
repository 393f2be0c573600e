/*
 * Places content in a single row or column, with no grouping. ContentChanged only flags an update.
 * UpdatePlacement measures the largest item and the total extent along the fill axis, then anchors
 * that total box inside the padded bounds. It then walks the items forward, or backward when
 * invert is set, advancing a cursor and calling SetLayoutPosition on each item directly.
 */
using UnityEngine;

namespace Makinom.UI
{
	public class GUIListLayout : GUIBaseLayout<GUIListLayoutSettings>
	{
		/// <summary>
		/// Shrinks the bounds by the padding on each side. For example, bounds (0,0,300,50) with
		/// padding (10,0,10,0) become (10,0,280,50).
		/// </summary>
		public GUIListLayout(GUIListLayoutSettings settings, Rect bounds)
		{
			this.settings = settings;
			this.bounds = bounds;
			this.bounds.x += this.settings.padding.x;
			this.bounds.y += this.settings.padding.y;
			this.bounds.width -= this.settings.padding.x + this.settings.padding.z;
			this.bounds.height -= this.settings.padding.y + this.settings.padding.w;
		}
		/// <summary>
		/// The order is read straight from the content list at placement time, so flagging an
		/// update is all that is needed here.
		/// </summary>
		public override void ContentChanged()
		{
			MarkUpdate();
		}

		public override void UpdatePlacement()
		{
			// Does nothing for empty content, and the counter is reset to 0 so the next call
			// returns early until another change.
			if (markUpdate > 0 && content.Count > 0)
			{
				markUpdate = 0;
				Vector2 position = Vector2.zero;
				Vector2 totalSize = Vector2.zero;
				Vector2 maxSize = Vector2.zero;

				// maxSize holds the widest and the tallest item, which may be two different items.
				for (int i = 0; i < content.Count; i++)
				{
					if (maxSize.x < content[i].Bounds.width)
						maxSize.x = content[i].Bounds.width;
					if (maxSize.y < content[i].Bounds.height)
						maxSize.y = content[i].Bounds.height;
				}

				if (ColumnFill.Horizontal == settings.fill)
				{
					// Spacing falls only between items, so a single item adds none. For example, 3
					// items of widths 40, 60 and 50 with spacing 5 give 10 + 150 = 160, or 10 + 3
					// × 60 = 190 with alignSize. The height of the row is the tallest item.
					totalSize.x = settings.spacing * (content.Count - 1);
					totalSize.y = maxSize.y;
					if (settings.alignSize)
						totalSize.x += maxSize.x * content.Count;
					else
						for (int i = 0; i < content.Count; i++)
							totalSize.x += content[i].Bounds.width;

					// The cursor starts at the top-left corner of the total box, anchored within
					// the padded bounds.
					position.x = bounds.x + GUIHelper.GetXAnchor(bounds.width - totalSize.x, settings.anchor);
					position.y = bounds.y + GUIHelper.GetYAnchor(bounds.height - totalSize.y, settings.anchor);

					// With alignSize, every slot is maxSize.x wide. An item is first offset by
					// fillAnchor within the room its slot leaves over, then by the part of its own
					// size that its LayoutAnchor selects.
					if (settings.alignSize)
					{
						// Walks from the last item to the first, so the last item takes the first
						// slot. The totals measured above do not depend on the order.
						if (settings.invert)
						{
							for (int i = content.Count - 1; i >= 0; i--)
							{
								content[i].SetLayoutPosition(
									position.x + GUIHelper.GetXAnchor(maxSize.x - content[i].Bounds.width, settings.fillAnchor) + GUIHelper.GetXAnchor(content[i].Bounds.width, content[i].LayoutAnchor),
									position.y + GUIHelper.GetYAnchor(maxSize.y - content[i].Bounds.height, settings.fillAnchor) + GUIHelper.GetYAnchor(content[i].Bounds.height, content[i].LayoutAnchor)
									);
								position.x += maxSize.x + settings.spacing;
							}
						}
						else
						{
							for (int i = 0; i < content.Count; i++)
							{
								content[i].SetLayoutPosition(
									position.x + GUIHelper.GetXAnchor(maxSize.x - content[i].Bounds.width, settings.fillAnchor) + GUIHelper.GetXAnchor(content[i].Bounds.width, content[i].LayoutAnchor),
									position.y + GUIHelper.GetYAnchor(maxSize.y - content[i].Bounds.height, settings.fillAnchor) + GUIHelper.GetYAnchor(content[i].Bounds.height, content[i].LayoutAnchor)
									);
								position.x += maxSize.x + settings.spacing;
							}
						}
					}
					else
					{
						// Without alignSize, the cursor advances by each item's own width. The
						// vertical position is still aligned within the row height by fillAnchor.
						if (settings.invert)
						{
							for (int i = content.Count - 1; i >= 0; i--)
							{
								content[i].SetLayoutPosition(
									position.x + GUIHelper.GetXAnchor(content[i].Bounds.width, content[i].LayoutAnchor),
									position.y + GUIHelper.GetYAnchor(maxSize.y - content[i].Bounds.height, settings.fillAnchor) + GUIHelper.GetYAnchor(content[i].Bounds.height, content[i].LayoutAnchor)
									);
								position.x += content[i].Bounds.width + settings.spacing;
							}
						}
						else
						{
							for (int i = 0; i < content.Count; i++)
							{
								content[i].SetLayoutPosition(
									position.x + GUIHelper.GetXAnchor(content[i].Bounds.width, content[i].LayoutAnchor),
									position.y + GUIHelper.GetYAnchor(maxSize.y - content[i].Bounds.height, settings.fillAnchor) + GUIHelper.GetYAnchor(content[i].Bounds.height, content[i].LayoutAnchor)
									);
								position.x += content[i].Bounds.width + settings.spacing;
							}
						}
					}
				}
				else
				{
					// Vertical filling mirrors the horizontal case: the width is the widest item,
					// and the height sums the heights, or slots of maxSize.y with alignSize, plus
					// spacing between items.
					totalSize.x = maxSize.x;
					totalSize.y = settings.spacing * (content.Count - 1);
					if (settings.alignSize)
						totalSize.y += maxSize.y * content.Count;
					else
						for (int i = 0; i < content.Count; i++)
							totalSize.y += content[i].Bounds.height;

					position.x = bounds.x + GUIHelper.GetXAnchor(bounds.width - totalSize.x, settings.anchor);
					position.y = bounds.y + GUIHelper.GetYAnchor(bounds.height - totalSize.y, settings.anchor);

					// Each slot is maxSize.y tall and the column is maxSize.x wide, and the item
					// is aligned in both axes by fillAnchor.
					if (settings.alignSize)
					{
						if (settings.invert)
						{
							for (int i = content.Count - 1; i >= 0; i--)
							{
								content[i].SetLayoutPosition(
									position.x + GUIHelper.GetXAnchor(maxSize.x - content[i].Bounds.width, settings.fillAnchor) + GUIHelper.GetXAnchor(content[i].Bounds.width, content[i].LayoutAnchor),
									position.y + GUIHelper.GetYAnchor(maxSize.y - content[i].Bounds.height, settings.fillAnchor) + GUIHelper.GetYAnchor(content[i].Bounds.height, content[i].LayoutAnchor)
									);
								position.y += maxSize.y + settings.spacing;
							}
						}
						else
						{
							for (int i = 0; i < content.Count; i++)
							{
								content[i].SetLayoutPosition(
									position.x + GUIHelper.GetXAnchor(maxSize.x - content[i].Bounds.width, settings.fillAnchor) + GUIHelper.GetXAnchor(content[i].Bounds.width, content[i].LayoutAnchor),
									position.y + GUIHelper.GetYAnchor(maxSize.y - content[i].Bounds.height, settings.fillAnchor) + GUIHelper.GetYAnchor(content[i].Bounds.height, content[i].LayoutAnchor)
									);
								position.y += maxSize.y + settings.spacing;
							}
						}
					}
					else
					{
						// The cursor advances by each item's own height. Only the horizontal
						// position is aligned within the column width by fillAnchor.
						if (settings.invert)
						{
							for (int i = content.Count - 1; i >= 0; i--)
							{
								content[i].SetLayoutPosition(
									position.x + GUIHelper.GetXAnchor(maxSize.x - content[i].Bounds.width, settings.fillAnchor) + GUIHelper.GetXAnchor(content[i].Bounds.width, content[i].LayoutAnchor),
									position.y + GUIHelper.GetYAnchor(content[i].Bounds.height, content[i].LayoutAnchor)
									);
								position.y += content[i].Bounds.height + settings.spacing;
							}
						}
						else
						{
							for (int i = 0; i < content.Count; i++)
							{
								content[i].SetLayoutPosition(
									position.x + GUIHelper.GetXAnchor(maxSize.x - content[i].Bounds.width, settings.fillAnchor) + GUIHelper.GetXAnchor(content[i].Bounds.width, content[i].LayoutAnchor),
									position.y + GUIHelper.GetYAnchor(content[i].Bounds.height, content[i].LayoutAnchor)
									);
								position.y += content[i].Bounds.height + settings.spacing;
							}
						}
					}
				}
			}
		}
	}
}
