/*
 * Grid move repeat setting: no, yes, until one is unmovable, or until all are unmovable.
 */
namespace Makinom
{
	public enum GridMoveRepeat
	{
		No = 0,
		Yes,
		UntilOneUnmovable,
		UntilAllUnmovable
	}
}
