/*
 * Keeps the one player game object: it instantiates the prefab chosen by the player settings,
 * places it at spawn points or given coordinates, swaps in another object while carrying over its
 * transform, and writes or reads its position, rotation and scale for save games.
 * CreatePrefabInstance is the hub, and both Spawn overloads call it first. When conditional
 * prefabs are set, it subscribes CheckSpawnedPrefab to global and object variable changes so the
 * player is re-created when another prefab matches, and Destroy removes those subscriptions. The
 * cached InteractionController is reset whenever the object changes, and Changed listeners are
 * notified after each swap, creation or destruction.
 */
using UnityEngine;
using Makinom.Behaviours;

namespace Makinom
{
	public class PlayerHandler : ISaveData
	{
		private static PlayerHandler instance;	// The single instance of this class.
		private GameObject prefabInstance;		// The instance created from the selected prefab in the settings.
		/// <summary>
		/// Index of the prefab currently in use; it starts at -1 and is written back by GetPrefab
		/// through a ref parameter.
		/// </summary>
		private int prefabIndex = -1;

		/// <summary>
		/// Filled lazily by the InteractionController property and reset to null whenever the
		/// player object changes, so the next access searches the new object.
		/// </summary>
		private InteractionController interactionController;


		private NotifyChanged changedHandler;	// Delegate for handling player changed events.
		public event NotifyChanged Changed { add { changedHandler += value; } remove { changedHandler -= value; } }


		// Constructor.
		private PlayerHandler() {
			// The constructor only runs from Instance; a second call logs an error and leaves the
			// first instance in place.
			if (instance != null) {
				Debug.LogError("You can't create two instances of PlayerHandler!");
			}
			else {
				instance = this;
				Clear();
			}
		}

		// Returns an instance to the single PlayerHandler class.
		private static object instanceLock = new object();
		public static PlayerHandler Instance {
			get {
				if (instance == null) {
					// Double-checked lock so only one thread creates the instance; the constructor
					// assigns the instance field itself, so the result of new is not kept.
					lock (instanceLock) {
						if (instance == null) {
							new PlayerHandler();
						}
					}
				}

				return instance;
			}
		}

		// Removes references to old resources.
		public void Clear() {
			interactionController = null;
		}


		// Fires the player changed event.
		public void FireChanged() {
			// The delegate is null while nobody has subscribed.
			if (changedHandler != null) {
				changedHandler();
			}
		}





		/// Game object handling ///

		// Returns a reference to the game object that is the player.
		public GameObject GameObject {
			get { return prefabInstance; }
		}

		// Returns whether the specified game object is the player.
		public bool IsPlayer(GameObject gameObject) {
			return prefabInstance == gameObject;
		}

		// Sets the player to use the specified prefab.
		public void SetPlayer(GameObject newPlayer, bool destroyOld, bool usePosition, bool useRotation, bool useScale) {
			// Passing the current player does nothing and fires no event; passing null only drops
			// the reference, without destroying or stripping the old object, then fires Changed.
			if (prefabInstance != newPlayer) {
				if (newPlayer != null) {
					if (prefabInstance != null) {
						// When both flags are set, position and rotation are applied in one call.
						if (usePosition & useRotation) {
							newPlayer.transform.SetPositionAndRotation(prefabInstance.transform.position, prefabInstance.transform.rotation);
						}
						else {
							if (usePosition) {
								newPlayer.transform.position = prefabInstance.transform.position;
							}
							if (useRotation) {
								newPlayer.transform.eulerAngles = prefabInstance.transform.eulerAngles;
							}
						}
						if (useScale) {
							newPlayer.transform.localScale = prefabInstance.transform.localScale;
						}
						// This must happen before prefabInstance is reassigned, because Destroy
						// acts on the field; Destroy also fires Changed, so a destroying swap
						// raises the event twice.
						if (destroyOld) {
							Destroy();
						}
						else {
							// Remove prefab components.
							Maki.GameControls.RemovePlayerComponents(prefabInstance);
						}
					}
					// Add prefab components.
					Maki.GameControls.AddPlayerComponents(newPlayer);
				}
				// prefabIndex is left unchanged, so it still names the last prefab chosen from the
				// settings.
				prefabInstance = newPlayer;
				interactionController = null;

				FireChanged();
			}
		}

		public InteractionController InteractionController {
			get {
				// If no InteractionController is found, the field stays null and the children are
				// searched again on the next access.
				if (interactionController == null) {
					if (GameObject != null) {
						interactionController = GameObject.GetComponentInChildren<InteractionController>();
					}
				}

				return interactionController;
			}
		}


		/// Transforms ///

		// Spawns the player using the specified spawn point.
		public void Spawn(int spawnID, Vector3 offset) {
			// If no spawn point has this ID, the player is neither created nor moved.
			SpawnPoint spawnPoint = SpawnPoint.GetSpawnPoint(spawnID);

			if (spawnPoint != null) {
				CreatePrefabInstance();

				// The spawn point sets the transform first, then the settings offset and the
				// caller's offset are added; for example, a spawn point at (0,0,0), a settings
				// offset of (0,1,0) and an offset of (2,0,0) give (2,1,0).
				if (prefabInstance != null) {
					// Set the position and rotation of the spawn point.
					spawnPoint.Spawn(prefabInstance);

					// Apply the offset.
					prefabInstance.transform.position += Maki.GameSettings.player.GetSpawnOffset(prefabIndex) + offset;
				}
			}
		}

		// Sets the position and rotation of the player.
		public void Spawn(Vector3 position, bool setRotation, Vector3 rotation, bool setScale, Vector3 scale) {
			// This may replace the current object when the selected prefab index has changed, so
			// the object placed afterwards is the new one.
			CreatePrefabInstance();

			if (prefabInstance == null) {
				Debug.LogWarning("Set a player before spawning it!");
			}
			else {
				PlaceAt(position, setRotation, rotation, setScale, scale);
			}
		}

		// Sets the position and rotation of the player.
		public void PlaceAt(Vector3 position, bool setRotation, Vector3 rotation, bool setScale, Vector3 scale) {
			// Does nothing without a player. The settings spawn offset is added to the given
			// position on every call.
			if (prefabInstance != null) {
				if (setRotation) {
					// Apply the position and rotation.
					prefabInstance.transform.SetPositionAndRotation(position + Maki.GameSettings.player.GetSpawnOffset(prefabIndex), Quaternion.Euler(rotation));
				}
				else {
					// Apply the position.
					prefabInstance.transform.position = position + Maki.GameSettings.player.GetSpawnOffset(prefabIndex);
				}

				// Apply the scale.
				if (setScale) {
					prefabInstance.transform.localScale = scale;
				}
			}
		}


		/// Prefab handling ///

		// Instantiates a new prefab instance.
		public GameObject CreatePrefabInstance() {
			// GetPrefab may update prefabIndex through ref. A changed index means the conditions
			// now select another prefab, so an existing object is replaced.
			int prevIndex = prefabIndex;
			GameObject prefab = GetPrefab();

			// With no prefab configured, nothing is created, but Changed still fires and the
			// current instance, possibly null, is returned.
			if (prefab != null && (prefabInstance == null || prevIndex != prefabIndex)) {
				if (prefabInstance != null) {
					// Destroying before the reassignment lets Destroy unsubscribe from the old
					// object's variable components.
					Destroy();
				}

				prefabInstance = UnityWrapper.Instantiate(prefab);
				interactionController = null;

				if (prefabInstance != null) {
					if (Maki.GameSettings.player.useObjectVariables) {
						Maki.GameSettings.player.objectVariables.AddComponent(prefabInstance);
					}

					// Add any missing player components to the prefab.
					Maki.GameControls.AddPlayerComponents(prefabInstance);

					// Setup the conditionalPrefab feature.
					if (Maki.GameSettings.player.conditionalPrefab.Length > 0) {
						// Wait for global variable changes.
						Maki.Game.Variables.Changed += CheckSpawnedPrefab;

						// Wait for object variable changes.
						ObjectVariablesComponent[] varComps = prefabInstance.GetComponentsInChildren<ObjectVariablesComponent>();

						// Every object variables component in the new hierarchy is watched, so
						// changes to the player's own variables also re-check the prefab.
						for (int i = 0; i < varComps.Length; i++) {
							varComps[i].Handler.Changed += CheckSpawnedPrefab;
						}

						// Check conditions to determine the correct prefab.
						CheckSpawnedPrefab();
					}
				}
			}

			// Fires on every call, even when no new object was created.
			FireChanged();

			return prefabInstance;
		}

		// Destroys the prefab instance.
		public void Destroy() {
			if (prefabInstance != null) {
				// Stop the conditionalPrefab feature.
				Maki.Game.Variables.Changed -= CheckSpawnedPrefab;

				// Only components found in the current hierarchy are unsubscribed, matching the
				// subscriptions made when the object was created.
				if (Maki.GameSettings.player.conditionalPrefab.Length > 0) {
					ObjectVariablesComponent[] varComps = prefabInstance.GetComponentsInChildren<ObjectVariablesComponent>();

					for (int i = 0; i < varComps.Length; i++) {
						varComps[i].Handler.Changed -= CheckSpawnedPrefab;
					}
				}

				UnityWrapper.Destroy(prefabInstance);
			}

			FireChanged();
		}


		// Checks whether the spawned prefab matches the conditions.
		public void CheckSpawnedPrefab() {
			if (prefabInstance != null) {
				// Find the best matching prefab.
				int todoID = -1;
				Maki.GameSettings.player.GetPrefab(prefabInstance, ref todoID);

				// The arguments capture the old object's transform before Spawn runs.
				// CreatePrefabInstance then sees the changed index, replaces the object, and
				// PlaceAt puts the new one where the old one stood.
				if (todoID != prefabIndex) {
					// Move the player to the new prefab.
					Spawn(prefabInstance.transform.position, true, prefabInstance.transform.eulerAngles, true, prefabInstance.transform.localScale);
				}
			}
		}

		// Returns a player prefab.
		// Uses the active prefab in the player settings.
		// Ignores the prefab setting when a conditionalPrefab is set and one of the prefabs is the correct index.
		public GameObject GetPrefab() {
			// prefabIndex is passed by ref so the settings can write back the index they selected.
			return Maki.GameSettings.player.GetPrefab(prefabInstance, ref prefabIndex);
		}


		/// Save and load ///

		// Stores the player state in a DataObject and returns it for saving (to a file).
		public DataObject SaveGame() {
			// With no player, the returned data is empty, and LoadGame later skips it because
			// position is missing.
			DataObject data = new DataObject();

			if (prefabInstance != null) {
				// Transform.
				data.Set("position", ArrayHelper.ToArray(prefabInstance.transform.position));
				data.Set("rotation", ArrayHelper.ToArray(prefabInstance.transform.eulerAngles));
				data.Set("scale", ArrayHelper.ToArray(prefabInstance.transform.localScale));
			}

			return data;
		}

		// Loads the player state from a previously loaded DataObject.
		public void LoadGame(DataObject data) {
			if (data != null) {
				// Only the presence of position gates loading; a missing rotation or scale falls
				// back to zero rotation and unit scale.
				if (data.ContainsArray<float>("position")) {
					Vector3 pos = Vector3.zero;
					Vector3 rot = Vector3.zero;
					Vector3 scale = Vector3.one;

					float[] value = null;
					data.Get<float>("position", out value);

					if (value != null) {
						pos = ArrayHelper.GetVector3(value);
					}

					value = null;
					data.Get<float>("rotation", out value);

					if (value != null) {
						rot = ArrayHelper.GetVector3(value);
					}

					value = null;
					data.Get<float>("scale", out value);

					if (value != null) {
						scale = ArrayHelper.GetVector3(value);
					}

					// Spawn creates the player if needed. The saved position already contains the
					// settings spawn offset that PlaceAt adds, so the stored position is set again.
					Spawn(pos, true, rot, true, scale);
					if (prefabInstance != null) {
						prefabInstance.transform.position = pos;
					}
				}
			}
		}
	}
}
