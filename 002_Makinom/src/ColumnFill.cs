/*
 * Selects whether columns are filled vertically or horizontally.
 */
namespace Makinom
{
	public enum ColumnFill
	{
		Vertical,
		Horizontal
	}
}
