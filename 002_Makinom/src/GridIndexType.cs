/*
 * Grid index range: whole grid, single index, limited area or excluded area.
 */
namespace Makinom
{
	public enum GridIndexType
	{
		WholeGrid = 0,
		SingleIndex,
		LimitedArea,
		ExcludedArea
	}
}
