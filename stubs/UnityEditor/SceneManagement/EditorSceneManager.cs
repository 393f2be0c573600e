// Stand-in for Unity's EditorSceneManager (UnityEditor.SceneManagement): opening a scene opens the registered scene at once in its place for editing (nothing in it plays); saving keeps copies of the scene's root objects, which the scene is built from when it opens or loads again, and records its path for the host to read; written from 004's calls.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UnityEditor.SceneManagement
{
	public static class EditorSceneManager
	{
		private static readonly List<string> s_Saved = new List<string>();

		/// <summary>Host-facing: the paths of the scenes saved, in order.</summary>
		public static IReadOnlyList<string> Saved
		{
			get { return s_Saved; }
		}

		public static void Reset()
		{
			s_Saved.Clear();
		}

		public static Scene OpenScene(string scenePath)
		{
			SceneManager.OpenForEditing(scenePath);
			return SceneManager.GetActiveScene();
		}

		public static bool SaveScene(Scene scene)
		{
			s_Saved.Add(scene.path);
			if(scene.path == "")
			{
				// an untitled scene has no file to keep it in
				return true;
			}
			// the copies are kept as a prefab; the scene's registration builds it from them from now on
			GameObject saved = EngineHost.CreatePrefab(scene.name);
			foreach(GameObject root in scene.GetRootGameObjects())
			{
				Object.Instantiate(root, saved.transform).name = root.name;
			}
			SceneManager.RegisterScene(scene.name, scene.buildIndex, () =>
			{
				foreach(Transform copy in saved.transform)
				{
					Object.Instantiate(copy.gameObject).name = copy.name;
				}
			});
			return true;
		}
	}
}
