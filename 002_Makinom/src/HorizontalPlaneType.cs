/*
 * Horizontal plane choice: XZ at 0 or XY at 1.
 */
namespace Makinom
{
	public enum HorizontalPlaneType
	{
		XZ = 0,
		XY
	}
}
