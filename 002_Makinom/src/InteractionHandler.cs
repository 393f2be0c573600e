/*
 * Tracks machine components grouped by type, the selectable objects in the scene, the currently
 * selected object and the interaction components under the mouse cursor. Interact, Available and
 * GetFirstAvailable choose between the player's interaction controller and the selected object's
 * interaction components based on the mode in the interaction settings. In the two combined modes,
 * one source is tried first and the other serves as a fallback. Setting Selected mounts a cursor
 * on the object, collects its interaction components and raises the selection changed event; the
 * Get...Selectable methods choose a new object by distance or by sideways position relative to the
 * user. Tick raycasts from the camera through the mouse and rebuilds the cursor list only when the
 * hit transform changes.
 */
using UnityEngine;
using System.Collections.Generic;
using Makinom.Behaviours;

namespace Makinom {
	public class InteractionHandler {
		private static InteractionHandler instance;

		/// <summary>
		/// Provides thread safety.
		/// </summary>
		private static object instanceLock = new object();

		/// <summary>
		/// Returns the instance of this singleton.
		/// </summary>
		public static InteractionHandler Instance {
			// The outer check skips the lock once the instance exists; the inner check stops a
			// second construction when two callers both passed the outer check.
			get {
				if(instance == null) {
					lock(instanceLock) {
						if(instance == null) {
							new InteractionHandler();
						}
					}
				}
					
				return instance;
			}
		}

		/// <summary>
		/// Field initializers have already created the collections, so Clear runs over empty lists
		/// here.
		/// </summary>
		private InteractionHandler() {
			if(instance != null) {
				Debug.LogError("You can't create two instances of InteractionHandler!");
			} else {
				instance = this;
				Clear();
			}
		}

		/// <summary>
		/// Keeps live registrations and drops only entries whose component or GameObject is gone.
		/// It then deselects, which hides the cursor and fires the changed event only if something
		/// was selected, and forgets the last cursor hit.
		/// </summary>
		public void Clear() {
			foreach(KeyValuePair<int,List<Makinom.Behaviours.BaseMachineComponent>> key in interactions) {
				for(int i=0;i<key.Value.Count;i++) {
					if(key.Value[i] == null || key.Value[i].gameObject == null) {
						key.Value.RemoveAt(i--);
					}
				}
			}

			Selected = null;

			for(int i=0;i<selectableObjects.Count;i++) {
				if(selectableObjects[i] == null || selectableObjects[i].gameObject == null) {
					selectableObjects.RemoveAt(i--);
				}
			}

			lastHit = null;
			cursorInteractions.Clear();
		}

		/// <summary>
		/// Read from the game controls on first access; the cast to object makes the null test a
		/// plain reference comparison.
		/// </summary>
		private InteractionSetting settings;

		public InteractionSetting Settings {
			get {
				if((object)settings == null) {
					settings = Maki.GameControls.interaction;
				}

				return settings;
			}
		}

		#region Interaction

		/// <summary>
		/// Four modes: controller only, selected object only, controller then selected, or selected
		/// then controller. || short-circuits, so the second source is tried only when the first
		/// returns false; false is returned when no mode flag is set.
		/// </summary>
		public bool Interact(GameObject player) {
			if(Settings.IsInteractionController) {
				return InteractIC(player);
			} else if(Settings.IsSelectedObject) {
				return InteractSO(player);
			} else if(Settings.IsBothController) {
				return (InteractIC(player) || InteractSO(player));
			} else if(Settings.IsBothSelected) {
				return (InteractSO(player) || InteractIC(player));
			}

			return false;
		}

		/// <summary>
		/// Requires a player object and an enabled interaction controller; the result is whatever
		/// the controller's Interact returns.
		/// </summary>
		private bool InteractIC(GameObject player) {
			if(player != null && Maki.Game.Player.InteractionController != null && Maki.Game.Player.InteractionController.enabled) {
				return Maki.Game.Player.InteractionController.Interact();
			}

			return false;
		}

		/// <summary>
		/// Nothing is tried while Maki.Control.CanInteract is false. The selected object's
		/// components are tried in list order, stopping at the first whose Interact returns true.
		/// Disabled components are skipped, as are components out of range from the player when
		/// range limiting is on; destroyed entries are removed.
		/// </summary>
		private bool InteractSO(GameObject player) {
			if(player != null && Selected != null && Maki.Control.CanInteract) {
				for(int i=0;i<selectedInteractions.Count;i++) {
					if(selectedInteractions[i] == null) {
						selectedInteractions.RemoveAt(i--);
					} else if(selectedInteractions[i].enabled && (!Settings.soLimitRange || Settings.soRange.GetRange(new DataCall(player)).InRange(player,selectedInteractions[i].gameObject))) {
						if(selectedInteractions[i].Interact(player)) {
							return true;
						}
					}
				}
			}

			return false;
		}

		#endregion

		#region Availability

		/// <summary>
		/// Uses the same mode order as Interact, but only checks whether an interaction of the
		/// given machine type is available; -1 matches any type in the static scan.
		/// </summary>
		public bool Available(int machineTypeID) {
			if(Settings.IsInteractionController) {
				return AvailableIC(machineTypeID);
			} else if(Settings.IsSelectedObject) {
				return AvailableSO(machineTypeID);
			} else if(Settings.IsBothController) {
				return (AvailableIC(machineTypeID) || AvailableSO(machineTypeID));
			} else if(Settings.IsBothSelected) {
				return (AvailableSO(machineTypeID) || AvailableIC(machineTypeID));
			}

			return false;
		}

		private bool AvailableIC(int machineTypeID) {
			return (Maki.Game.Player.InteractionController != null && Maki.Game.Player.InteractionController.enabled && Maki.Game.Player.InteractionController.InteractionAvailable(machineTypeID));
		}

		private bool AvailableSO(int machineTypeID) {
			return (Maki.Game.Player.GameObject != null && InteractionAvailable(machineTypeID,Maki.Game.Player.GameObject,selectedInteractions,Settings.soLimitRange ? Settings.soRange.GetRange(new DataCall()) : null));
		}

		/// <summary>
		/// Returns a component in the same source order as Interact; in the combined modes the
		/// second source is asked only when the first yields null.
		/// </summary>
		public InteractionMachineComponent GetFirstAvailable(int machineTypeID) {
			if(Settings.IsInteractionController) {
				return GetFirstAvailableIC(machineTypeID);
			} else if(Settings.IsSelectedObject) {
				return GetFirstAvailableSO(machineTypeID);
			} else if(Settings.IsBothController) {
				InteractionMachineComponent imc = GetFirstAvailableIC(machineTypeID);
				if(imc != null) {
					return imc;
				}

				return GetFirstAvailableSO(machineTypeID);
			} else if(Settings.IsBothSelected) {
				InteractionMachineComponent imc = GetFirstAvailableSO(machineTypeID);
				if(imc != null) {
					return imc;
				}

				return GetFirstAvailableIC(machineTypeID);
			}

			return null;
		}

		private InteractionMachineComponent GetFirstAvailableIC(int machineTypeID) {
			if(Maki.Game.Player.InteractionController != null && Maki.Game.Player.InteractionController.enabled) {
				return Maki.Game.Player.InteractionController.GetFirstAvailable(machineTypeID);
			}

			return null;
		}

		private InteractionMachineComponent GetFirstAvailableSO(int machineTypeID) {
			if(Maki.Game.Player.GameObject != null) {
				return GetFirstAvailable(machineTypeID,Maki.Game.Player.GameObject,selectedInteractions,Settings.soLimitRange ? Settings.soRange.GetRange(new DataCall()) : null);
			}

			return null;
		}

		#endregion

		/// <summary>
		/// Raised by the Selected setter after the selection and its interaction list have changed.
		/// </summary>
		private NotifyChanged selectedObjectChangedHandler;

		public event NotifyChanged SelectedObjectChanged {
			add {
				selectedObjectChangedHandler += value;
			}
			remove {
				selectedObjectChangedHandler -= value;
			}
		}

		/// <summary>
		/// Registered machine components keyed by their Type value, one list per type, with no
		/// duplicates within a list.
		/// </summary>
		private Dictionary<int,List<BaseMachineComponent>> interactions = new Dictionary<int,List<BaseMachineComponent>>();
		/// <summary>
		/// Transform hit by the last cursor raycast, compared in Tick to detect when the cursor
		/// moves onto another object.
		/// </summary>
		private Transform lastHit;
		private List<InteractionMachineComponent> cursorInteractions = new List<InteractionMachineComponent>();

		private List<SelectableObject> selectableObjects = new List<SelectableObject>();
		/// <summary>
		/// Interaction components of the current selection, rebuilt whenever Selected changes and
		/// emptied on deselection.
		/// </summary>
		private List<InteractionMachineComponent> selectedInteractions = new List<InteractionMachineComponent>();

		/// <summary>
		/// The list for a type is created on first use; adding the same component again is ignored.
		/// </summary>
		public void Add(BaseMachineComponent interaction) {
			List<BaseMachineComponent> list;

			if(!interactions.TryGetValue(interaction.Type,out list)) {
				list = new List<BaseMachineComponent>();
				interactions.Add(interaction.Type,list);
			}

			if(!list.Contains(interaction)) {
				list.Add(interaction);
			}
		}

		/// <summary>
		/// Components that start by interaction are also removed from the player's interaction
		/// controller when one exists.
		/// </summary>
		public void Remove(BaseMachineComponent interaction) {
			List<BaseMachineComponent> list;

			if(interactions.TryGetValue(interaction.Type,out list)) {
				list.Remove(interaction);
			}

			InteractionMachineComponent imc = interaction as InteractionMachineComponent;

			if(imc != null && imc.startSetting.isInteract && Maki.Game.Player.InteractionController != null) {
				Maki.Game.Player.InteractionController.Remove(imc);
			}
		}

		/// <summary>
		/// Builds a new flat list, so the caller can change it without touching the registrations.
		/// </summary>
		public List<BaseMachineComponent> GetAll() {
			List<BaseMachineComponent> list = new List<BaseMachineComponent>();

			foreach(KeyValuePair<int,List<BaseMachineComponent>> key in interactions) {
				list.AddRange(key.Value);
			}

			return list;
		}

		/// <summary>
		/// Appends to the caller's list without clearing it; -1 appends every type, and an unknown
		/// type appends nothing.
		/// </summary>
		public void Get(int machineTypeID,ref List<BaseMachineComponent> list) {
			if(machineTypeID == -1) {
				foreach(KeyValuePair<int,List<BaseMachineComponent>> key in interactions) {
					list.AddRange(key.Value);
				}
			} else {
				List<BaseMachineComponent> l;

				if(interactions.TryGetValue(machineTypeID,out l)) {
					list.AddRange(l);
				}
			}
		}

		/// <summary>
		/// A component qualifies when it is enabled, CanInteract returns true for the user, its
		/// type matches (-1 matches any), and it is in range when a range is given. Destroyed
		/// entries are removed from the passed list in place.
		/// </summary>
		public static bool InteractionAvailable(int machineTypeID,GameObject user,List<InteractionMachineComponent> list,Range range) {
			for(int i=0;i<list.Count;i++) {
				if(list[i] == null) {
					list.RemoveAt(i--);
				} else if(list[i].enabled && list[i].CanInteract(user) && (machineTypeID == -1 || machineTypeID == list[i].Type) && (range == null || range.InRange(user,list[i].gameObject))) {
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Same filter as InteractionAvailable, but returns the first matching component instead of
		/// true, or null.
		/// </summary>
		public static InteractionMachineComponent GetFirstAvailable(int machineTypeID,GameObject user,List<InteractionMachineComponent> list,Range range) {
			for(int i=0;i<list.Count;i++) {
				if(list[i] == null) {
					list.RemoveAt(i--);
				} else if(list[i].enabled && list[i].CanInteract(user) && (machineTypeID == -1 || machineTypeID == list[i].Type) && (range == null || range.InRange(user,list[i].gameObject))) {
					return list[i];
				}
			}

			return null;
		}

		/// <summary>
		/// Keeps only components that start by interaction, skipping duplicates.
		/// </summary>
		public static List<InteractionMachineComponent> GetFromObject(GameObject gameObject) {
			List<InteractionMachineComponent> list = new List<InteractionMachineComponent>();

			InteractionMachineComponent[] imcs = gameObject.GetComponents<InteractionMachineComponent>();

			for(int i=0;i<imcs.Length;i++) {
				if(imcs[i] != null && imcs[i].startSetting.isInteract && !list.Contains(imcs[i])) {
					list.Add(imcs[i]);
				}
			}

			return list;
		}

		public void AddSelection(SelectableObject selectable) {
			if(!selectableObjects.Contains(selectable)) {
				selectableObjects.Add(selectable);
			}
		}

		public void RemoveSelection(SelectableObject selectable) {
			if(selectableObjects.Contains(selectable)) {
				selectableObjects.Remove(selectable);
			}
		}

		/// <summary>
		/// The cursor is created on the first selection and reused after that; deselection
		/// unparents and deactivates it without destroying it.
		/// </summary>
		private GameObject cursorInstance = null;
		private SelectableObject selected = null;

		public SelectableObject Selected {
			get {
				return selected;
			}
			// Assigning the current value does nothing, so no event fires. If cursor creation
			// returns null, the selection still proceeds without a cursor.
			set {
				if(selected != value) {
					selected = value;

					if(selected == null) {
						selectedInteractions.Clear();
						if(cursorInstance != null) {
							cursorInstance.transform.SetParent(null);
							cursorInstance.SetActive(false);
						}
					} else {
						if(cursorInstance == null) {
							cursorInstance = Maki.GameControls.objectSelection.CreateCursor();
						}

						if(cursorInstance != null) {
							Maki.GameControls.objectSelection.cursorMount.MountTo(selected.transform,cursorInstance.transform);

							if(!cursorInstance.activeInHierarchy) {
								cursorInstance.SetActive(true);
							}
						}

						selectedInteractions = GetFromObject(selected.gameObject);
					}

					if(selectedObjectChangedHandler != null) {
						selectedObjectChangedHandler();
					}
				}
			}
		}

		/// <summary>
		/// The current selection is the fallback, so with no user or nothing in range the current
		/// selection is returned, possibly null. Among active selectables, it picks the smallest
		/// distance reported by the range check; strict &lt; keeps the earlier of two equal
		/// distances.
		/// </summary>
		public SelectableObject GetNearestSelectable(GameObject user,Range range) {
			SelectableObject best = selected;

			if(user != null) {
				float cur = Mathf.Infinity;

				for(int i=0;i<selectableObjects.Count;i++) {
					if(selectableObjects[i] == null) {
						selectableObjects.RemoveAt(i--);
					} else if(selectableObjects[i].gameObject.activeInHierarchy) {
						float dist = 0f;

						if(range.InRange(user,selectableObjects[i].gameObject,ref dist)) {
							if(dist < cur) {
								best = selectableObjects[i];
								cur = dist;
							}
						}
					}
				}
			}

			return best;
		}

		/// <summary>
		/// Positions are x values in the user's local space. It picks the active, in-range
		/// selectable with the largest x still strictly below the current object's x: with current
		/// at 1 and candidates at -2, 0.5 and 3, the result is 0.5. If none lies below, the
		/// selection is kept; without a current object it falls back to the nearest.
		/// </summary>
		public SelectableObject GetLeftSelectable(GameObject user,GameObject current,Range range) {
			SelectableObject best = selected;

			if(current == null) {
				best = GetNearestSelectable(user,range);
			} else if(user != null) {
				float curX = user.transform.InverseTransformPoint(current.transform.position).x;
				float valX = Mathf.NegativeInfinity;

				for(int i=0;i<selectableObjects.Count;i++) {
					if(selectableObjects[i] == null) {
						selectableObjects.RemoveAt(i--);
					} else if(selectableObjects[i].gameObject.activeInHierarchy) {
						if(range.InRange(user,selectableObjects[i].gameObject)) {
							float x = user.transform.InverseTransformPoint(selectableObjects[i].transform.position).x;

							if(x < curX && x > valX) {
								best = selectableObjects[i];
								valX = x;
							}
						}
					}
				}
			}

			return best;
		}

		/// <summary>
		/// Mirror of GetLeftSelectable: it picks the smallest x strictly above the current object's
		/// x; with current at 1 and candidates at -2, 0.5 and 3, the result is 3.
		/// </summary>
		public SelectableObject GetRightSelectable(GameObject user,GameObject current,Range range) {
			SelectableObject best = selected;

			if(current == null) {
				best = GetNearestSelectable(user,range);
			} else if(user != null) {
				float curX = user.transform.InverseTransformPoint(current.transform.position).x;
				float valX = Mathf.Infinity;

				for(int i=0;i<selectableObjects.Count;i++) {
					if(selectableObjects[i] == null) {
						selectableObjects.RemoveAt(i--);
					} else if(selectableObjects[i].gameObject.activeInHierarchy) {
						if(range.InRange(user,selectableObjects[i].gameObject)) {
							float x = user.transform.InverseTransformPoint(selectableObjects[i].transform.position).x;

							if(x > curX && x < valX) {
								best = selectableObjects[i];
								valX = x;
							}
						}
					}
				}
			}

			return best;
		}

		/// <summary>
		/// Without a camera nothing changes. Components are collected again only when the hit
		/// transform differs from the last one, so staying on one object keeps the list.
		/// cursorFromRoot searches from the hierarchy root, and cursorInChildren includes child
		/// objects. A miss clears the list only if something was hit before.
		/// </summary>
		public void Tick(Camera camera) {
			if(camera != null) {
				Ray ray = camera.ScreenPointToRay(Input.mousePosition);
				RaycastOutput hit;

				if(RaycastHelper.Raycast(Maki.GameSettings.raycastType,ray.origin,ray.direction,out hit,Settings.cusrorRaycastDistance,Settings.cusrorLayerMask)) {
					if(hit.transform != lastHit) {
						lastHit = hit.transform;
						cursorInteractions.Clear();

						GameObject go = Settings.cursorFromRoot ? hit.transform.root.gameObject : hit.transform.gameObject;

						if(Settings.cursorInChildren) {
							go.GetComponentsInChildren<InteractionMachineComponent>(cursorInteractions);
						} else {
							go.GetComponents<InteractionMachineComponent>(cursorInteractions);
						}
					}
				} else if(lastHit != null) {
					lastHit = null;
					cursorInteractions.Clear();
				}
			}
		}

		/// <summary>
		/// Returns the live list that Tick clears and refills, so a caller holding it sees later
		/// changes.
		/// </summary>
		public List<InteractionMachineComponent> CursorInteractions {
			get {
				return cursorInteractions;
			}
		}
	}
}
