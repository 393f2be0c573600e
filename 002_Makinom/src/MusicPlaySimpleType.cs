/*
 * MusicPlayType without Stop and FadeOut, so FadeIn is 1 here rather than 2.
 */
namespace Makinom
{
	public enum MusicPlaySimpleType
	{
		Play = 0,
		FadeIn,
		FadeTo
	}
}
