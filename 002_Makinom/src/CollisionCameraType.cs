/*
 * Shape options for a camera collision check: center, horizontal, vertical or cross.
 */
namespace Makinom
{
	public enum CollisionCameraType
	{
		Center,
		Horizontal,
		Vertical,
		Cross
	}
}
