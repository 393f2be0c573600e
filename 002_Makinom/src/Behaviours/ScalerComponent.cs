/*
 * Fades the local scale of a transform to a new scale over a time, using an interpolation. Each
 * unpaused frame advances the elapsed time; when it reaches the time, the scale is set to the
 * target and the component disables itself. A new scale replaces a running one, starting from
 * the current scale.
 */
using UnityEngine;

namespace Makinom.Behaviours
{
	[AddComponentMenu("")]
	public class ScalerComponent : MonoBehaviour
	{
		private Transform target;

		private Vector3 startScale = Vector3.one;

		private Vector3 distance = Vector3.zero;

		private float time = 0;

		private float time2 = 0;

		private Function interpolate;

		private bool scaling = false;

		private GetFloat deltaTime;

		/// <summary>
		/// Starts fading the transform's local scale.
		/// </summary>
		/// <param name="target">The transform that will be scaled.</param>
		/// <param name="time">The time in seconds used to scale.</param>
		/// <param name="scale">The target local scale.</param>
		/// <param name="easeType">The interpolation used for the fade.</param>
		/// <param name="deltaTime">A custom delta time, the game's delta time is used if null.</param>
		public void Scale(Transform target, float time, Vector3 scale, EaseType easeType, GetFloat deltaTime)
		{
			this.target = target;
			this.deltaTime = deltaTime;
			if (target != null)
			{
				if (time <= 0)
				{
					target.localScale = scale;
					scaling = false;
				}
				else
				{
					startScale = target.localScale;
					distance = scale - startScale;
					this.time = 0;
					time2 = time;
					interpolate = Interpolate.Ease(easeType);
					scaling = true;
					enabled = true;
				}
			}
		}

		private void Update()
		{
			if (scaling && !Maki.Game.Paused)
			{
				if (target == null)
				{
					scaling = false;
					return;
				}
				time += deltaTime == null ? Maki.Game.DeltaTime : deltaTime();
				target.localScale = Interpolate.Ease(interpolate, startScale, distance, Mathf.Min(time, time2), time2);
				if (time >= time2)
				{
					scaling = false;
					enabled = false;
				}
			}
		}
	}
}
