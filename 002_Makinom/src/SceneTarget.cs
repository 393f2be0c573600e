/*
 * Describes a destination: a scene, how to load it, and either a spawn point ID or an explicit
 * position, rotation and scale for the player or any object placed there. The same fields
 * round-trip through SaveGame and LoadGame under fixed keys.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Makinom
{
	[Serializable]
	public class SceneTarget : ISaveData
	{
		public string sceneName = "";

		public SceneLoadType loadType = SceneLoadType.LoadLevel;

		public SceneTargetType positionType = SceneTargetType.SpawnID;
		public int spawnID = 0;

		public Vector3 position = Vector3.zero;
		public Vector3 rotation = Vector3.zero;
		public Vector3 scale = Vector3.one;

		public SceneTarget() { }

		public SceneTarget(string sceneName, int spawnID)
		{
			this.sceneName = sceneName;
			this.spawnID = spawnID;
			this.positionType = SceneTargetType.SpawnID;
		}

		/// <summary>
		/// An empty scene name counts as no target.
		/// </summary>
		public bool Exists
		{
			get { return sceneName != ""; }
		}
		public bool IsLoaded
		{
			get
			{
				// Compares by name against every currently loaded scene, so scenes loaded
				// additively are found too.
				for (int i = 0; i < SceneManager.sceneCount; i++)
				{
					if (SceneManager.GetSceneAt(i).name == sceneName)
					{
						return true;
					}
				}

				return false;
			}
		}

		/// <summary>
		/// Returns true only for the two additive modes, where the current scene stays loaded;
		/// single loads and unknown types return false.
		/// </summary>
		public bool LoadScene()
		{
			if (SceneLoadType.LoadLevel == loadType)
			{
                UnityWrapper.LoadScene(sceneName, LoadSceneMode.Single);
			}
			else if (SceneLoadType.LoadLevelAdditive == loadType)
			{
                UnityWrapper.LoadScene(sceneName, LoadSceneMode.Additive);

				return true;
			}
			else if (SceneLoadType.LoadAsync == loadType)
			{
                UnityWrapper.LoadSceneAsync(sceneName, LoadSceneMode.Single);
            }
			else if (SceneLoadType.LoadAsyncAdditive == loadType)
			{
                UnityWrapper.LoadSceneAsync(sceneName, LoadSceneMode.Additive);

				return true;
			}

			return false;
		}

		public void SpawnPlayer(Vector3 offset)
		{
			// A negative spawn ID places nothing, and neither does any type other than SpawnID or
			// Position.
			if (SceneTargetType.SpawnID == positionType && 0 <= spawnID)
			{
				Maki.Game.Player.Spawn(spawnID, offset);
			}
			else if (SceneTargetType.Position == positionType)
			{
				// Only the position receives the offset; rotation and scale are passed unchanged.
				Maki.Game.Player.Spawn(position + offset, true, rotation, true, scale);
			}
		}

		public void Spawn(GameObject obj)
		{
			if (SceneTargetType.SpawnID == positionType && 0 <= spawnID)
			{
				Behaviours.SpawnPoint point = Behaviours.SpawnPoint.GetSpawnPoint(spawnID);

				// A missing spawn point leaves the object where it is.
				if (null != point)
				{
					point.Spawn(obj);
				}
			}
			else if (SceneTargetType.Position == positionType)
			{
				// Sets the world position and a rotation built from Euler angles; the scale is
				// applied as local scale.
				obj.transform.SetPositionAndRotation(position, Quaternion.Euler(rotation));
				obj.transform.localScale = scale;
			}
		}

		public override string ToString()
		{
			// For example, scene Town with spawn ID 2 gives Town(ID 2).
			if (SceneTargetType.SpawnID == positionType && 0 <= spawnID)
			{
				return sceneName + "(ID " + spawnID + ")";
			}
			else if (SceneTargetType.Position == positionType)
			{
				return sceneName + position;
			}

			return sceneName;
		}

		public DataObject SaveGame()
		{
			DataObject data = new DataObject();

			data.Set<string>("sceneName", sceneName);

			data.Set<SceneLoadType>("loadType", loadType);

			data.Set<SceneTargetType>("positionType", positionType);
			data.Set<int>("spawnID", spawnID);
			data.Set<Vector3>("position", position);
			data.Set<Vector3>("rotation", rotation);
			data.Set<Vector3>("scale", scale);

			return data;
		}

		public void LoadGame(DataObject data)
		{
			// A null data object leaves every field unchanged.
			if (null != data)
			{
				data.Get<string>("sceneName", ref sceneName);

				data.Get<SceneLoadType>("loadType", ref loadType);

				data.Get<SceneTargetType>("positionType", ref positionType);
				data.Get<int>("spawnID", ref spawnID);
				data.Get<Vector3>("position", ref position);
				data.Get<Vector3>("rotation", ref rotation);
				data.Get<Vector3>("scale", ref scale);
			}
		}
	}
}
