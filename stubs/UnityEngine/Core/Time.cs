// Stand-in for Unity's Time (UnityEngine): clocks that follow EngineHost.Step (scaled and unscaled time, fixed steps, frame count), written from the project's calls.
namespace UnityEngine
{
	/// <summary>
	/// Keeps the clocks in static fields that the rest of the engine writes. While
	/// s_InFixedTimeStep is set, time, deltaTime, unscaledTime and unscaledDeltaTime answer with
	/// the fixed-step values. ResetClocks puts every field back to its starting value, such as a
	/// 0.02 fixed step and a time scale of 1.
	/// </summary>
	public static class Time
	{
		internal static float s_Time;
		internal static float s_DeltaTime;
		internal static float s_UnscaledTime;
		internal static float s_UnscaledDeltaTime;
		internal static float s_RealtimeSinceStartup;
		internal static float s_FixedTime;
		internal static float s_FixedUnscaledTime;
		internal static float s_FixedDeltaTime = 0.02f;
		internal static float s_TimeScale = 1f;
		internal static float s_MaximumDeltaTime = 0.3333333f;
		internal static float s_SmoothDeltaTime;
		internal static float s_LevelLoadTime;
		internal static int s_FrameCount;
		internal static bool s_InFixedTimeStep;

		public static float time
		{
			get { return s_InFixedTimeStep ? s_FixedTime : s_Time; }
		}

		public static float deltaTime
		{
			get { return s_InFixedTimeStep ? s_FixedDeltaTime : s_DeltaTime; }
		}

		public static float unscaledTime
		{
			get { return s_InFixedTimeStep ? s_FixedUnscaledTime : s_UnscaledTime; }
		}

		public static float unscaledDeltaTime
		{
			get { return s_InFixedTimeStep ? s_FixedDeltaTime : s_UnscaledDeltaTime; }
		}

		public static float realtimeSinceStartup
		{
			get { return s_RealtimeSinceStartup; }
		}

		public static float fixedTime
		{
			get { return s_FixedTime; }
		}

		public static float fixedUnscaledTime
		{
			get { return s_FixedUnscaledTime; }
		}

		public static float fixedDeltaTime
		{
			get { return s_FixedDeltaTime; }
			set { s_FixedDeltaTime = value > 0.0001f ? value : 0.0001f; }
		}

		public static float maximumDeltaTime
		{
			get { return s_MaximumDeltaTime; }
			set { s_MaximumDeltaTime = value; }
		}

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		public static float smoothDeltaTime
		{
			get { return s_SmoothDeltaTime; }
		}

		public static float timeSinceLevelLoad
		{
			get { return s_Time - s_LevelLoadTime; }
		}

		public static int frameCount
		{
			get { return s_FrameCount; }
		}

		public static bool inFixedTimeStep
		{
			get { return s_InFixedTimeStep; }
		}

		internal static void ResetClocks()
		{
			s_Time = 0f;
			s_DeltaTime = 0f;
			s_UnscaledTime = 0f;
			s_UnscaledDeltaTime = 0f;
			s_RealtimeSinceStartup = 0f;
			s_FixedTime = 0f;
			s_FixedUnscaledTime = 0f;
			s_FixedDeltaTime = 0.02f;
			s_TimeScale = 1f;
			s_MaximumDeltaTime = 0.3333333f;
			s_SmoothDeltaTime = 0f;
			s_LevelLoadTime = 0f;
			s_FrameCount = 0;
			s_InFixedTimeStep = false;
		}
	}
}
