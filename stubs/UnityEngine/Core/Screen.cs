// Stand-in for Unity's Screen (UnityEngine): the screen size, dpi and full-screen flag the host sets (default 1280x720), written from the project's calls.
namespace UnityEngine
{
	public static class Screen
	{
		private static int s_Width = 1280;
		private static int s_Height = 720;
		private static float s_Dpi = 96f;
		private static bool s_FullScreen;

		public static int width
		{
			get { return s_Width; }
		}

		public static int height
		{
			get { return s_Height; }
		}

		public static float dpi
		{
			get { return s_Dpi; }
		}

		public static bool fullScreen
		{
			get { return s_FullScreen; }
			set { s_FullScreen = value; }
		}

		// the host sets the size through Unity's own call
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			s_Width = width > 0 ? width : 1;
			s_Height = height > 0 ? height : 1;
			s_FullScreen = fullscreen;
		}

		/// <summary>Host-facing: the screen's dots per inch.</summary>
		public static void SetDpi(float dpi)
		{
			s_Dpi = dpi;
		}

		internal static void ResetState()
		{
			s_Width = 1280;
			s_Height = 720;
			s_Dpi = 96f;
			s_FullScreen = false;
		}
	}
}
