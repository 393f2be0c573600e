/*
 * Starts its machine when the player interacts with the game object: through the player's
 * InteractionController (which collects the interaction machines in its trigger) or the selected
 * object (both through the game's interaction handler, with which this component registers while
 * enabled), by pressing an input key (optionally only while the player is in this object's trigger
 * or colliding with it), or by the mouse messages (down, drag, up, up as button, enter, over, exit)
 * within the mouse distance ('Interact' machines can also be clicked). The player (or the
 * interacting object) is the starting object.
 */
using System.Collections.Generic;
using UnityEngine;
using Makinom.Schematics;

namespace Makinom.Behaviours
{
	[AddComponentMenu("Makinom/Machines/Interaction Machine")]
	public class InteractionMachineComponent : BaseMachineComponent
	{
		/// <summary>
		/// How the machine is started by interaction.
		/// </summary>
		public InteractionMachineStartSetting startSetting = new InteractionMachineStartSetting();

		/// <summary>
		/// Objects (or their roots) currently in this object's trigger or colliding with it, for the
		/// key press start.
		/// </summary>
		private List<GameObject> inTrigger = new List<GameObject>();
		private List<GameObject> colliding = new List<GameObject>();

		private bool registered = false;

		public override bool CanRestart(GameObject startingObject)
		{
			return startSetting.CanStart(this, startingObject);
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			Maki.Game.Interactions.Add(this);
			registered = true;
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			Unregister();
			inTrigger.Clear();
			colliding.Clear();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			Unregister();
		}

		private void Unregister()
		{
			if (registered)
			{
				registered = false;
				Maki.Game.Interactions.Remove(this);
			}
		}

		/// <summary>
		/// True if the starting object can interact with this machine now: an 'Interact' machine that
		/// can execute, within the interaction distance and with valid start conditions.
		/// </summary>
		public bool CanInteract(GameObject startingObject)
		{
			return startSetting.isInteract && isActiveAndEnabled && CanExecute && HasAsset &&
				startSetting.CheckInteractionDistance(gameObject, startingObject) &&
				startSetting.CanStart(this, startingObject);
		}

		/// <summary>
		/// The starting object interacts with this machine; returns true if the machine started.
		/// </summary>
		public bool Interact(GameObject startingObject)
		{
			if (CanInteract(startingObject) &&
				(Maki.Control == null || Maki.Control.CanInteract))
			{
				return StartMachine(startingObject, GetStartVariables(startingObject));
			}
			return false;
		}

		/*
		============================================================================
		Key press
		============================================================================
		*/
		private void Update()
		{
			if (startSetting.isKeyPress && CanExecute &&
				(Maki.Control == null || Maki.Control.CanInteract))
			{
				GameObject player = Maki.Game.Player.GameObject;
				if (player != null &&
					(!startSetting.keyPressInTrigger || inTrigger.Contains(player)) &&
					(!startSetting.keyPressWhileColliding || colliding.Contains(player)) &&
					Maki.InputKeys.Get(startSetting.inputKeyID).GetButton(GetInputID(player)))
				{
					TryStart(startSetting, player);
				}
			}
		}

		private GameObject Tracked(GameObject other)
		{
			return startSetting.startByRoot ? other.transform.root.gameObject : other;
		}

		private void Enter(List<GameObject> list, GameObject other)
		{
			if (other != null)
			{
				other = Tracked(other);
				if (!list.Contains(other))
				{
					list.Add(other);
				}
			}
		}

		private void Exit(List<GameObject> list, GameObject other)
		{
			if (other != null)
			{
				list.Remove(Tracked(other));
			}
			list.RemoveAll(o => o == null);
		}

		private void OnTriggerEnter(Collider other)
		{
			Enter(inTrigger, other.gameObject);
		}

		private void OnTriggerExit(Collider other)
		{
			Exit(inTrigger, other.gameObject);
		}

		private void OnTriggerEnter2D(Collider2D other)
		{
			Enter(inTrigger, other.gameObject);
		}

		private void OnTriggerExit2D(Collider2D other)
		{
			Exit(inTrigger, other.gameObject);
		}

		private void OnCollisionEnter(Collision collision)
		{
			Enter(colliding, collision.gameObject);
		}

		private void OnCollisionExit(Collision collision)
		{
			Exit(colliding, collision.gameObject);
		}

		private void OnCollisionEnter2D(Collision2D collision)
		{
			Enter(colliding, collision.gameObject);
		}

		private void OnCollisionExit2D(Collision2D collision)
		{
			Exit(colliding, collision.gameObject);
		}

		/*
		============================================================================
		Mouse
		============================================================================
		*/
		private void MouseStart(bool startType)
		{
			if (startType)
			{
				GameObject player = Maki.Game.Player.GameObject;
				if (startSetting.CheckMouseDistance(gameObject, player) &&
					(Maki.Control == null || Maki.Control.CanInteract))
				{
					TryStart(startSetting, player);
				}
			}
		}

		private void OnMouseDown()
		{
			MouseStart(startSetting.isMouseDown);
		}

		private void OnMouseDrag()
		{
			MouseStart(startSetting.isMouseDrag);
		}

		private void OnMouseUp()
		{
			MouseStart(startSetting.isMouseUp);
		}

		private void OnMouseUpAsButton()
		{
			// an 'Interact' machine can also be clicked, within the mouse distance
			MouseStart(startSetting.isMouseUpAsButton || startSetting.isInteract);
		}

		private void OnMouseEnter()
		{
			MouseStart(startSetting.isMouseEnter);
		}

		private void OnMouseOver()
		{
			MouseStart(startSetting.isMouseOver);
		}

		private void OnMouseExit()
		{
			MouseStart(startSetting.isMouseExit);
		}
	}
}
