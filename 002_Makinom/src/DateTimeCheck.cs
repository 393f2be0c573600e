/*
 * Comparison modes for date and time checks, including inclusive and exclusive ranges.
 */
namespace Makinom
{
	public enum DateTimeCheck
	{
		IsEqual,
		NotEqual,
		IsLess,
		IsLessEqual,
		IsGreater,
		IsGreaterEqual,
		RangeInclusive,
		RangeExclusive
	}
}
