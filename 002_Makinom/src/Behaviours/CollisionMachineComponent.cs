/*
 * Starts its machine when something collides with this game object: collision enter, stay and exit
 * (3D and 2D physics messages), particle collisions and character controller hits. The colliding
 * game object (or its root, if set) is the starting object; the start settings check it (player or
 * other objects, layers) before the machine starts.
 */
using UnityEngine;
using Makinom.Schematics;

namespace Makinom.Behaviours
{
	[AddComponentMenu("Makinom/Machines/Collision Machine")]
	public class CollisionMachineComponent : BaseMachineComponent
	{
		/// <summary>
		/// On which collision events and for which objects the machine starts.
		/// </summary>
		public CollisionMachineStartSetting startSetting = new CollisionMachineStartSetting();

		public override bool CanRestart(GameObject startingObject)
		{
			return startSetting.CanStart(this, startingObject);
		}

		private void StartFrom(GameObject other)
		{
			if (other != null)
			{
				TryStart(startSetting, startSetting.startByRoot ? other.transform.root.gameObject : other);
			}
		}

		private void OnCollisionEnter(Collision collision)
		{
			if (startSetting.isCollisionEnter)
			{
				StartFrom(collision.gameObject);
			}
		}

		private void OnCollisionStay(Collision collision)
		{
			if (startSetting.isCollisionStay)
			{
				StartFrom(collision.gameObject);
			}
		}

		private void OnCollisionExit(Collision collision)
		{
			if (startSetting.isCollisionExit)
			{
				StartFrom(collision.gameObject);
			}
		}

		private void OnCollisionEnter2D(Collision2D collision)
		{
			if (startSetting.isCollisionEnter)
			{
				StartFrom(collision.gameObject);
			}
		}

		private void OnCollisionStay2D(Collision2D collision)
		{
			if (startSetting.isCollisionStay)
			{
				StartFrom(collision.gameObject);
			}
		}

		private void OnCollisionExit2D(Collision2D collision)
		{
			if (startSetting.isCollisionExit)
			{
				StartFrom(collision.gameObject);
			}
		}

		private void OnParticleCollision(GameObject other)
		{
			if (startSetting.isParticleCollision)
			{
				StartFrom(other);
			}
		}

		private void OnControllerColliderHit(ControllerColliderHit hit)
		{
			if (startSetting.isControllerColliderHit)
			{
				StartFrom(hit.gameObject);
			}
		}
	}
}
