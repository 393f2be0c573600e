// Stand-in for Unity's AudioListener (UnityEngine): the listener component and the global listener volume and pause, kept as set (pause halts every AudioSource in the media frame).
namespace UnityEngine
{
	public sealed class AudioListener : AudioBehaviour
	{
		internal static float s_Volume = 1f;
		internal static bool s_Pause;

		public static float volume
		{
			get { return s_Volume; }
			set { s_Volume = Mathf.Clamp01(value); }
		}

		public static bool pause
		{
			get { return s_Pause; }
			set { s_Pause = value; }
		}

		internal static void ResetState()
		{
			s_Volume = 1f;
			s_Pause = false;
		}
	}
}
