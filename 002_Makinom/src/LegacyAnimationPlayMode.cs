/*
 * Legacy animation actions: Play, PlayQueued, CrossFade, CrossFadeQueued, Blend, Stop and Sample.
 */
namespace Makinom
{
	public enum LegacyAnimationPlayMode
	{
		Play = 0,
		PlayQueued,
		CrossFade,
		CrossFadeQueued,
		Blend,
		Stop,
		Sample
	}
}
