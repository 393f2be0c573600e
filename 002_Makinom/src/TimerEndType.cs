/*
 * Timer end setting: none, fixed or relative.
 */
namespace Makinom
{
	public enum TimerEndType
	{
		None = 0,
		Fixed,
		Relative
	}
}
