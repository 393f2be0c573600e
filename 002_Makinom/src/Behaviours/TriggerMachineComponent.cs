/*
 * Starts its machine when another collider enters, stays in or exits this game object's trigger
 * (3D and 2D physics messages). The other collider's game object (or its root, if set) is the
 * starting object; colliders and triggers can be allowed separately, and the start settings check
 * the starting object (player or other objects, layers) before the machine starts.
 */
using UnityEngine;
using Makinom.Schematics;

namespace Makinom.Behaviours
{
	[AddComponentMenu("Makinom/Machines/Trigger Machine")]
	public class TriggerMachineComponent : BaseMachineComponent
	{
		/// <summary>
		/// On which trigger events and for which objects the machine starts.
		/// </summary>
		public TriggerMachineStartSetting startSetting = new TriggerMachineStartSetting();

		public override bool CanRestart(GameObject startingObject)
		{
			return startSetting.CanStart(this, startingObject);
		}

		/// <summary>
		/// Starts for the other collider, if its kind (trigger or not) is allowed.
		/// </summary>
		private void StartFrom(GameObject other, bool otherIsTrigger)
		{
			if (other != null &&
				((otherIsTrigger && startSetting.startByTrigger) ||
				(!otherIsTrigger && startSetting.startByCollider)))
			{
				TryStart(startSetting, startSetting.startByRoot ? other.transform.root.gameObject : other);
			}
		}

		private void OnTriggerEnter(Collider other)
		{
			if (startSetting.isTriggerEnter)
			{
				StartFrom(other.gameObject, other.isTrigger);
			}
		}

		private void OnTriggerStay(Collider other)
		{
			if (startSetting.isTriggerStay)
			{
				StartFrom(other.gameObject, other.isTrigger);
			}
		}

		private void OnTriggerExit(Collider other)
		{
			if (startSetting.isTriggerExit)
			{
				StartFrom(other.gameObject, other.isTrigger);
			}
		}

		private void OnTriggerEnter2D(Collider2D other)
		{
			if (startSetting.isTriggerEnter)
			{
				StartFrom(other.gameObject, other.isTrigger);
			}
		}

		private void OnTriggerStay2D(Collider2D other)
		{
			if (startSetting.isTriggerStay)
			{
				StartFrom(other.gameObject, other.isTrigger);
			}
		}

		private void OnTriggerExit2D(Collider2D other)
		{
			if (startSetting.isTriggerExit)
			{
				StartFrom(other.gameObject, other.isTrigger);
			}
		}
	}
}
