/*
 * Moves a game object over time in one of four modes: an eased move to a position in a set time,
 * a move at a set speed to a position or a (moving) object, a move into a direction for a set time
 * and a move along per-axis curves. The mode is chosen by whichever start method was called last.
 * Like the rotator component, each start method saves the previous listeners, clears all state
 * through StopMoving, stores the new settings, time step and listeners, enables the component and
 * only then calls the old listeners, so a replaced move still reports. Every unpaused frame,
 * Update computes the position change and passes it to the move settings' ChangePosition (which
 * picks the transform, character controller, rigidbody or nav mesh agent). When a move ends, the
 * component disables itself and calls the current listeners once.
 */
using UnityEngine;

namespace Makinom.Behaviours
{
	[AddComponentMenu("")]
	public class MoverComponent : MonoBehaviour
	{
		/// <summary>
		/// Stops all kinds of movement; pending listeners are dropped without being called.
		/// </summary>
		public void StopMoving()
		{
			moveToPosition = false;
			moveBySpeed = false;
			moveToDirection = false;
			moveByCurve = false;

			interpolate = null;
			targetObject = null;
			xCurve = null;
			yCurve = null;
			zCurve = null;

			deltaTime = null;
			notify = null;
		}

		/// <summary>
		/// Moves the object to a position in a defined time, using an interpolation.
		/// </summary>
		/// <param name="componentSettings">The settings used to move the object.</param>
		/// <param name="applyGravity">Adds the physics gravity (Physics.gravity.y) to the move.</param>
		/// <param name="faceDirection">The object looks at the target position before moving.</param>
		/// <param name="rotationSettings">The settings used to face the direction.</param>
		/// <param name="position">The target position in world space.</param>
		/// <param name="easeType">The interpolation used for the move.</param>
		/// <param name="time">The time in seconds the move takes.</param>
		/// <param name="deltaTime">A custom delta time, the game's delta time is used if null.</param>
		/// <param name="notify">Called when the move has finished.</param>
		public void MoveToPosition(MoveComponentSettings componentSettings, bool applyGravity, bool faceDirection, RotationComponentSettings rotationSettings, Vector3 position, EaseType easeType, float time, GetFloat deltaTime, params NotifyChanged[] notify)
		{
			NotifyChanged[] tmpNotify = this.notify;

			StopMoving();

			this.componentSettings = componentSettings;
			this.rotationSettings = rotationSettings;
			this.applyGravity = applyGravity;
			this.deltaTime = deltaTime;
			this.notify = notify;

			targetPosition = this.componentSettings.GetLocked(position, transform);
			if (faceDirection)
			{
				this.rotationSettings.LookAt(gameObject, targetPosition, Vector3.up);
			}

			interpolate = Interpolate.Ease(easeType);
			startPosition = transform.position;
			lastPosition = startPosition;
			distance = targetPosition - startPosition;
			this.time = 0;
			time2 = time;

			moveToPosition = true;
			enabled = true;

			Notify(tmpNotify);

			// no time: arrive at once
			if (time2 <= 0)
			{
				UpdateMoveToPosition(0);
			}
		}

		/// <summary>
		/// Moves the object at a defined speed to a position.
		/// </summary>
		/// <param name="speed">The speed in world units per second.</param>
		/// <param name="distance">The move stops at this distance to the target.</param>
		/// <param name="position">The target position in world space.</param>
		/// <param name="secureTime">The move ends when the object couldn't move for this time in seconds; not used if 0 or less.</param>
		/// <param name="stopAtTarget">The move can't overshoot the target.</param>
		public void SpeedToPosition(MoveComponentSettings componentSettings, bool applyGravity, bool faceDirection, RotationComponentSettings rotationSettings, float speed, float distance, Vector3 position, float secureTime, bool stopAtTarget, GetFloat deltaTime, params NotifyChanged[] notify)
		{
			NotifyChanged[] tmpNotify = this.notify;

			StopMoving();
			SetupSpeed(componentSettings, applyGravity, faceDirection, rotationSettings, speed, distance, secureTime, stopAtTarget, deltaTime, notify);
			targetPosition = this.componentSettings.GetLocked(position, transform);
			if (faceDirection)
			{
				this.rotationSettings.LookAt(gameObject, targetPosition, Vector3.up);
			}

			moveBySpeed = true;
			enabled = true;

			Notify(tmpNotify);
		}

		/// <summary>
		/// Moves the object at a defined speed to another object, following the object's changing
		/// position while moving.
		/// </summary>
		public void SpeedToObject(MoveComponentSettings componentSettings, bool applyGravity, bool faceDirection, RotationComponentSettings rotationSettings, float speed, float distance, Transform target, float secureTime, bool stopAtTarget, GetFloat deltaTime, params NotifyChanged[] notify)
		{
			NotifyChanged[] tmpNotify = this.notify;

			StopMoving();
			SetupSpeed(componentSettings, applyGravity, faceDirection, rotationSettings, speed, distance, secureTime, stopAtTarget, deltaTime, notify);
			targetObject = target;
			if (targetObject != null)
			{
				targetPosition = this.componentSettings.GetLocked(targetObject.position, transform);
			}
			else
			{
				targetPosition = transform.position;
			}
			if (faceDirection)
			{
				this.rotationSettings.LookAt(gameObject, targetPosition, Vector3.up);
			}

			moveBySpeed = true;
			enabled = true;

			Notify(tmpNotify);
		}

		private void SetupSpeed(MoveComponentSettings componentSettings, bool applyGravity, bool faceDirection, RotationComponentSettings rotationSettings, float speed, float distance, float secureTime, bool stopAtTarget, GetFloat deltaTime, NotifyChanged[] notify)
		{
			this.componentSettings = componentSettings;
			this.rotationSettings = rotationSettings;
			this.applyGravity = applyGravity;
			this.faceDirection = faceDirection;
			this.speed = speed;
			stopDistance = distance;
			this.secureTime = secureTime;
			secureCounter = 0;
			this.stopAtTarget = stopAtTarget;
			this.deltaTime = deltaTime;
			this.notify = notify;
			lastPosition = transform.position;
		}

		/// <summary>
		/// Moves the object into a direction at a defined speed for a defined time.
		/// </summary>
		/// <param name="direction">The move direction in world space (normalized for the move).</param>
		/// <param name="speed">The speed in world units per second.</param>
		/// <param name="time">The time in seconds the move lasts.</param>
		public void MoveToDirection(MoveComponentSettings componentSettings, Vector3 direction, bool faceDirection, RotationComponentSettings rotationSettings, float speed, float time, GetFloat deltaTime, params NotifyChanged[] notify)
		{
			NotifyChanged[] tmpNotify = this.notify;

			StopMoving();

			this.componentSettings = componentSettings;
			this.rotationSettings = rotationSettings;
			this.applyGravity = false;
			this.direction = direction.normalized;
			this.componentSettings.DoLock(ref this.direction, transform);
			this.speed = speed;
			this.deltaTime = deltaTime;
			this.notify = notify;
			this.time = 0;
			time2 = time;

			if (faceDirection && this.direction != Vector3.zero)
			{
				this.rotationSettings.LookAt(gameObject, transform.position + this.direction, Vector3.up);
			}

			moveToDirection = true;
			enabled = true;

			Notify(tmpNotify);
		}

		/// <summary>
		/// Moves the object along curves: each axis' curve value (multiplied) is added to the start
		/// position. The curves' time is scaled so that curveTime (the highest curve time) passes
		/// in moveTime. A null curve leaves that axis at its start position.
		/// </summary>
		/// <param name="localSpace">The curve offset is in the object's local space (its rotation at the start).</param>
		public void MoveByCurve(MoveComponentSettings componentSettings, bool faceDirection, RotationComponentSettings rotationSettings, AnimationCurve xCurve, float xMultiply, AnimationCurve yCurve, float yMultiply, AnimationCurve zCurve, float zMultiply, bool localSpace, float moveTime, float curveTime, GetFloat deltaTime, params NotifyChanged[] notify)
		{
			NotifyChanged[] tmpNotify = this.notify;

			StopMoving();

			this.componentSettings = componentSettings;
			this.rotationSettings = rotationSettings;
			this.faceDirection = faceDirection;
			this.xCurve = xCurve;
			this.yCurve = yCurve;
			this.zCurve = zCurve;
			this.xMultiply = xMultiply;
			this.yMultiply = yMultiply;
			this.zMultiply = zMultiply;
			startRotation = localSpace ? transform.rotation : Quaternion.identity;
			startPosition = transform.position;
			lastPosition = startPosition;
			this.curveTime = curveTime;
			this.deltaTime = deltaTime;
			this.notify = notify;
			this.time = 0;
			time2 = moveTime;

			moveByCurve = true;
			enabled = true;

			Notify(tmpNotify);
		}

		#region Function

		private float GetDeltaTime()
		{
			return deltaTime == null ? Maki.Game.DeltaTime : deltaTime();
		}

		/// <summary>
		/// Passes a position change to the move settings, with the gravity added if used.
		/// </summary>
		private void Change(Vector3 change, float dt)
		{
			if (applyGravity)
			{
				change.y += Physics.gravity.y * dt;
			}
			componentSettings.DoLock(ref change, transform);
			componentSettings.ChangePosition(gameObject, change);
		}

		/// <summary>
		/// Ends the current mode: disables the component and calls the listeners once.
		/// </summary>
		private void Finish()
		{
			moveToPosition = false;
			moveBySpeed = false;
			moveToDirection = false;
			moveByCurve = false;
			targetObject = null;
			componentSettings.ZeroMove(gameObject);
			enabled = false;
			Notify();
		}

		private void Notify()
		{
			// cleared before calling, so a listener starting a new move doesn't get called twice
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
					if (tmpNotify[c] != null)
					{
						tmpNotify[c].Invoke();
					}
				}
			}
		}

		#endregion

		#region Update

		private void Update()
		{
			if (!Maki.Game.Paused)
			{
				if (moveToPosition)
				{
					UpdateMoveToPosition(GetDeltaTime());
				}
				else if (moveBySpeed)
				{
					UpdateMoveBySpeed(GetDeltaTime());
				}
				else if (moveToDirection)
				{
					float dt = GetDeltaTime();
					time += dt;
					Change(direction * speed * dt, dt);
					if (time >= time2)
					{
						Finish();
					}
				}
				else if (moveByCurve)
				{
					UpdateMoveByCurve(GetDeltaTime());
				}
			}
		}

		private void UpdateMoveToPosition(float dt)
		{
			time += dt;
			Vector3 position = time2 > 0 ?
				Interpolate.Ease(interpolate, startPosition, distance, Mathf.Min(time, time2), time2) :
				targetPosition;
			// only the change since the last frame is passed, so other changes (e.g. gravity,
			// collisions) aren't undone
			Change(position - lastPosition, dt);
			lastPosition = position;

			if (time >= time2)
			{
				Finish();
			}
		}

		private void UpdateMoveBySpeed(float dt)
		{
			if (targetObject != null)
			{
				targetPosition = componentSettings.GetLocked(targetObject.position, transform);
				if (faceDirection)
				{
					rotationSettings.LookAt(gameObject, targetPosition, Vector3.up);
				}
			}

			Vector3 toTarget = targetPosition - transform.position;
			componentSettings.DoLock(ref toTarget, transform);
			float remaining = toTarget.magnitude - stopDistance;

			if (remaining <= 0.001f)
			{
				Finish();
				return;
			}

			float step = speed * dt;
			bool arrives = false;
			if (stopAtTarget && step >= remaining)
			{
				step = remaining;
				arrives = true;
			}
			Change(toTarget.normalized * step, dt);

			if (arrives)
			{
				Finish();
				return;
			}

			// secure move: end when the object doesn't move for the secure time
			if (secureTime > 0)
			{
				if (Vector3.Distance(lastPosition, transform.position) < 0.0001f)
				{
					secureCounter += dt;
					if (secureCounter >= secureTime)
					{
						Finish();
						return;
					}
				}
				else
				{
					secureCounter = 0;
				}
			}
			lastPosition = transform.position;
		}

		private void UpdateMoveByCurve(float dt)
		{
			time += dt;
			float t = Mathf.Min(time, time2);
			// the curve time is scaled by the move time, e.g. a 2 second curve in 4 seconds is
			// read at half the elapsed time
			float ct = time2 > 0 ? t * curveTime / time2 : curveTime;

			Vector3 offset = Vector3.zero;
			if (xCurve != null)
			{
				offset.x = xCurve.Evaluate(ct) * xMultiply;
			}
			if (yCurve != null)
			{
				offset.y = yCurve.Evaluate(ct) * yMultiply;
			}
			if (zCurve != null)
			{
				offset.z = zCurve.Evaluate(ct) * zMultiply;
			}

			Vector3 position = startPosition + startRotation * offset;
			Vector3 change = position - lastPosition;
			if (faceDirection && change != Vector3.zero)
			{
				rotationSettings.LookAt(gameObject, transform.position + change, Vector3.up);
			}
			Change(change, dt);
			lastPosition = position;

			if (time >= time2)
			{
				Finish();
			}
		}

		#endregion

		#region Variables

		private MoveComponentSettings componentSettings;

		private RotationComponentSettings rotationSettings;

		private bool moveToPosition = false;
		private bool moveBySpeed = false;
		private bool moveToDirection = false;
		private bool moveByCurve = false;

		private bool applyGravity = false;
		private bool faceDirection = false;

		private GetFloat deltaTime;

		/// <summary>
		/// time counts elapsed seconds from zero, time2 holds the duration.
		/// </summary>
		private float time;
		private float time2;

		private Function interpolate;

		private Vector3 startPosition;
		private Vector3 targetPosition;
		private Vector3 distance;
		private Vector3 direction;
		/// <summary>
		/// The position reached after the last applied step, the base for the next change.
		/// </summary>
		private Vector3 lastPosition;
		private Quaternion startRotation = Quaternion.identity;

		// speed
		private Transform targetObject;
		private float speed;
		private float stopDistance;
		private float secureTime;
		private float secureCounter;
		private bool stopAtTarget;

		// curves
		private AnimationCurve xCurve;
		private AnimationCurve yCurve;
		private AnimationCurve zCurve;
		private float xMultiply = 1;
		private float yMultiply = 1;
		private float zMultiply = 1;
		private float curveTime;

		private NotifyChanged[] notify;

		#endregion
	}
}
