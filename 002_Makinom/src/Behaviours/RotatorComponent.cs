/*
 * Turns a game object over time in one of three modes: an eased turn toward a point or by a set
 * angle, a steady spin at a fixed rate, or per-axis curve offsets. The mode is chosen by whichever
 * flag a start method sets. Each start method saves the previous listeners, clears all state
 * through StopMoving, stores the new settings, time step and listeners, enables the component, and
 * only then calls the old listeners, so a replaced turn still reports. Every unpaused frame,
 * Update advances the elapsed time, computes the target angles and passes only the change since
 * the last frame to the settings' ChangeRotation. When the elapsed time reaches the duration, the
 * mode flag is cleared, the component disables itself and the current listeners are called once.
 */
using UnityEngine;

namespace Makinom.Behaviours
{
	[AddComponentMenu("")]
	public class RotatorComponent : MonoBehaviour
	{

		/// <summary>
		/// This method stop all type of rotation.
		/// </summary>
		public void StopMoving()
		{
			// Clearing the flags is enough to make Update apply nothing. The enabled state is left
			// as it is, and pending listeners are dropped without being called.
			rotateToPosition = false;
			rotateDirection = false;
			interpolate = null;
			rotateCurve = false;
			xCurve = null;
			yCurve = null;
			zCurve = null;

			deltaTime = null;
			notify = null;
		}

		/// <summary>
		/// This method rotate an object to an specific point.
		/// </summary>
		/// <param name="componentSettings">The settings used to apply the rotation.</param>
		/// <param name="position">The world position where the object will be directed to.</param>
		/// <param name="worldUp">The up direction used to look at the position.</param>
		/// <param name="easeType">The way the rotation will increase in time.</param>
		/// <param name="time">How long in seconds the rotation will last.</param>
		/// <param name="deltaTime">A custom deltatime, if not used, the default time will be used.</param>
		/// <param name="notify">A method that will be called when the rotation is finished.</param>
		public void RotateToPosition(RotationComponentSettings componentSettings, Vector3 position, Vector3 worldUp, EaseType easeType, float time, GetFloat deltaTime, params NotifyChanged[] notify)
		{

			// The old listeners are saved before StopMoving clears them, so they can be told at
			// the end that this turn replaced theirs.
			NotifyChanged[] tmpNotify = this.notify;

			StopMoving();

			this.deltaTime = deltaTime;
			this.componentSettings = componentSettings;

			interpolate = Interpolate.Ease(easeType);

			this.time = 0;
			time2 = time;

			rotateToPosition = true;

			this.notify = notify;

			startRotation = transform.eulerAngles;

			lastRotation = transform.eulerAngles;
			rotationDistance = Quaternion.LookRotation(position - transform.position, worldUp).eulerAngles - transform.eulerAngles;

			// The raw difference can be more than half a turn; for example, going from 350 to 10
			// degrees gives -340. SecureVector is given the range -180 to 180 and the step 360.
			VectorHelper.SecureVector(ref rotationDistance, -180, 180, 360);

			enabled = true;
			// The old listeners run after the new turn is fully set up, so a listener that starts
			// another turn here replaces this one.
			Notify(tmpNotify);

		}

		/// <summary>
		/// This method rotate an object on an specific direction.
		/// </summary>
		/// <param name="componentSettings">The settings used to apply the rotation.</param>
		/// <param name="time">How long in seconds the rotation will last.</param>
		/// <param name="direction">The direction the object will be rotated too.</param>
		/// <param name="deltaTime">A custom deltatime, if not used, the default time will be used.</param>
		/// <param name="notify">A method that will be called when the rotation is finished.</param>
		public void Rotation(RotationComponentSettings componentSettings, float time, Vector3 direction, GetFloat deltaTime, params NotifyChanged[] notify)
		{

			NotifyChanged[] tmpNotify = this.notify;

			StopMoving();

			this.deltaTime = deltaTime;
			this.componentSettings = componentSettings;

			this.time = 0;
			time2 = time;
			// Here interpolate stays null after StopMoving, so Update applies direction times each
			// frame's step. For example, (0,90,0) over 2 seconds turns about 180 degrees around y.
			this.direction = direction;

			this.notify = notify;

			rotateDirection = true;

			enabled = true;

			Notify(tmpNotify);

		}

		/// <summary>
		/// This method rotate an object by an specific distance that increase in an specific way.
		/// </summary>
		/// <param name="componentSettings">The settings used to apply the rotation.</param>
		/// <param name="time">How long in seconds the rotation will last.</param>
		/// <param name="distance">The angles the object will be rotated by.</param>
		/// <param name="easeType">The way the rotation will increase in time.</param>
		/// <param name="deltaTime">A custom deltatime, if not used, the default time will be used.</param>
		/// <param name="notify">A method that will be called when the rotation is finished.</param>
		public void Rotation(RotationComponentSettings componentSettings, float time, Vector3 distance, EaseType easeType, GetFloat deltaTime, params NotifyChanged[] notify)
		{

			NotifyChanged[] tmpNotify = this.notify;

			StopMoving();

			this.deltaTime = deltaTime;
			this.componentSettings = componentSettings;

			// A non-null interpolate makes the rotateDirection mode ease through distance instead
			// of spinning at a rate.
			interpolate = Interpolate.Ease(easeType);

			this.time = 0;
			time2 = time;

			rotationDistance = distance;

			startRotation = transform.eulerAngles;
			lastRotation = transform.eulerAngles;

			this.notify = notify;

			rotateDirection = true;

			enabled = true;

			Notify(tmpNotify);

		}

		/// <summary>
		/// Each curve is read at the elapsed seconds and its value is added to the start angles as
		/// an offset. A null curve leaves that axis at its start angle, and the turn ends at time,
		/// not at the curve's length.
		/// </summary>
		public void RotateByCurve(RotationComponentSettings componentSettings, AnimationCurve xCurve, AnimationCurve yCurve, AnimationCurve zCurve, float time, GetFloat deltaTime, params NotifyChanged[] notify)
		{

			NotifyChanged[] tmpNotify = this.notify;

			StopMoving();

			this.deltaTime = deltaTime;
			this.componentSettings = componentSettings;

			startRotation = transform.eulerAngles;
			lastRotation = transform.eulerAngles;

			this.xCurve = xCurve;
			this.yCurve = yCurve;
			this.zCurve = zCurve;

			this.time = 0;
			time2 = time;

			this.notify = notify;

			rotateCurve = true;

			enabled = true;

			Notify(tmpNotify);

		}

		#region Function

		private void Notify()
		{
			// The field is cleared before the listeners are called. A listener that starts a new
			// turn then sees no old listeners, so these are not called a second time.
			if (notify != null)
			{
				NotifyChanged[] tmpNotify = notify;
				notify = null;
				Notify(tmpNotify);
			}
		}

		private void Notify(NotifyChanged[] tmpNotify)
		{
			if (tmpNotify != null)
			{
				for (int c = 0; c < tmpNotify.Length; c++)
				{
					// Null entries in the params array are skipped.
					if (tmpNotify[c] != null)
						tmpNotify[c].Invoke();
				}
			}
		}

		#endregion

		#region Update

		private void Update()
		{

			// While the game is paused no time passes, so the turn resumes where it stopped.
			if (!Maki.Game.Paused)
			{

				if (rotateToPosition)
				{

					time += deltaTime == null ? Maki.Game.DeltaTime : deltaTime();

					Vector3 eulerAngles = Interpolate.Ease(interpolate, startRotation, rotationDistance, time, time2);

					// Only the rotation from the last applied angles to the new ones is passed, so
					// ChangeRotation gets a per-frame step rather than an absolute orientation.
					componentSettings.ChangeRotation(gameObject, (Quaternion.Inverse(Quaternion.Euler(lastRotation)) * Quaternion.Euler(eulerAngles)).eulerAngles);

					lastRotation = eulerAngles;

					// Disabling the component stops Update from running until a start method
					// enables it again.
					if (time >= time2)
					{
						rotateToPosition = false;
						enabled = false;
						Notify();
					}

				}

				else if (rotateDirection)
				{

					float dir = deltaTime == null ? Maki.Game.DeltaTime : deltaTime();

					time += dir;

					if (interpolate == null)
					{
						// In steady mode the step is rate times delta; for example, a y rate of 90
						// with a step of 0.02 turns 1.8 degrees this frame.
						componentSettings.ChangeRotation(gameObject, direction * dir);
					}

					else
					{

						Vector3 eulerAngles = Interpolate.Ease(interpolate, startRotation, rotationDistance, time, time2);

						componentSettings.ChangeRotation(gameObject, (Quaternion.Inverse(Quaternion.Euler(lastRotation)) * Quaternion.Euler(eulerAngles)).eulerAngles);

						lastRotation = eulerAngles;

					}

					if (time >= time2)
					{
						rotateDirection = false;
						enabled = false;
						Notify();
					}

				}

				else if (rotateCurve)
				{

					time += deltaTime == null ? Maki.Game.DeltaTime : deltaTime();
					// Axes without a curve keep a zero offset, so they stay at their start angle.
					Vector3 eulerAngles = Vector3.zero;

					if (xCurve != null)
						eulerAngles.x = xCurve.Evaluate(time);
					if (yCurve != null)
						eulerAngles.y = yCurve.Evaluate(time);
					if (zCurve != null)
						eulerAngles.z = zCurve.Evaluate(time);

					eulerAngles = startRotation + eulerAngles;

					componentSettings.ChangeRotation(gameObject, (Quaternion.Inverse(Quaternion.Euler(lastRotation)) * Quaternion.Euler(eulerAngles)).eulerAngles);

					lastRotation = eulerAngles;
				
					if (time >= time2)
					{
						rotateCurve = false;
						enabled = false;
						Notify();
					}

				}

			}

		}

		#endregion

		#region Variables

		private RotationComponentSettings componentSettings;

		private bool rotateToPosition = false;
		private bool rotateDirection = false;
		private bool rotateCurve = false;

		private GetFloat deltaTime;

		/// <summary>
		/// time counts elapsed seconds from zero and time2 holds the duration; each mode ends on
		/// the first frame where time reaches time2.
		/// </summary>
		private float time;
		private float time2;

		/// <summary>
		/// A null value means steady spinning in the rotateDirection mode.
		/// </summary>
		private Function interpolate;

		private Vector3 startRotation;
		private Vector3 rotationDistance;
		private Vector3 direction = Vector3.zero;
		/// <summary>
		/// These are the angles reached after the last applied step, used as the base for the next
		/// frame's increment.
		/// </summary>
		private Vector3 lastRotation;

		private AnimationCurve xCurve;
		private AnimationCurve yCurve;
		private AnimationCurve zCurve;

		private NotifyChanged[] notify;

		#endregion

	}

}
