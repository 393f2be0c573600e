/*
 * Component on (a child of) the player with a trigger collider: it collects the interaction machines
 * ('Interact' start type) whose colliders are in its trigger, and starts one of them when the player
 * interacts (the game's interaction handler calls Interact). Either the first available machine in
 * the order they entered is used, or the nearest one to the controller's position plus offset, with
 * the axes set in nearestIgnoreDistance left out of the distance.
 */
using System.Collections.Generic;
using UnityEngine;
using Makinom.Behaviours;

namespace Makinom
{
	[AddComponentMenu("Makinom/Interaction Controller")]
	public class InteractionController : MonoBehaviour
	{
		/// <summary>
		/// Interact with the nearest available machine instead of the first one that entered.
		/// </summary>
		public bool interactWithNearest = false;

		/// <summary>
		/// Axes ignored when measuring the distance to the machines.
		/// </summary>
		public AxisBool nearestIgnoreDistance = new AxisBool();

		/// <summary>
		/// Offset (local space of the controller) of the position the distance is measured from.
		/// </summary>
		public Vector3 nearestOffset = Vector3.zero;

		/// <summary>
		/// The interaction machines in the trigger, in the order they entered.
		/// </summary>
		private List<InteractionMachineComponent> machines = new List<InteractionMachineComponent>();

		private InteractionDistanceSorter sorter;

		/// <summary>
		/// The game object that interacts: the player if this is the player's controller, else the
		/// controller's root object.
		/// </summary>
		public GameObject User
		{
			get
			{
				GameObject player = Maki.Game.Player.GameObject;
				if (player != null && (transform == player.transform || transform.IsChildOf(player.transform)))
				{
					return player;
				}
				return transform.root.gameObject;
			}
		}

		private void OnDisable()
		{
			machines.Clear();
		}

		/// <summary>
		/// Adds an interaction machine that can be interacted with.
		/// </summary>
		public void Add(InteractionMachineComponent machine)
		{
			if (machine != null && machine.startSetting.isInteract && !machines.Contains(machine))
			{
				machines.Add(machine);
			}
		}

		/// <summary>
		/// Removes an interaction machine (e.g. it left the trigger or was disabled).
		/// </summary>
		public void Remove(InteractionMachineComponent machine)
		{
			machines.Remove(machine);
		}

		private void AddFrom(GameObject other)
		{
			if (other != null)
			{
				InteractionMachineComponent[] found = other.GetComponents<InteractionMachineComponent>();
				for (int i = 0; i < found.Length; i++)
				{
					Add(found[i]);
				}
			}
		}

		private void RemoveFrom(GameObject other)
		{
			if (other != null)
			{
				InteractionMachineComponent[] found = other.GetComponents<InteractionMachineComponent>();
				for (int i = 0; i < found.Length; i++)
				{
					Remove(found[i]);
				}
			}
		}

		private void OnTriggerEnter(Collider other)
		{
			AddFrom(other.gameObject);
		}

		private void OnTriggerExit(Collider other)
		{
			RemoveFrom(other.gameObject);
		}

		private void OnTriggerEnter2D(Collider2D other)
		{
			AddFrom(other.gameObject);
		}

		private void OnTriggerExit2D(Collider2D other)
		{
			RemoveFrom(other.gameObject);
		}

		/// <summary>
		/// The machines to try, without destroyed ones, nearest first if set.
		/// </summary>
		private List<InteractionMachineComponent> GetOrdered()
		{
			machines.RemoveAll(m => m == null);
			List<InteractionMachineComponent> list = new List<InteractionMachineComponent>(machines);
			if (interactWithNearest && list.Count > 1)
			{
				if (sorter == null)
				{
					sorter = new InteractionDistanceSorter(this);
				}
				else
				{
					sorter.UpdatePosition();
				}
				list.Sort(sorter);
			}
			return list;
		}

		/// <summary>
		/// The first machine (nearest, if set) of the machine type (-1 for any) the user can interact
		/// with, or null.
		/// </summary>
		public InteractionMachineComponent GetFirstAvailable(int machineTypeID)
		{
			GameObject user = User;
			List<InteractionMachineComponent> list = GetOrdered();
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].enabled &&
					(machineTypeID == -1 || machineTypeID == list[i].Type) &&
					list[i].CanInteract(user))
				{
					return list[i];
				}
			}
			return null;
		}

		/// <summary>
		/// True if a machine of the machine type (-1 for any) is available for interaction.
		/// </summary>
		public bool InteractionAvailable(int machineTypeID)
		{
			return GetFirstAvailable(machineTypeID) != null;
		}

		/// <summary>
		/// Interacts with the first available machine of any type.
		/// </summary>
		public bool Interact()
		{
			return Interact(-1);
		}

		/// <summary>
		/// Interacts with the first available machine (nearest, if set) of the machine type (-1 for
		/// any); returns true if a machine was started.
		/// </summary>
		public bool Interact(int machineTypeID)
		{
			GameObject user = User;
			List<InteractionMachineComponent> list = GetOrdered();
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].enabled &&
					(machineTypeID == -1 || machineTypeID == list[i].Type) &&
					list[i].Interact(user))
				{
					return true;
				}
			}
			return false;
		}
	}
}
