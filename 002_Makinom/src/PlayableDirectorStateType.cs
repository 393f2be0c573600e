/*
 * Playable director actions: play, pause, resume or stop.
 */
namespace Makinom
{
	public enum PlayableDirectorStateType
	{
		Play = 0,
		Pause,
		Resume,
		Stop
	}
}
