/*
 * Expands a collider (3D or 2D) over time: each unpaused frame the expansion value, optionally
 * multiplied by the delta time, is added to the collider's size or radius (see
 * ColliderHelper.Expand). Runs for a time or, with a time below 0, until StopExpansion is called.
 * Setup and Setup2D pick the collider and value; StartExpansion starts it.
 */
using UnityEngine;

namespace Makinom.Behaviours
{
	[AddComponentMenu("")]
	public class BoundsMoverComponent : MonoBehaviour
	{
		private Collider collider3D;

		private Collider2D collider2D;

		private Vector3 value = Vector3.zero;

		private bool useDeltaTime = true;

		private float time = 0;

		private float time2 = -1;

		private bool expanding = false;

		private GetFloat deltaTime;

		/// <summary>
		/// Uses a 3D collider for the next expansion.
		/// </summary>
		public void Setup(Collider collider, Vector3 value, GetFloat deltaTime)
		{
			collider3D = collider;
			collider2D = null;
			this.value = value;
			this.deltaTime = deltaTime;
		}

		/// <summary>
		/// Uses a 2D collider for the next expansion.
		/// </summary>
		public void Setup2D(Collider2D collider, Vector3 value, GetFloat deltaTime)
		{
			collider3D = null;
			collider2D = collider;
			this.value = value;
			this.deltaTime = deltaTime;
		}

		/// <summary>
		/// Starts expanding the set up collider.
		/// </summary>
		/// <param name="time">The time in seconds the expansion runs, below 0 until stopped.</param>
		/// <param name="useDeltaTime">The value is multiplied by the delta time each frame.</param>
		public void StartExpansion(float time, bool useDeltaTime)
		{
			this.time = 0;
			time2 = time;
			this.useDeltaTime = useDeltaTime;
			expanding = true;
			enabled = true;
		}

		/// <summary>
		/// Stops a running expansion.
		/// </summary>
		public void StopExpansion()
		{
			expanding = false;
		}

		private void Update()
		{
			if (expanding && !Maki.Game.Paused)
			{
				float dt = deltaTime == null ? Maki.Game.DeltaTime : deltaTime();
				if (collider3D != null)
				{
					ColliderHelper.Expand(collider3D, useDeltaTime ? value * dt : value);
				}
				else if (collider2D != null)
				{
					ColliderHelper.Expand(collider2D, useDeltaTime ? value * dt : value);
				}
				else
				{
					expanding = false;
					return;
				}

				if (time2 >= 0)
				{
					time += dt;
					if (time >= time2)
					{
						expanding = false;
						enabled = false;
					}
				}
			}
		}
	}
}
