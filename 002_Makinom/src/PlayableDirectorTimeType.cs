/*
 * Playable director time value: time, duration or initial time.
 */
namespace Makinom
{
	public enum PlayableDirectorTimeType
	{
		Time = 0,
		Duration,
		InitialTime
	}
}
