/*
 * Shakes a transform for a time: each unpaused frame the transform's local position gets an
 * offset swinging at the shake speed on the enabled axes, with the intensity per axis (0-1, in
 * world units) fading out to zero over the shake time. Only the change of the offset is applied,
 * so the object can move in the meantime; at the end the last offset is taken back, leaving the
 * object where it would be without the shake. A new shake replaces a running one.
 */
using UnityEngine;

namespace Makinom.Behaviours
{
	[AddComponentMenu("")]
	public class ShakeMoverComponent : MonoBehaviour
	{
		private Transform target;

		private float time = 0;

		private float time2 = 0;

		private Vector3 intensity = Vector3.zero;

		private float speed = 0;

		private Vector3 lastOffset = Vector3.zero;

		private bool shaking = false;

		private GetFloat deltaTime;

		/// <summary>
		/// Starts shaking the transform.
		/// </summary>
		/// <param name="target">The transform that will be shaken.</param>
		/// <param name="time">The time in seconds the shake lasts.</param>
		/// <param name="x">The intensity on the X-axis (0-1).</param>
		/// <param name="y">The intensity on the Y-axis (0-1).</param>
		/// <param name="z">The intensity on the Z-axis (0-1).</param>
		/// <param name="speed">The speed of the shake, i.e. how fast the offset swings.</param>
		/// <param name="deltaTime">A custom delta time, the game's delta time is used if null.</param>
		public void StartShake(Transform target, float time, float x, float y, float z, float speed, GetFloat deltaTime)
		{
			StopShake();
			this.target = target;
			this.time = 0;
			time2 = time;
			intensity = new Vector3(x, y, z);
			this.speed = speed;
			this.deltaTime = deltaTime;
			shaking = time2 > 0;
			enabled = true;
		}

		/// <summary>
		/// Stops a running shake and takes its offset back.
		/// </summary>
		public void StopShake()
		{
			if (shaking && target != null)
			{
				target.localPosition -= lastOffset;
			}
			lastOffset = Vector3.zero;
			shaking = false;
		}

		private void Update()
		{
			if (shaking && !Maki.Game.Paused)
			{
				if (target == null)
				{
					shaking = false;
					return;
				}

				time += deltaTime == null ? Maki.Game.DeltaTime : deltaTime();
				if (time >= time2)
				{
					StopShake();
					enabled = false;
				}
				else
				{
					// the amplitude fades out over the shake time; the axes swing with shifted
					// phases and slightly different rates, so the shake isn't a straight line
					float fade = 1 - time / time2;
					float angle = time * speed;
					Vector3 offset = new Vector3(
						intensity.x * fade * Mathf.Sin(angle),
						intensity.y * fade * Mathf.Sin(angle * 1.13f + 1.7f),
						intensity.z * fade * Mathf.Sin(angle * 0.87f + 3.1f));
					target.localPosition += offset - lastOffset;
					lastOffset = offset;
				}
			}
		}

		private void OnDisable()
		{
			StopShake();
		}
	}
}
