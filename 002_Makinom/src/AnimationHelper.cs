/*
 * Reports animation durations in seconds for legacy Animation states and Animator controller
 * clips, returning 0 when nothing matches.
 */
using UnityEngine;

namespace Makinom
{
    public static class AnimationHelper
    {
        public static float GetLength(Animation animation, string name)
        {
            if (animation != null && name != "" && animation[name] != null)
            {
                // Divides by the state speed, so a 2 second clip at speed 0.5 gives 4.
                return animation[name].length / animation[name].speed;
            }

            return 0;
        }

        public static float GetClipLength(Animator animator, string name)
        {
            if (animator != null && animator.runtimeAnimatorController != null)
            {
                for (int i = 0; i < animator.runtimeAnimatorController.animationClips.Length; i++)
                {
                    if (animator.runtimeAnimatorController.animationClips[i].name == name)
                    {
                        // Returns the first clip with the name, not scaled by any speed.
                        return animator.runtimeAnimatorController.animationClips[i].length;
                    }
                }
            }

            return 0;
        }
    }
}
