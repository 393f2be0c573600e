/*
 * Mecanim duration source: a fixed value or the animation clip.
 */
namespace Makinom
{
	public enum MecanimDurationType
	{
		Fixed = 0,
		AnimationClip
	}
}
