/*
 * TimeSpan parts, with the single components Tick through Day first, followed by the totals from
 * milliseconds to days.
 */
namespace Makinom
{
	public enum TimeSpanPartType
	{
		Tick = 0,
		Millisecond,
		Second,
		Minute,
		Hour,
		Day,
		TotalMilliseconds,
		TotalSeconds,
		TotalMinutes,
		TotalHours,
		TotalDays
	}
}
