/*
 * Raycast mode: only 3D, only 2D, 3D first, or 2D first.
 */
namespace Makinom
{
	public enum RaycastType
	{
		Only3D = 0,
		Only2D,
		First3D,
		First2D
	}
}
