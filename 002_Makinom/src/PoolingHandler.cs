/*
 * Provides one shared registry of prefab pools and four pools of reusable lists. The list pools
 * are created once from the performance settings. Prefab pools are rebuilt by Clear, which
 * SceneLoaded calls, and only pool settings whose scene check passes for the active scene are
 * kept. Get hands out a pooled instance when the prefab is registered and otherwise instantiates a
 * new one, so callers need not know whether pooling applies.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Makinom
{
	/// Object/garbage pooling.
	public class PoolingHandler
	{
		private static PoolingHandler instance;		// The single instance of this class.

		private ListPool<VariableHandler> variableHandlerLists;
		private ListPool<SelectedDataHandler> selectedDataHandlerLists;
		private ListPool<GameObject> gameObjectLists;
		private ListPool<object> objectLists;

		/// <summary>
		/// Keyed by the prefab asset, so each prefab maps to one setting; two settings with the
		/// same prefab would make Dictionary.Add throw during Clear.
		/// </summary>
		private Dictionary<GameObject, PoolSetting> pool = new Dictionary<GameObject, PoolSetting>();


		// Constructor.
		private PoolingHandler() {
			if (instance != null) {
				Debug.LogError("You can't create two instances of PoolingHandler!");
			}
			else {
				instance = this;

				Init();
			}
		}

		// Initializes the pools.
		public void Init() {
			// The null checks let Init run again without replacing pools that already exist.
			if (variableHandlerLists == null) {
				variableHandlerLists = Maki.GameSettings.performance.variableHandlerLists.CreatePool<VariableHandler>();
			}
			if (selectedDataHandlerLists == null) {
				selectedDataHandlerLists = Maki.GameSettings.performance.selectedDataHandlerLists.CreatePool<SelectedDataHandler>();
			}			
			if (gameObjectLists == null) {
				gameObjectLists = Maki.GameSettings.performance.gameObjectLists.CreatePool<GameObject>();
			}
			if (objectLists == null) {
				objectLists = Maki.GameSettings.performance.objectLists.CreatePool<object>();
			}
		}

		// Returns the single PoolingHandler instance.
		private static object instanceLock = new object();
		public static PoolingHandler Instance {
			get {
				if (instance == null) {
					lock (instanceLock) {
						if (instance == null) {
							new PoolingHandler();
						}
					}
				}

				return instance;
			}
		}

		// Clears and optionally destroys the pool.
		public void Clear(bool destroy) {
			// The game must be playing, otherwise the pool will be cleared when entering play mode (scene change event), due to this class instance being null.
			if (Application.isPlaying) {
				// Destroy all prefab instances in the pool.
				if (destroy) {
					// With destroy false, the pool references are dropped without destroying their
					// instances; SceneLoaded clears this way.
					foreach (KeyValuePair<GameObject, PoolSetting> p in pool) {
						p.Value.Destroy();
					}
				}

				pool.Clear();

				// Create new pools.
				string sceneName = SceneManager.GetActiveScene().name;
				// The general check is evaluated once for the active scene and used by every
				// setting that has no own check.
				bool generalSceneCheck = Maki.Pools.sceneCheck.Check(sceneName);

				for (int i = 0; i < Maki.Pools.Count; i++) {
					PoolSetting setting = Maki.Pools.Get(i);
					GameObject prefab = ((GameObject) setting.prefab);

					if (prefab != null) {
						// A setting's own check replaces the general one: with ownSceneCheck true,
						// only its own check decides; with it false, the general result decides.
						if ((setting.ownSceneCheck && setting.sceneCheck.Check(sceneName)) || (!setting.ownSceneCheck && generalSceneCheck)) {
							setting.CreatePool();

							pool.Add(prefab, setting);
						}
					}
				}
			}
		}

		// Called after a scene was loaded.
		public void SceneLoaded() {
			Clear(false);
		}

		// Returns a prefab instance.
		public GameObject Get(GameObject prefab, Vector3 position, Vector3 rotation) {
			PoolSetting setting;

			// Objects instantiated for unregistered prefabs are not tracked, so IsPooled later
			// reports false for them.
			if (pool.TryGetValue(prefab, out setting)) {
				// Get the object from the pool.
				return setting.Get(position, rotation);
			}
			else {
				// Create a new object.
				return TransformHelper.Instantiate(prefab, position, rotation);
			}
		}

		// Returns whether the specified prefab is pooled.
		public bool IsPooled(GameObject prefab) {
			return pool.ContainsKey(prefab);
		}

		// Returns whether the specified gameObject is part of the prefab pool.
		public bool IsPooled(GameObject prefab, GameObject gameObject) {
			PoolSetting setting;

			if (pool.TryGetValue(prefab, out setting)) {
				// Returns false whenever the prefab has no pool, without looking at the object.
				return setting.Contains(gameObject);
			}

			return false;
		}


		/// Pooled lists ///

		// VariableHandler.
		public ListPool<VariableHandler> VariableHandlerLists {
			// The list pools are created in Init from the constructor and are never replaced
			// afterwards.
			get { return variableHandlerLists; }
		}

		// SelectedDataHandler.
		public ListPool<SelectedDataHandler> SelectedDataHandlerLists {
			get { return selectedDataHandlerLists; }
		}

		// GameObjects.
		public ListPool<GameObject> GameObjectLists {
			get { return gameObjectLists; }
		}

		// Objects.
		public ListPool<object> ObjectLists {
			get { return objectLists; }
		}
	}
}
