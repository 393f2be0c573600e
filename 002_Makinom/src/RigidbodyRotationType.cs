/*
 * Rigidbody rotation: set it directly or use MoveRotation.
 */
namespace Makinom
{
	public enum RigidbodyRotationType
	{
		Set = 0,
		MoveRotation
	}
}
