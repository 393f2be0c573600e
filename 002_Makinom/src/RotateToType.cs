/*
 * Rotation target: a position, a game object or the mouse position.
 */
namespace Makinom
{
	public enum RotateToType
	{
		Position = 0,
		GameObject,
		MousePosition
	}
}
