/*
 * Where path following begins: the start, the end, the nearest point or a path point.
 */
namespace Makinom
{
	public enum PathStartType
	{
		Start = 0,
		End,
		Nearest,
		PathPoint
	}
}
