/*
 * Six axis directions, numbered from Up at 0 to Left at 5.
 */
namespace Makinom
{
	public enum Vector3Direction
	{
		Up = 0,
		Down,
		Forward,
		Back,
		Right,
		Left
	}
}
