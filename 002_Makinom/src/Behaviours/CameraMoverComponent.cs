/*
 * Moves a camera back to a stored position, rotation and field of view over a time, using an
 * interpolation (e.g. when a schematic resets the camera with a fade). Each unpaused frame
 * advances the elapsed time; at the end the camera is set exactly to the target and the component
 * disables itself. New target data replaces a running move, starting from the current values.
 */
using UnityEngine;

namespace Makinom.Behaviours
{
	[AddComponentMenu("")]
	public class CameraMoverComponent : MonoBehaviour
	{
		private Camera cam;

		private Vector3 startPosition;

		private Vector3 targetPosition;

		private Quaternion startRotation;

		private Quaternion targetRotation;

		private float startFieldOfView;

		private float targetFieldOfView;

		private float time = 0;

		private float time2 = 0;

		private Function interpolate;

		private bool moving = false;

		private GetFloat deltaTime;

		/// <summary>
		/// Starts moving the camera to the target data.
		/// </summary>
		/// <param name="position">The target world position.</param>
		/// <param name="rotation">The target world rotation.</param>
		/// <param name="fieldOfView">The target field of view.</param>
		/// <param name="camera">The camera that will be moved (its transform is used).</param>
		/// <param name="easeType">The interpolation used for the move.</param>
		/// <param name="time">The time in seconds used for the move.</param>
		/// <param name="deltaTime">A custom delta time, the game's delta time is used if null.</param>
		public void SetTargetData(Vector3 position, Quaternion rotation, float fieldOfView, Camera camera, EaseType easeType, float time, GetFloat deltaTime)
		{
			cam = camera;
			targetPosition = position;
			targetRotation = rotation;
			targetFieldOfView = fieldOfView;
			this.deltaTime = deltaTime;

			if (cam != null)
			{
				if (time <= 0)
				{
					SetValues(1);
					moving = false;
				}
				else
				{
					startPosition = cam.transform.position;
					startRotation = cam.transform.rotation;
					startFieldOfView = cam.fieldOfView;
					interpolate = Interpolate.Ease(easeType);
					this.time = 0;
					time2 = time;
					moving = true;
					enabled = true;
				}
			}
		}

		private void SetValues(float t)
		{
			if (t >= 1)
			{
				cam.transform.SetPositionAndRotation(targetPosition, targetRotation);
				cam.fieldOfView = targetFieldOfView;
			}
			else
			{
				cam.transform.SetPositionAndRotation(
					Vector3.LerpUnclamped(startPosition, targetPosition, t),
					Quaternion.SlerpUnclamped(startRotation, targetRotation, t));
				cam.fieldOfView = Mathf.LerpUnclamped(startFieldOfView, targetFieldOfView, t);
			}
		}

		private void Update()
		{
			if (moving && !Maki.Game.Paused)
			{
				if (cam == null)
				{
					moving = false;
					return;
				}
				time += deltaTime == null ? Maki.Game.DeltaTime : deltaTime();
				if (time >= time2)
				{
					SetValues(1);
					moving = false;
					enabled = false;
				}
				else
				{
					// the interpolation gives the progress from 0 to 1
					SetValues(Interpolate.Ease(interpolate, 0, 1, time, time2));
				}
			}
		}
	}
}
