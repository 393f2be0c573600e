/*
 * Lays out one column of content inside a grid-style layout. UpdateSizes measures the column and
 * advances the shared position to where the next column starts. UpdatePlacement then stacks the
 * boxes top to bottom from a given position, either in equal cells or by each box's own height.
 */
using UnityEngine;


namespace Makinom.UI
{
	public class GUILayoutColumnAlignment : GUILayoutBaseAlignment
	{
		public GUILayoutColumnAlignment()
		{}


		public override void UpdateSizes(Vector2 cellSize, ref Vector2 position, Vector2 spacing, bool align)
		{
			base.UpdateSizes(cellSize, ref position, spacing, align);
			// The cell size set by the base call is used here, so the base call must come first.
			bounds.position = position;

			bounds.width = this.cellSize.x;

			// One spacing gap per pair of boxes; with 3 boxes, a spacing of 5 and aligned cells 20
			// high, the height is 10 + 60 = 70.
			bounds.height = (content.Count - 1) * spacing.y;

			if (align == true) {
				bounds.height += this.cellSize.y * content.Count;
			}
			else {
				for (int i = 0; i < content.Count; i++) {
					bounds.height += content[i].Bounds.height;
				}
			}

			// Moves the caller's position one column width plus spacing to the right, ready for
			// the next column.
			position.x += this.cellSize.x + spacing.x;
		}


		public override void UpdatePlacement(Vector2 position, Vector2 spacing, TextAnchor anchor, bool align)
		{
			for (int i = 0; i < content.Count; i++) {
				if (align == true) {
					// In aligned mode the anchor positions the box inside its cell on both axes,
					// and every row advances by the full cell height.
					content[i].SetLayoutPosition(position.x + GUIHelper.GetXAnchor(cellSize.x - content[i].Bounds.width, anchor) + GUIHelper.GetXAnchor(content[i].Bounds.width, content[i].LayoutAnchor),
						position.y + GUIHelper.GetYAnchor(cellSize.y - content[i].Bounds.height, anchor) + GUIHelper.GetYAnchor(content[i].Bounds.height, content[i].LayoutAnchor)
						);

					position.y += cellSize.y + spacing.y;
				}
				else {
					// Without alignment only the horizontal position uses the cell width; each row
					// advances by the box's own height.
					content[i].SetLayoutPosition(position.x + GUIHelper.GetXAnchor(cellSize.x - content[i].Bounds.width, anchor) + GUIHelper.GetXAnchor(content[i].Bounds.width, content[i].LayoutAnchor),
						position.y + GUIHelper.GetYAnchor(content[i].Bounds.height, content[i].LayoutAnchor)
						);

					position.y += content[i].Bounds.height + spacing.y;
				}
			}
		}
	}
}
