/*
 * Value comparisons, numbered from IsEqual at 0 to NotApproximately at 9.
 */
namespace Makinom
{
	public enum ValueCheckType
	{
		IsEqual = 0,
		NotEqual,
		IsLess,
		IsLessEqual,
		IsGreater,
		IsGreaterEqual,
		RangeInclusive,
		RangeExclusive,
		Approximately,
		NotApproximately
	}
}
