/*
 * Timer direction: CountDown at 0 or CountUp at 1.
 */
namespace Makinom
{
	public enum TimerType
	{
		CountDown = 0,
		CountUp
	}
}
