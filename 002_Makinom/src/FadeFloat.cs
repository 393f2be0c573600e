/*
 * A running float fade that FadeHandler ticks once per frame, e.g. a light's intensity or a
 * material's float property. Each new value is written through a setter. Fade goes from the start
 * to the end value once; Flash goes there in half the time and back in the other half; Blink
 * repeats the flash until the fade is removed.
 */
using UnityEngine;

namespace Makinom
{
	public class FadeFloat
	{
		private SetFloat setFloat;

		/// <summary>
		/// Gives the time step of each Tick; without it the game's delta time is used.
		/// </summary>
		private GetFloat deltaTime;

		private FadeType type = FadeType.Fade;

		private Function ease;

		private float start = 0;

		private float end = 0;

		private float time = 0;

		/// <summary>
		/// The duration of one way: the full time for Fade, half of it for Flash and Blink.
		/// </summary>
		private float duration = 0;

		private bool reverting = false;

		/// <param name="start">The value the fade starts from.</param>
		/// <param name="end">The value the fade goes to.</param>
		/// <param name="setFloat">Writes a value to the target.</param>
		/// <param name="deltaTime">Gives the time step of each tick (null uses the game's delta time).</param>
		/// <param name="type">Fade, Flash or Blink (any other type fades).</param>
		/// <param name="interpolation">The interpolation of the fade.</param>
		/// <param name="time">The time in seconds of the whole fade (or of one flash).</param>
		public FadeFloat(float start, float end, SetFloat setFloat, GetFloat deltaTime, FadeType type, EaseType interpolation, float time)
		{
			this.start = start;
			this.end = end;
			this.setFloat = setFloat;
			this.deltaTime = deltaTime;
			this.type = type;
			this.ease = Interpolate.Ease(interpolation);
			this.duration = (FadeType.Flash == type || FadeType.Blink == type) ? time / 2.0f : time;
		}

		/// <summary>
		/// Advances the fade by one time step and writes the value; true once the fade has ended
		/// (a blink never ends by itself).
		/// </summary>
		public bool Tick()
		{
			time += deltaTime != null ? deltaTime() : Maki.Game.DeltaTime;

			float value = reverting ?
				Interpolate.Ease(ease, end, start - end, time, duration) :
				Interpolate.Ease(ease, start, end - start, time, duration);

			if(setFloat != null)
			{
				setFloat(value);
			}

			return PhaseEnded(type, ref reverting, ref time, duration);
		}

		/// <summary>
		/// Ends a fade's phase once its time has run: a flash goes back once, a blink goes back and
		/// forth; true once the whole fade has ended (a blink never ends by itself).
		/// </summary>
		public static bool PhaseEnded(FadeType type, ref bool reverting, ref float time, float duration)
		{
			if(time >= duration)
			{
				if(FadeType.Flash == type)
				{
					if(reverting)
					{
						return true;
					}
					reverting = true;
					time = 0;
				}
				else if(FadeType.Blink == type)
				{
					reverting = !reverting;
					time = 0;
				}
				else
				{
					return true;
				}
			}
			return false;
		}
	}
}
