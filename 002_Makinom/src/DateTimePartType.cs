/*
 * Date and time units, from ticks up to years, ordered smallest first.
 */
namespace Makinom
{
	public enum DateTimePartType
	{
		Tick,
		Millisecond,
		Second,
		Minute,
		Hour,
		Day,
		Month,
		Year
	}
}
