/*
 * Range check: none, in range or out of range.
 */
namespace Makinom
{
	public enum RangeCheckType
	{
		None = 0,
		InRange,
		OutOfRange
	}
}
