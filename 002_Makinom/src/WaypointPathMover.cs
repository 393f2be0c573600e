/*
 * Makes a game object follow the path of a waypoint path component, in a defined time (for the
 * whole path) or at a defined speed. The start position, direction and what happens at the path's
 * end (stop, loop, reverse) come from the path start settings. At each path point the object can
 * wait for a timeout. The object is moved by the change of its place on the path each frame
 * through the move settings, optionally with gravity added, and rotated by the follower's own
 * rotation settings, the current path point's or the path's. The finished call is made once, the
 * first time the object reaches the end of the path. Pause halts the movement, Reverse turns its
 * direction.
 */
using UnityEngine;
using Makinom.Behaviours;

namespace Makinom
{
	[AddComponentMenu("")]
	public class WaypointPathMover : MonoBehaviour
	{
		private WaypointPathComponent path;

		private MoveComponentSettings componentSettings;

		private PathEndType endType = PathEndType.Stop;

		private bool reverse = false;

		private bool pause = false;

		private bool following = false;

		/// <summary>
		/// Set when the direction was reversed at the path's end, so crossing the same point in
		/// the new direction isn't taken as reaching the end again.
		/// </summary>
		private bool turned = false;

		/// <summary>
		/// The current place on the path: the point index and the value towards the next point.
		/// </summary>
		private int index = 0;

		private float value = 0;

		private float speed = 0;

		private float pointTimeout = 0;

		private float timeout = 0;

		private GravityType gravityType = GravityType.None;

		// own rotation (null = use the path's or path point's settings)
		private PathRotationSettings rotationSettings;

		private Transform lookAt;

		private Vector3 rotation = Vector3.zero;

		private float smooth = 0;

		private Vector3 lastPathPosition = Vector3.zero;

		private GetFloat deltaTime;

		private NotifyChanged finished;

		/// <summary>
		/// Halts (true) or continues (false) following the path.
		/// </summary>
		public bool Pause
		{
			get { return pause; }
			set { pause = value; }
		}

		/// <summary>
		/// The path is followed from the highest to the lowest path point index.
		/// </summary>
		public bool Reverse
		{
			get { return reverse; }
			set { reverse = value; }
		}

		/// <summary>
		/// Follows the whole path in a defined time (the speed is the path's length divided by the
		/// time).
		/// </summary>
		public void FollowTime(WaypointPathComponent path, MoveComponentSettings componentSettings, PathStartSettings startSettings, float time, float pointTimeout, GravityType gravityType, PathRotationSettings rotationSettings, Transform lookAt, Vector3 rotation, float smooth, GetFloat deltaTime, NotifyChanged finished)
		{
			float length = path != null ? path.GetLength() : 0;
			Follow(path, componentSettings, startSettings, time > 0 ? length / time : length, pointTimeout, gravityType, rotationSettings, lookAt, rotation, smooth, deltaTime, finished);
		}

		/// <summary>
		/// Follows the path at a defined speed in world units per second.
		/// </summary>
		public void FollowSpeed(WaypointPathComponent path, MoveComponentSettings componentSettings, PathStartSettings startSettings, float speed, float pointTimeout, GravityType gravityType, PathRotationSettings rotationSettings, Transform lookAt, Vector3 rotation, float smooth, GetFloat deltaTime, NotifyChanged finished)
		{
			Follow(path, componentSettings, startSettings, speed, pointTimeout, gravityType, rotationSettings, lookAt, rotation, smooth, deltaTime, finished);
		}

		private void Follow(WaypointPathComponent path, MoveComponentSettings componentSettings, PathStartSettings startSettings, float speed, float pointTimeout, GravityType gravityType, PathRotationSettings rotationSettings, Transform lookAt, Vector3 rotation, float smooth, GetFloat deltaTime, NotifyChanged finished)
		{
			this.path = path;
			this.componentSettings = componentSettings;
			this.speed = Mathf.Max(0, speed);
			this.pointTimeout = Mathf.Max(0, pointTimeout);
			this.gravityType = gravityType;
			this.rotationSettings = rotationSettings;
			this.lookAt = lookAt;
			this.rotation = rotation;
			this.smooth = smooth;
			this.deltaTime = deltaTime;
			this.finished = finished;
			timeout = 0;
			pause = false;
			turned = false;

			if (path == null || path.pathPoint.Length == 0)
			{
				following = false;
				Finish();
				return;
			}

			index = 0;
			value = 0;
			if (startSettings != null)
			{
				startSettings.GetStartPoint(path, transform.position, ref index, ref value);
				reverse = startSettings.reverseDirection;
				endType = startSettings.endType;
			}
			else
			{
				reverse = false;
				endType = PathEndType.Stop;
			}
			index = Mathf.Clamp(index, 0, path.pathPoint.Length - 1);

			// the first change brings the object from where it is onto the path
			lastPathPosition = transform.position;
			following = true;
			enabled = true;
		}

		/// <summary>
		/// Calls the finished call once.
		/// </summary>
		private void Finish()
		{
			if (finished != null)
			{
				NotifyChanged tmp = finished;
				finished = null;
				tmp();
			}
		}

		/// <summary>
		/// Stops following the path and reports the end.
		/// </summary>
		private void Stop()
		{
			following = false;
			enabled = false;
			Finish();
		}

		private void Update()
		{
			if (!following || pause || Maki.Game.Paused)
			{
				return;
			}
			if (path == null)
			{
				Stop();
				return;
			}

			float dt = deltaTime == null ? Maki.Game.DeltaTime : deltaTime();

			if (timeout > 0)
			{
				timeout -= dt;
			}
			else
			{
				Advance(speed * dt);
			}

			Vector3 pathPosition = path.GetPosition(index, value);
			Vector3 change = pathPosition - lastPathPosition;
			lastPathPosition = pathPosition;

			if (GravityType.Physics == gravityType)
			{
				change.y += Physics.gravity.y * dt;
			}
			else if (GravityType.Physics2D == gravityType)
			{
				change.y += Physics2D.gravity.y * dt;
			}

			componentSettings.DoLock(ref change, transform);
			componentSettings.ChangePosition(gameObject, change);

			Rotate(pathPosition, dt);
		}

		/// <summary>
		/// Moves the place on the path by a distance in world units, handling path points (with
		/// timeout) and the path's end.
		/// </summary>
		private void Advance(float distance)
		{
			int guard = path.pathPoint.Length * 4 + 4;
			while (distance > 0 && following && guard-- > 0)
			{
				// a turn only counts for the point it happened at
				bool turnedHere = turned;
				turned = false;
				if (!reverse)
				{
					int next = path.NextIndex(index);
					if (next < 0)
					{
						ReachedEnd();
						return;
					}
					float length = path.GetSegmentLength(index);
					float left = (1 - value) * length;
					if (length <= 0 || distance < left)
					{
						value += length > 0 ? distance / length : 1;
						if (value < 1)
						{
							return;
						}
						distance = 0;
					}
					else
					{
						distance -= left;
					}
					// arrived at the next point
					bool wrapped = next == 0;
					index = next;
					value = 0;
					if (wrapped && path.loopPath)
					{
						// a looping path ends where it started
						if (!turnedHere)
						{
							ReachedEnd();
						}
					}
					else if (path.NextIndex(index) < 0)
					{
						ReachedEnd();
						return;
					}
					if (pointTimeout > 0)
					{
						timeout = pointTimeout;
						return;
					}
				}
				else
				{
					if (value <= 0)
					{
						// go to the previous segment
						int previous = index - 1;
						if (previous < 0)
						{
							if (path.loopPath && path.pathPoint.Length > 1)
							{
								previous = path.pathPoint.Length - 1;
								// not the end if the object just turned around at the start
								if (!turnedHere)
								{
									ReachedEnd();
									if (!reverse || !following)
									{
										return;
									}
								}
							}
							else
							{
								ReachedEnd();
								return;
							}
						}
						index = previous;
						value = 1;
					}
					float length = path.GetSegmentLength(index);
					float left = value * length;
					if (length <= 0 || distance < left)
					{
						value -= length > 0 ? distance / length : 1;
						if (value > 0)
						{
							return;
						}
						distance = 0;
					}
					else
					{
						distance -= left;
					}
					value = 0;
					if (index == 0 && !path.loopPath)
					{
						ReachedEnd();
						return;
					}
					if (pointTimeout > 0)
					{
						timeout = pointTimeout;
						return;
					}
				}
			}
		}

		/// <summary>
		/// The end of the path (in the current direction) was reached: report it once, then stop,
		/// loop or reverse.
		/// </summary>
		private void ReachedEnd()
		{
			Finish();
			if (PathEndType.Stop == endType)
			{
				following = false;
				enabled = false;
			}
			else if (PathEndType.Loop == endType)
			{
				if (!path.loopPath)
				{
					// restart at the other end of the path
					if (reverse)
					{
						index = path.pathPoint.Length - 1;
						value = 0;
					}
					else
					{
						index = 0;
						value = 0;
					}
					lastPathPosition = path.GetPosition(index, value);
					componentSettings.SetPosition(gameObject, lastPathPosition);
				}
			}
			else if (PathEndType.Reverse == endType)
			{
				reverse = !reverse;
				turned = true;
			}
			if (pointTimeout > 0)
			{
				timeout = pointTimeout;
			}
		}

		/// <summary>
		/// Rotates the object with the own rotation settings, the current path point's (if it has
		/// its own) or the path's.
		/// </summary>
		private void Rotate(Vector3 pathPosition, float dt)
		{
			PathRotationSettings settings = rotationSettings;
			Transform target = lookAt;
			Vector3 rotationValue = rotation;
			float smoothValue = smooth;

			if (settings == null)
			{
				PathPoint point = index >= 0 && index < path.pathPoint.Length ? path.pathPoint[index] : null;
				if (point != null && point.ownRotation && point.rotationSettings != null)
				{
					settings = point.rotationSettings;
					target = point.lookAtObject != null ? point.lookAtObject.transform : null;
					rotationValue = point.rotation;
					smoothValue = point.smoothRotation;
				}
				else
				{
					settings = path.rotationSettings;
					target = path.lookAtObject != null ? path.lookAtObject.transform : null;
					rotationValue = path.rotation;
					smoothValue = path.smoothRotation;
				}
			}

			if (settings == null || PathRotationType.None == settings.type)
			{
				return;
			}

			// the smoothing value is the change per second
			float factor = smoothValue > 0 ? Mathf.Clamp01(smoothValue * dt) : 0;
			if (PathRotationType.Value == settings.type)
			{
				Quaternion targetRotation = Quaternion.Euler(rotationValue);
				transform.rotation = factor > 0 ? Quaternion.Slerp(transform.rotation, targetRotation, factor) : targetRotation;
			}
			else if (PathRotationType.MoveDirection == settings.type)
			{
				// look at a point ahead on the path in the move direction
				Vector3 ahead = path.GetPosition(index, reverse ? value - 0.05f : value + 0.05f);
				if (reverse && value <= 0.05f)
				{
					ahead = path.GetPosition(Mathf.Max(0, index - 1), 0.95f);
				}
				Vector3 direction = ahead - pathPosition;
				if (direction.sqrMagnitude > 0.000001f)
				{
					settings.LookAt(transform, transform.position + direction, factor);
				}
			}
			else if (PathRotationType.LookAtObject == settings.type)
			{
				if (target != null && target.position != transform.position)
				{
					settings.LookAt(transform, target.position, factor);
				}
			}
		}
	}
}
