/*
 * Relative orientation: none, front, back, left or right.
 */
namespace Makinom
{
	public enum Orientation
	{
		None = 0,
		Front,
		Back,
		Left,
		Right
	}
}
