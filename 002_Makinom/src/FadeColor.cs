/*
 * A running color fade that FadeHandler ticks once per frame. It writes each new color through a
 * setter, so it works for materials, lights, flying texts and reflected color fields alike. Fade
 * goes from the start to the end color once; Flash goes there in half the time and back in the
 * other half; Blink repeats the flash until the fade is removed. Reset writes back the color the
 * target had when the fade was created.
 */
using UnityEngine;

namespace Makinom
{
	public class FadeColor
	{
		private FadeColorSettings settings;

		private SetColor setColor;

		/// <summary>
		/// Gives the time step of each Tick, e.g. the schematic's delta time; without it the game's
		/// delta time is used.
		/// </summary>
		private GetFloat deltaTime;

		private FadeType type = FadeType.Fade;

		/// <summary>
		/// The target's color when the fade was created, written back by Reset.
		/// </summary>
		private Color original;

		private Color start;

		private Color current;

		private float time = 0;

		/// <summary>
		/// The duration of one way: the full time for Fade, half of it for Flash and Blink.
		/// </summary>
		private float duration = 0;

		private bool reverting = false;

		/// <param name="currentColor">The target's color now.</param>
		/// <param name="setColor">Writes a color to the target.</param>
		/// <param name="deltaTime">Gives the time step of each tick (null uses the game's delta time).</param>
		/// <param name="type">Fade, Flash or Blink (any other type fades).</param>
		/// <param name="settings">The channels, colors, interpolation and time of the fade.</param>
		public FadeColor(Color currentColor, SetColor setColor, GetFloat deltaTime, FadeType type, FadeColorSettings settings)
		{
			this.original = currentColor;
			this.current = currentColor;
			this.setColor = setColor;
			this.deltaTime = deltaTime;
			this.type = type;
			this.settings = settings;

			// Channels the settings don't fade keep the current value in start as well.
			start = currentColor;
			if(!settings.fromCurrent)
			{
				settings.GetStart(ref start);
			}

			duration = (FadeType.Flash == type || FadeType.Blink == type) ? settings.time / 2.0f : settings.time;
		}

		/// <summary>
		/// Advances the fade by one time step and writes the color; true once the fade has ended
		/// (a blink never ends by itself).
		/// </summary>
		public bool Tick()
		{
			time += deltaTime != null ? deltaTime() : Maki.Game.DeltaTime;

			if(reverting)
			{
				settings.RevertFade(ref current, start, time, duration);
			}
			else
			{
				settings.Fade(ref current, start, time, duration);
			}

			if(setColor != null)
			{
				setColor(current);
			}

			return FadeFloat.PhaseEnded(type, ref reverting, ref time, duration);
		}

		/// <summary>
		/// Writes back the color the target had before the fade.
		/// </summary>
		public void Reset()
		{
			current = original;
			if(setColor != null)
			{
				setColor(original);
			}
		}
	}
}
