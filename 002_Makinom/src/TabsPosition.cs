/*
 * Tab placement: Top at 0 or Bottom at 1.
 */
namespace Makinom
{
	public enum TabsPosition
	{
		Top = 0,
		Bottom
	}
}
