/*
 * Easing curves for interpolations over time. Ease(EaseType) gives the curve as a Function of
 * (start, distance, elapsed time, duration); Ease(function, ...) evaluates it for a float or for
 * each axis of a Vector3, holding the elapsed time within the duration so that the end of the time
 * gives exactly start + distance (a duration of 0 or less ends at once).
 */
using UnityEngine;

namespace Makinom
{
	public static class Interpolate
	{
		/// <summary>
		/// Gets the easing function of an ease type.
		/// </summary>
		public static Function Ease(EaseType type)
		{
			switch (type)
			{
				case EaseType.EaseInQuad: return EaseInQuad;
				case EaseType.EaseOutQuad: return EaseOutQuad;
				case EaseType.EaseInOutQuad: return EaseInOutQuad;
				case EaseType.EaseInCubic: return EaseInCubic;
				case EaseType.EaseOutCubic: return EaseOutCubic;
				case EaseType.EaseInOutCubic: return EaseInOutCubic;
				case EaseType.EaseInQuart: return EaseInQuart;
				case EaseType.EaseOutQuart: return EaseOutQuart;
				case EaseType.EaseInOutQuart: return EaseInOutQuart;
				case EaseType.EaseInQuint: return EaseInQuint;
				case EaseType.EaseOutQuint: return EaseOutQuint;
				case EaseType.EaseInOutQuint: return EaseInOutQuint;
				case EaseType.EaseInSine: return EaseInSine;
				case EaseType.EaseOutSine: return EaseOutSine;
				case EaseType.EaseInOutSine: return EaseInOutSine;
				case EaseType.EaseInExpo: return EaseInExpo;
				case EaseType.EaseOutExpo: return EaseOutExpo;
				case EaseType.EaseInOutExpo: return EaseInOutExpo;
				case EaseType.EaseInCirc: return EaseInCirc;
				case EaseType.EaseOutCirc: return EaseOutCirc;
				case EaseType.EaseInOutCirc: return EaseInOutCirc;
				default: return Linear;
			}
		}

		/// <summary>
		/// The value of an easing function after an elapsed time.
		/// </summary>
		/// <param name="ease">The easing function (linear if null).</param>
		/// <param name="start">The start value.</param>
		/// <param name="distance">The change from the start to the end value.</param>
		/// <param name="elapsedTime">The time since the start.</param>
		/// <param name="duration">The time the change takes.</param>
		public static float Ease(Function ease, float start, float distance, float elapsedTime, float duration)
		{
			if (duration <= 0 || elapsedTime >= duration)
			{
				return start + distance;
			}
			else if (elapsedTime <= 0)
			{
				return start;
			}
			if (ease == null)
			{
				ease = Linear;
			}
			return ease(start, distance, elapsedTime, duration);
		}

		/// <summary>
		/// The value of an easing function after an elapsed time, for each axis.
		/// </summary>
		public static Vector3 Ease(Function ease, Vector3 start, Vector3 distance, float elapsedTime, float duration)
		{
			return new Vector3(
				Ease(ease, start.x, distance.x, elapsedTime, duration),
				Ease(ease, start.y, distance.y, elapsedTime, duration),
				Ease(ease, start.z, distance.z, elapsedTime, duration));
		}


		/*
		============================================================================
		Easing functions: s = start, c = distance, t = elapsed time, d = duration
		============================================================================
		*/
		private static float Linear(float s, float c, float t, float d)
		{
			return c * t / d + s;
		}

		private static float EaseInQuad(float s, float c, float t, float d)
		{
			t /= d;
			return c * t * t + s;
		}

		private static float EaseOutQuad(float s, float c, float t, float d)
		{
			t /= d;
			return -c * t * (t - 2) + s;
		}

		private static float EaseInOutQuad(float s, float c, float t, float d)
		{
			t /= d / 2;
			if (t < 1)
			{
				return c / 2 * t * t + s;
			}
			t--;
			return -c / 2 * (t * (t - 2) - 1) + s;
		}

		private static float EaseInCubic(float s, float c, float t, float d)
		{
			t /= d;
			return c * t * t * t + s;
		}

		private static float EaseOutCubic(float s, float c, float t, float d)
		{
			t = t / d - 1;
			return c * (t * t * t + 1) + s;
		}

		private static float EaseInOutCubic(float s, float c, float t, float d)
		{
			t /= d / 2;
			if (t < 1)
			{
				return c / 2 * t * t * t + s;
			}
			t -= 2;
			return c / 2 * (t * t * t + 2) + s;
		}

		private static float EaseInQuart(float s, float c, float t, float d)
		{
			t /= d;
			return c * t * t * t * t + s;
		}

		private static float EaseOutQuart(float s, float c, float t, float d)
		{
			t = t / d - 1;
			return -c * (t * t * t * t - 1) + s;
		}

		private static float EaseInOutQuart(float s, float c, float t, float d)
		{
			t /= d / 2;
			if (t < 1)
			{
				return c / 2 * t * t * t * t + s;
			}
			t -= 2;
			return -c / 2 * (t * t * t * t - 2) + s;
		}

		private static float EaseInQuint(float s, float c, float t, float d)
		{
			t /= d;
			return c * t * t * t * t * t + s;
		}

		private static float EaseOutQuint(float s, float c, float t, float d)
		{
			t = t / d - 1;
			return c * (t * t * t * t * t + 1) + s;
		}

		private static float EaseInOutQuint(float s, float c, float t, float d)
		{
			t /= d / 2;
			if (t < 1)
			{
				return c / 2 * t * t * t * t * t + s;
			}
			t -= 2;
			return c / 2 * (t * t * t * t * t + 2) + s;
		}

		private static float EaseInSine(float s, float c, float t, float d)
		{
			return -c * Mathf.Cos(t / d * (Mathf.PI / 2)) + c + s;
		}

		private static float EaseOutSine(float s, float c, float t, float d)
		{
			return c * Mathf.Sin(t / d * (Mathf.PI / 2)) + s;
		}

		private static float EaseInOutSine(float s, float c, float t, float d)
		{
			return -c / 2 * (Mathf.Cos(Mathf.PI * t / d) - 1) + s;
		}

		private static float EaseInExpo(float s, float c, float t, float d)
		{
			return t <= 0 ? s : c * Mathf.Pow(2, 10 * (t / d - 1)) + s;
		}

		private static float EaseOutExpo(float s, float c, float t, float d)
		{
			return t >= d ? s + c : c * (-Mathf.Pow(2, -10 * t / d) + 1) + s;
		}

		private static float EaseInOutExpo(float s, float c, float t, float d)
		{
			if (t <= 0)
			{
				return s;
			}
			else if (t >= d)
			{
				return s + c;
			}
			t /= d / 2;
			if (t < 1)
			{
				return c / 2 * Mathf.Pow(2, 10 * (t - 1)) + s;
			}
			t--;
			return c / 2 * (-Mathf.Pow(2, -10 * t) + 2) + s;
		}

		private static float EaseInCirc(float s, float c, float t, float d)
		{
			t /= d;
			return -c * (Mathf.Sqrt(1 - t * t) - 1) + s;
		}

		private static float EaseOutCirc(float s, float c, float t, float d)
		{
			t = t / d - 1;
			return c * Mathf.Sqrt(1 - t * t) + s;
		}

		private static float EaseInOutCirc(float s, float c, float t, float d)
		{
			t /= d / 2;
			if (t < 1)
			{
				return -c / 2 * (Mathf.Sqrt(1 - t * t) - 1) + s;
			}
			t -= 2;
			return c / 2 * (Mathf.Sqrt(1 - t * t) + 1) + s;
		}
	}
}
