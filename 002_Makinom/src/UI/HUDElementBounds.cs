/*
 * Places a HUD element by an offset from a corner of either the content bounds or the previous
 * element's bounds, with a fixed or percent width and height. GetBounds returns the rect with that
 * point as its top-left corner, and GetBoundsFinal then shifts it by the element's anchor.
 * SetBounds runs the reverse, turning a final rect back into a stored position, width and height.
 */
using UnityEngine;
using Makinom;

namespace Makinom.UI
{
	public class HUDElementBounds : BaseData
	{
		[EditorHelp("Position", "The position of this HUD element.\nThe position is relative to the selected anchor", "")]
		public Vector2 position = Vector2.zero;
		[EditorHelp("Anchor", "Select the anchor of the HUD element.\nThe anchor defines which corner of the HUD element will be placed at the position.", "")]
		public TextAnchor anchor = TextAnchor.UpperLeft;
		
		[EditorHelp("Relative To", "Select the corner of the GUI box this HUD element's position will be relative to.", "")]
		public TextAnchor relativeTo = TextAnchor.UpperLeft;
		
		[EditorHelp("Use Last Element", "This HUD element will be relative to the previous element's bounds.\nIf disabled, the GUI box is used.", "")]
		public bool useLastElement = false;
		
		[EditorHelp("Width", "The width of this HUD element.", "")]
		[EditorInfo(separator = true)]
		public float width = 100f;
		[EditorHelp("Is Percent (Width)", "The width is in percent of the GUI box width (minus the content padding).", "")]
		public bool isPercentWidth = false;
		[EditorHelp("Adjust Width", "Change the actual width to match the displayed content.\nIf disabled, the defined width is forced.", "")]
		public bool adjustWidth = true;
		
		[EditorHelp("Height", "The height of this HUD element.", "")]
		[EditorInfo(separator = true)]
		public float height = 100f;
		[EditorHelp("Is Percent (Height)", "The height is in percent of the GUI box height (minus the content padding).", "")]
		public bool isPercentHeight = false;
		[EditorHelp("Adjust Height", "Change the actual height to match the displayed content.\nIf disabled, the defined height is forced.", "")]
		public bool adjustHeight = true;

		public Rect GetBounds(Rect contentBounds, Rect previousBounds)
		{
			// Percent sizes always scale from the content bounds, even when the position follows
			// the previous element; for example, 50 percent of a content width of 400 gives 200.
			Vector2 v = GUIHelper.GetRectAnchor(useLastElement ? previousBounds : contentBounds, relativeTo) + position;
			Rect res = new Rect(v.x, v.y,
				isPercentWidth ? contentBounds.width * width / 100f : width, isPercentHeight ? contentBounds.height * height / 100f : height);
			
			return res;
		}

		public Rect GetBoundsFinal(Rect contentBounds, Rect previousBounds)
		{
			Vector2 v = GUIHelper.GetRectAnchor(useLastElement ? previousBounds : contentBounds, relativeTo) + position;
			Rect res = new Rect(v.x, v.y,
			                    isPercentWidth ? contentBounds.width * width / 100f : width, isPercentHeight ? contentBounds.height * height / 100f : height);
			
			// Passing the negated size lets the anchor offset the rect by its own size, so the
			// chosen anchor corner, not the top-left, sits on the computed point.
			GUIHelper.GetRectAnchor(ref res, -res.width, -res.height, anchor);
			
			return res;
		}

		public void SetBounds(Rect bounds, Rect contentBounds, Rect previousBounds)
		{
			// The anchor shift is undone first, so the position is measured from the point
			// GetBounds would produce. Width and height then go back to percent of the content
			// when set; for example, 200 wide in content 400 wide stores 50.
			GUIHelper.GetRectAnchorReverse(ref bounds, -bounds.width, -bounds.height, anchor);

			width = isPercentWidth ? bounds.width / contentBounds.width * 100f : bounds.width;
			height = isPercentHeight ? bounds.height / contentBounds.height * 100f : bounds.height;

			Vector2 v = GUIHelper.GetRectAnchor(useLastElement ? previousBounds : contentBounds, relativeTo);
			
			position.x = bounds.x - v.x;
			position.y = bounds.y - v.y;
		}
	}
}
