/*
 * Fill direction of a HUD bar, either horizontal or vertical.
 */
namespace Makinom
{
	public enum HUDBarFilling
	{
		LeftToRight = 0,
		RightToLeft,
		TopToBottom,
		BottomToTop
	}
}
