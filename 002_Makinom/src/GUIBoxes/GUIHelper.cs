/*
 * Anchor and alignment math shared by GUI boxes, HUDs and layouts: the offset of an anchor inside
 * a size, the anchor point of a rect, moving a rect by an anchored size (and back), and a
 * point-in-rect check for GUI positions.
 */
using UnityEngine;

namespace Makinom
{
	public static class GUIHelper
	{
		/// <summary>
		/// The x offset of the anchor inside a width: 0 for left, half for center, all for right.
		/// </summary>
		public static float GetXAnchor(float width, TextAnchor anchor)
		{
			if(TextAnchor.UpperCenter == anchor ||
				TextAnchor.MiddleCenter == anchor ||
				TextAnchor.LowerCenter == anchor)
			{
				return width * 0.5f;
			}
			else if(TextAnchor.UpperRight == anchor ||
				TextAnchor.MiddleRight == anchor ||
				TextAnchor.LowerRight == anchor)
			{
				return width;
			}
			return 0;
		}

		/// <summary>
		/// The y offset of the anchor inside a height: 0 for upper, half for middle, all for lower.
		/// </summary>
		public static float GetYAnchor(float height, TextAnchor anchor)
		{
			if(TextAnchor.MiddleLeft == anchor ||
				TextAnchor.MiddleCenter == anchor ||
				TextAnchor.MiddleRight == anchor)
			{
				return height * 0.5f;
			}
			else if(TextAnchor.LowerLeft == anchor ||
				TextAnchor.LowerCenter == anchor ||
				TextAnchor.LowerRight == anchor)
			{
				return height;
			}
			return 0;
		}

		public static Vector2 GetVector2Anchor(Vector2 size, TextAnchor anchor)
		{
			return new Vector2(GetXAnchor(size.x, anchor), GetYAnchor(size.y, anchor));
		}

		/// <summary>
		/// The point of the rect at the anchor, e.g. LowerRight gives its bottom right corner.
		/// </summary>
		public static Vector2 GetRectAnchor(Rect rect, TextAnchor anchor)
		{
			return new Vector2(rect.x + GetXAnchor(rect.width, anchor), rect.y + GetYAnchor(rect.height, anchor));
		}

		/// <summary>
		/// Moves the rect by the anchor's offset inside width/height. Passing the negated size of
		/// the rect places the rect's anchor corner on its current position.
		/// </summary>
		public static void GetRectAnchor(ref Rect rect, float width, float height, TextAnchor anchor)
		{
			rect.x += GetXAnchor(width, anchor);
			rect.y += GetYAnchor(height, anchor);
		}

		/// <summary>
		/// Undoes GetRectAnchor with the same width, height and anchor.
		/// </summary>
		public static void GetRectAnchorReverse(ref Rect rect, float width, float height, TextAnchor anchor)
		{
			rect.x -= GetXAnchor(width, anchor);
			rect.y -= GetYAnchor(height, anchor);
		}

		/// <summary>
		/// The offset of a horizontal alignment inside the free space.
		/// </summary>
		public static float GetAlignment(float space, TextAlignment alignment)
		{
			if(TextAlignment.Center == alignment)
			{
				return space * 0.5f;
			}
			else if(TextAlignment.Right == alignment)
			{
				return space;
			}
			return 0;
		}

		/// <summary>
		/// The offset of a vertical alignment inside the free space.
		/// </summary>
		public static float GetAlignment(float space, VerticalTextAlignment alignment)
		{
			if(VerticalTextAlignment.Middle == alignment)
			{
				return space * 0.5f;
			}
			else if(VerticalTextAlignment.Bottom == alignment)
			{
				return space;
			}
			return 0;
		}

		/// <summary>
		/// Checks if a position already in GUI coordinates (y down) lies within the rect.
		/// </summary>
		public static bool InGUIRect(Vector3 position, Rect rect)
		{
			return rect.Contains(new Vector2(position.x, position.y));
		}
	}
}
