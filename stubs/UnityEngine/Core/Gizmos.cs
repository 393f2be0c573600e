// Stand-in for Unity's Gizmos (UnityEngine): gizmos are drawn in the editor's scene view only, so the calls draw nothing here; written from the project's calls.
namespace UnityEngine
{
	public static class Gizmos
	{
		public static void DrawIcon(Vector3 center, string name)
		{
		}

		public static void DrawIcon(Vector3 center, string name, bool allowScaling)
		{
		}
	}
}
