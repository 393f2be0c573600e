// Stand-in for Unity's Cursor, CursorLockMode and CursorMode (UnityEngine): the cursor's lock state, visibility and image as last set, written from the project's calls.
namespace UnityEngine
{
	public enum CursorLockMode
	{
		None = 0,
		Locked = 1,
		Confined = 2
	}

	public enum CursorMode
	{
		Auto = 0,
		ForceSoftware = 1
	}

	public static class Cursor
	{
		private static CursorLockMode s_LockState = CursorLockMode.None;
		private static bool s_Visible = true;
		private static Texture2D s_Texture;
		private static Vector2 s_Hotspot;

		public static CursorLockMode lockState
		{
			get { return s_LockState; }
			set { s_LockState = value; }
		}

		public static bool visible
		{
			get { return s_Visible; }
			set { s_Visible = value; }
		}

		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
		{
			s_Texture = texture;
			s_Hotspot = hotspot;
		}

		/// <summary>Host-facing: the cursor image last set (null: the default cursor) and its hot spot.</summary>
		public static Texture2D Texture
		{
			get { return s_Texture; }
		}

		public static Vector2 Hotspot
		{
			get { return s_Hotspot; }
		}

		internal static void ResetState()
		{
			s_LockState = CursorLockMode.None;
			s_Visible = true;
			s_Texture = null;
			s_Hotspot = Vector2.zero;
		}
	}
}
