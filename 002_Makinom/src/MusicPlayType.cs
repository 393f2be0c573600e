/*
 * Music actions: play, stop, fade in, fade out or fade to.
 */
namespace Makinom
{
	public enum MusicPlayType
	{
		Play = 0,
		Stop,
		FadeIn,
		FadeOut,
		FadeTo
	}
}
