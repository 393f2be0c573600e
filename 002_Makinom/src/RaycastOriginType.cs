/*
 * Raycast origin: a game object, the screen, a value direction or a value position.
 */
namespace Makinom
{
	public enum RaycastOriginType
	{
		GameObject = 0,
		Screen,
		ValueDirection,
		ValuePosition
	}
}
