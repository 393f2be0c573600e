/*
 * Layout element that exposes its bounds and anchor and accepts a new x and y position.
 */
using UnityEngine;

namespace Makinom
{
	public interface IGUILayoutContent
	{
		Rect Bounds { get; }
		TextAnchor LayoutAnchor { get; }

		void SetLayoutPosition(float x, float y);
	}
}
