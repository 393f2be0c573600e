// Stand-in for Unity's EditorBuildSettings (UnityEditor): the build's scenes are the scenes registered with SceneManager, by build index, unless set; written from 004's calls.
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEditor
{
	public class EditorBuildSettingsScene
	{
		public string path;

		public bool enabled;

		public EditorBuildSettingsScene()
		{
		}

		public EditorBuildSettingsScene(string path, bool enabled)
		{
			this.path = path;
			this.enabled = enabled;
		}
	}

	public static class EditorBuildSettings
	{
		private static EditorBuildSettingsScene[] s_Scenes;

		public static EditorBuildSettingsScene[] scenes
		{
			get
			{
				if(s_Scenes != null)
				{
					return s_Scenes;
				}
				List<EditorBuildSettingsScene> list = new List<EditorBuildSettingsScene>();
				int count = SceneManager.sceneCountInBuildSettings;
				for(int i = 0; list.Count < count && i < 1000; i++)
				{
					string path = SceneUtility.GetScenePathByBuildIndex(i);
					if(path != "")
					{
						list.Add(new EditorBuildSettingsScene(path, true));
					}
				}
				return list.ToArray();
			}
			set { s_Scenes = value; }
		}
	}
}
