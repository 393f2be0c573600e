/*
 * Arranges content in a grid of uniform cells. ContentChanged groups the items into rows
 * (Horizontal filling) or columns (Vertical filling) of fillCount items each. UpdatePlacement
 * sizes every group using the largest item in both axes, anchors the whole grid inside the padded
 * bounds, and places each group. Placement runs only after MarkUpdate has flagged a change.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.UI
{
	public class GUIGridLayout : GUIBaseLayout<GUIGridLayoutSettings>
	{
		protected List<GUILayoutBaseAlignment> alignedContent = new List<GUILayoutBaseAlignment>();

		public GUIGridLayout(GUIGridLayoutSettings settings, Rect bounds)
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
			alignedContent.Clear();
			MarkUpdate();

			if (content.Count > 0)
			{
				// Horizontal filling builds GUILayoutRowAlignment rows of fillCount items each.
				// With fillCount 4 and 10 items the rows hold 4, 4 and 2 items. Vertical filling
				// builds columns in the same way.
				if (ColumnFill.Horizontal == settings.filling)
				{
					GUILayoutRowAlignment alignment = new GUILayoutRowAlignment();
					alignedContent.Add(alignment);
					for (int i = 0; i < content.Count; i++)
					{
						if (settings.fillCount == alignment.Count)
						{
							alignment = new GUILayoutRowAlignment();
							alignedContent.Add(alignment);
						}
						alignment.Add(content[i]);
					}
				}
				else
				{
					GUILayoutColumnAlignment alignment = new GUILayoutColumnAlignment();
					alignedContent.Add(alignment);
					for (int i = 0; i < content.Count; i++)
					{
						if (settings.fillCount == alignment.Count)
						{
							alignment = new GUILayoutColumnAlignment();
							alignedContent.Add(alignment);
						}
						alignment.Add(content[i]);
					}
				}

				// invertHorizontal reverses the items within each group, and invertVertical
				// reverses the order of the groups.
				if (settings.invertHorizontal)
				{
					for (int i = 0; i < alignedContent.Count; i++)
					{
						alignedContent[i].content.Reverse();
					}
				}
				if (settings.invertVertical)
					alignedContent.Reverse();
			}
		}

		public override void UpdatePlacement()
		{
			if (markUpdate > 0 && content.Count > 0)
			{
				markUpdate = 0;
				Vector2 position = Vector2.zero;
				Rect tempBounds = new Rect();

				Vector2 maxSize = Vector2.zero;
				// Unlike the column layout, both axes always take the largest item size, and true
				// is passed as the align flag, so every cell has the same size.
				for (int i = 0; i < content.Count; i++)
				{
					if (maxSize.x < content[i].Bounds.width)
						maxSize.x = content[i].Bounds.width;
					if (maxSize.y < content[i].Bounds.height)
						maxSize.y = content[i].Bounds.height;
				}
				for (int i = 0; i < alignedContent.Count; i++)
				{
					alignedContent[i].UpdateSizes(maxSize, ref position, settings.spacing, true);
					if (0 == i)
						tempBounds = alignedContent[i].bounds;
					else
						ValueHelper.RectCombine(ref tempBounds, alignedContent[i].bounds);
				}

				// tempBounds.x and tempBounds.y are reused to hold the anchored offset of the
				// whole grid within the padded bounds.
				tempBounds.x = GUIHelper.GetXAnchor(bounds.width - tempBounds.width, settings.anchor);
				tempBounds.y = GUIHelper.GetYAnchor(bounds.height - tempBounds.height, settings.anchor);

				for (int i = 0; i < alignedContent.Count; i++)
				{
					// When a row's items are reversed, the row is pushed toward the right of the
					// grid width. A short row, such as 2 items in a 4-wide grid, then lines up
					// with the right edge.
					if (ColumnFill.Horizontal == settings.filling)
					{
						if (settings.invertHorizontal)
							alignedContent[i].bounds.x += bounds.x + tempBounds.x + GUIHelper.GetAlignment(tempBounds.width - alignedContent[i].bounds.width, TextAlignment.Right);
						else
							alignedContent[i].bounds.x += bounds.x + tempBounds.x;
						alignedContent[i].bounds.y += bounds.y + tempBounds.y;
					}
					else
					{
						// The same idea applied to the other axis: with Vertical filling and
						// invertVertical, a short column is pushed toward the bottom of the grid
						// height.
						alignedContent[i].bounds.x += bounds.x + tempBounds.x;
						if (settings.invertVertical)
							alignedContent[i].bounds.y += bounds.y + tempBounds.y + GUIHelper.GetAlignment(tempBounds.height - alignedContent[i].bounds.height, VerticalTextAlignment.Bottom);
						else
							alignedContent[i].bounds.y += bounds.y + tempBounds.y;
					}
					alignedContent[i].UpdatePlacement(alignedContent[i].bounds.position, settings.spacing, settings.contentAnchor, true);
				}
			}
		}
	}
}
