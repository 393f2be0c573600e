/*
 * Rect change target: the whole bounds, the position only or the size only.
 */
namespace Makinom
{
	public enum RectChangeType
	{
		Bounds = 0,
		Position,
		Size
	}
}
