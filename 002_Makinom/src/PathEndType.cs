/*
 * Behaviour at the end of a path: stop, loop or reverse.
 */
namespace Makinom
{
	public enum PathEndType
	{
		Stop = 0,
		Loop,
		Reverse
	}
}
