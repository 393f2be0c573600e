/*
 * Grid cell filter: all cells, empty cells or assigned cells.
 */
namespace Makinom
{
	public enum GridCellMode
	{
		All = 0,
		Empty,
		Assigned
	}
}
