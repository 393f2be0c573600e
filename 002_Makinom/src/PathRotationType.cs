/*
 * Rotation along a path: none, a value, the move direction, or looking at an object.
 */
namespace Makinom
{
	public enum PathRotationType
	{
		None = 0,
		Value,
		MoveDirection,
		LookAtObject
	}
}
