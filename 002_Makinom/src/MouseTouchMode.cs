/*
 * Mouse or touch phase: start, move, end or hold.
 */
namespace Makinom
{
	public enum MouseTouchMode
	{
		Start = 0,
		Move,
		End,
		Hold
	}
}
