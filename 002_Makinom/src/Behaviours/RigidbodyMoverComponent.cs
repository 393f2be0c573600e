/*
 * Keeps adding a force at a position to a rigidbody (3D or 2D) on every physics step, for a
 * limited time or until stopped. The time counts in unpaused frames with the given delta time; a
 * time below 0 means no limit. A new force replaces a running one; Stop ends it.
 */
using UnityEngine;

namespace Makinom.Behaviours
{
	[AddComponentMenu("")]
	public class RigidbodyMoverComponent : MonoBehaviour
	{
		private Rigidbody rigidbody3D;

		private Rigidbody2D rigidbody2D;

		private Vector3 force = Vector3.zero;

		private Vector3 position = Vector3.zero;

		private ForceMode forceMode = ForceMode.Force;

		private ForceMode2D forceMode2D = ForceMode2D.Force;

		private float time = 0;

		private float time2 = -1;

		private bool adding = false;

		private GetFloat deltaTime;

		/// <summary>
		/// Starts adding a force at a position to a 3D rigidbody.
		/// </summary>
		/// <param name="time">The time in seconds the force is added, below 0 for no limit.</param>
		public void AddForceAtPosition(Rigidbody rigidbody, Vector3 force, Vector3 position, ForceMode forceMode, float time, GetFloat deltaTime)
		{
			Stop();
			rigidbody3D = rigidbody;
			this.force = force;
			this.position = position;
			this.forceMode = forceMode;
			Begin(time, deltaTime);
		}

		/// <summary>
		/// Starts adding a force at a position to a 2D rigidbody (only X and Y are used).
		/// </summary>
		/// <param name="time">The time in seconds the force is added, below 0 for no limit.</param>
		public void AddForceAtPosition2D(Rigidbody2D rigidbody, Vector3 force, ForceMode2D forceMode, Vector3 position, float time, GetFloat deltaTime)
		{
			Stop();
			rigidbody2D = rigidbody;
			this.force = force;
			this.position = position;
			forceMode2D = forceMode;
			Begin(time, deltaTime);
		}

		private void Begin(float time, GetFloat deltaTime)
		{
			this.time = 0;
			time2 = time;
			this.deltaTime = deltaTime;
			adding = true;
			enabled = true;
		}

		/// <summary>
		/// Stops adding the force.
		/// </summary>
		public void Stop()
		{
			adding = false;
			rigidbody3D = null;
			rigidbody2D = null;
			deltaTime = null;
		}

		private void Update()
		{
			if (adding && time2 >= 0 && !Maki.Game.Paused)
			{
				time += deltaTime == null ? Maki.Game.DeltaTime : deltaTime();
				if (time >= time2)
				{
					Stop();
					enabled = false;
				}
			}
		}

		private void FixedUpdate()
		{
			if (adding && !Maki.Game.Paused)
			{
				if (rigidbody3D != null)
				{
					rigidbody3D.AddForceAtPosition(force, position, forceMode);
				}
				else if (rigidbody2D != null)
				{
					rigidbody2D.AddForceAtPosition((Vector2)force, (Vector2)position, forceMode2D);
				}
				else
				{
					Stop();
				}
			}
		}
	}
}
