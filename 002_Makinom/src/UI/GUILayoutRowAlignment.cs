/*
 * Lays content out left to right as a single row. UpdateSizes measures the row and moves the
 * caller's position below it, and UpdatePlacement then positions each item starting from the row's
 * x.
 */
namespace Makinom.UI
{
	using UnityEngine;
	
	public class GUILayoutRowAlignment : GUILayoutBaseAlignment
	{
		public override void UpdateSizes(Vector2 cellSize, ref Vector2 position, Vector2 spacing, bool align)
		{
			base.UpdateSizes(cellSize, ref position, spacing, align);
			
			bounds.position = position;
			// Starts with the gaps between items and then adds the item widths: 3 items with
			// spacing.x 5 and an aligned cell width of 30 give 10 + 90 = 100.
			bounds.width = (content.Count - 1) * spacing.x;
			bounds.height = this.cellSize.y;
			if(align)
				bounds.width += this.cellSize.x * content.Count;
			else
			{
				for(int i = 0; i < content.Count; ++i)
					bounds.width += content[i].Bounds.width;
			}
			
			// Position is passed by ref, so the next row starts below this one, offset by the cell
			// height plus spacing.y.
			position.y += this.cellSize.y + spacing.y;
		}
		
		public override void UpdatePlacement(Vector2 position, Vector2 spacing, TextAnchor anchor, bool align)
		{
			for(int i = 0; i < content.Count; ++i)
			{
				// Aligned items each get an equal cell width and are anchored inside it; unaligned
				// items are packed by their own widths and only anchored vertically within the
				// cell height.
				if(align)
				{
					content[i].SetLayoutPosition(position.x + GUIHelper.GetXAnchor(cellSize.x - content[i].Bounds.width,anchor) + GUIHelper.GetXAnchor(content[i].Bounds.width,content[i].LayoutAnchor),
					                             position.y + GUIHelper.GetYAnchor(cellSize.y - content[i].Bounds.height,anchor) + GUIHelper.GetYAnchor(content[i].Bounds.height,content[i].LayoutAnchor));
					position.x += cellSize.x + spacing.x;
				}
				else
				{
					content[i].SetLayoutPosition(position.x + GUIHelper.GetXAnchor(content[i].Bounds.width,content[i].LayoutAnchor),
					                             position.y + GUIHelper.GetYAnchor(cellSize.y - content[i].Bounds.height,anchor) + GUIHelper.GetYAnchor(content[i].Bounds.height,content[i].LayoutAnchor));
					position.x += content[i].Bounds.width + spacing.x;
				}
			}
		}
	}
}
