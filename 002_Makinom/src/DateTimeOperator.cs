/*
 * Whether a date or time part is added, subtracted or set.
 */
namespace Makinom
{
	public enum DateTimeOperator
	{
		Add,
		Sub,
		Set
	}
}
