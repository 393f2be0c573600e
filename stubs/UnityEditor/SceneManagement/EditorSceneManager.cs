// Stand-in for Unity's EditorSceneManager (UnityEditor.SceneManagement): opening a scene loads the registered scene at once in its place; saving records the scene's path, for the host to read; written from 004's calls.
using System.Collections.Generic;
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
			SceneManager.LoadScene(scenePath, LoadSceneMode.Single);
			return SceneManager.GetActiveScene();
		}

		public static bool SaveScene(Scene scene)
		{
			s_Saved.Add(scene.path);
			return true;
		}
	}
}
