/*
 * Eases a float from a start value to an end value over a fixed duration. The constructor picks
 * the ease function and the duration. Start sets the range and resets the elapsed time. Each Fade
 * call adds the given step to the elapsed time, writes the eased value into the caller's variable
 * and clears Fading once the duration is reached.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Makinom {
    public class SimpleFader {
        Function ease = null;
        bool fading = false;
        float start = 0.0f;
        float distance = 0.0f;
        
        float time = 0.0f;
        float time2 = 0.0f;
        
        public SimpleFader(EaseType interpolation, float time) {
            ease = Interpolate.Ease(interpolation);
            this.time2 = time;
        }
        
        public bool Fading {
            get {
                return fading;
            }
        }

        /// <summary>
        /// The start method is responsible for informing the script
        /// about the fading value, as well as the source values
        /// required to fade.
        /// </summary>
        public void Start(float start, float end) {
            this.start = start;
            distance = end - start;
            time = 0.0f;
            fading = true;
        }
        
        public void Fade(ref float value, float t) {
            time += t;
            value = Interpolate.Ease(ease, start, distance, time, time2);
        
            if (time >= time2) {
                fading = false;
            }
        }
    }
}
