/*
 * Rigidbody movement: set the position, use MovePosition, or use velocity.
 */
namespace Makinom
{
	public enum RigidbodyMoveType
	{
		Set = 0,
		MovePosition,
		Velocity
	}
}
