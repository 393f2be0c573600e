/*
 * Settings for fading a color over time: the time, the interpolation, which channels (alpha, red,
 * green, blue) are faded, and the start and end colors. The start is either the current color or
 * the defined start color. Only the selected channels change; the others keep their value. Used by
 * the screen fader (fade and flash), scene changes, flying texts and the color faders.
 */
using UnityEngine;

namespace Makinom
{
	public class FadeColorSettings : BaseData
	{
		[EditorHelp("Time (s)", "The time in seconds used to fade.", "")]
		[EditorLimit(0.0f)]
		public float time = 0.5f;

		[EditorHelp("Interpolation", "The interpolation used for fading.", "")]
		public EaseType interpolation = EaseType.Linear;

		[EditorHelp("Fade Alpha", "The alpha value of the color will be faded.", "")]
		[EditorInfo(separator = true)]
		public bool alpha = true;

		[EditorHelp("Fade Red", "The red value of the color will be faded.", "")]
		public bool red = false;

		[EditorHelp("Fade Green", "The green value of the color will be faded.", "")]
		public bool green = false;

		[EditorHelp("Fade Blue", "The blue value of the color will be faded.", "")]
		public bool blue = false;

		[EditorHelp("Fade From Current", "The fade starts from the current color.\nIf disabled, the fade starts from the defined start color.", "")]
		[EditorInfo(separator = true)]
		public bool fromCurrent = false;

		[EditorHelp("Start Color", "The color the fade starts from.", "")]
		[EditorLayout("fromCurrent", false, endCheckGroup = true)]
		public Color startColor = new Color(0, 0, 0, 0);

		[EditorHelp("End Color", "The color the fade ends with.", "")]
		public Color endColor = new Color(0, 0, 0, 1);

		public FadeColorSettings()
		{
		}

		/// <summary>
		/// An alpha fade of black, e.g. (0.5f, 0, 1) fades the screen out to black in half a second.
		/// </summary>
		public FadeColorSettings(float time, float startAlpha, float endAlpha)
		{
			this.time = time;
			this.startColor = new Color(0, 0, 0, startAlpha);
			this.endColor = new Color(0, 0, 0, endAlpha);
		}

		/// <summary>
		/// Copies the selected channels of the start color into start; the other channels keep the
		/// value start already holds.
		/// </summary>
		public void GetStart(ref Color start)
		{
			if(alpha)
			{
				start.a = startColor.a;
			}
			if(red)
			{
				start.r = startColor.r;
			}
			if(green)
			{
				start.g = startColor.g;
			}
			if(blue)
			{
				start.b = startColor.b;
			}
		}

		/// <summary>
		/// Sets the selected channels of color to their value between start and the end color after
		/// elapsedTime of the duration.
		/// </summary>
		public void Fade(ref Color color, Color start, float elapsedTime, float duration)
		{
			Function ease = Interpolate.Ease(interpolation);
			if(alpha)
			{
				color.a = Interpolate.Ease(ease, start.a, endColor.a - start.a, elapsedTime, duration);
			}
			if(red)
			{
				color.r = Interpolate.Ease(ease, start.r, endColor.r - start.r, elapsedTime, duration);
			}
			if(green)
			{
				color.g = Interpolate.Ease(ease, start.g, endColor.g - start.g, elapsedTime, duration);
			}
			if(blue)
			{
				color.b = Interpolate.Ease(ease, start.b, endColor.b - start.b, elapsedTime, duration);
			}
		}

		/// <summary>
		/// The way back of a flash: the selected channels go from the end color back to start.
		/// </summary>
		public void RevertFade(ref Color color, Color start, float elapsedTime, float duration)
		{
			Function ease = Interpolate.Ease(interpolation);
			if(alpha)
			{
				color.a = Interpolate.Ease(ease, endColor.a, start.a - endColor.a, elapsedTime, duration);
			}
			if(red)
			{
				color.r = Interpolate.Ease(ease, endColor.r, start.r - endColor.r, elapsedTime, duration);
			}
			if(green)
			{
				color.g = Interpolate.Ease(ease, endColor.g, start.g - endColor.g, elapsedTime, duration);
			}
			if(blue)
			{
				color.b = Interpolate.Ease(ease, endColor.b, start.b - endColor.b, elapsedTime, duration);
			}
		}
	}
}
