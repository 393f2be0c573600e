/*
 * Portrait scaling axis: none, horizontal or vertical.
 */
namespace Makinom
{
	public enum PortraitScaleType
	{
		None = 0,
		Horizontal,
		Vertical
	}
}
