// Stand-in for Unity's SceneUtility (UnityEngine.SceneManagement): the paths of the scenes the host registered, by build index.
namespace UnityEngine.SceneManagement
{
	public static class SceneUtility
	{
		public static string GetScenePathByBuildIndex(int buildIndex)
		{
			return SceneManager.GetRegisteredPath(buildIndex);
		}
	}
}
