// The stand-in's one entry for the host (UnityEngine.EngineHost): Step runs one frame as Unity's player loop does, Reset clears all engine state, Quit, Focus and Pause send the application messages; other stand-in parts add their hooks in their own partial files.
using System;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		// hooks other stand-in parts implement in their own file
		static partial void OnPhysicsStep(float fixedDeltaTime);
		static partial void ResetPhysics();
		static partial void OnMouseFrame();
		static partial void OnMediaFrame(float deltaTime);
		static partial void ResetMedia();
		static partial void OnGUIBegin();
		static partial void OnGUIEnd();
		static partial void ResetGUI();
		static partial void OnNetworkFrame();
		static partial void ResetNetwork();

		// true while Step runs a frame
		internal static bool s_InStep;

		/// <summary>
		/// Runs one frame of deltaTime seconds (unscaled): Time advances; scene loads asked for
		/// in the last frame happen; Start for new behaviours; as many fixed steps as fit
		/// (FixedUpdate, physics, WaitForFixedUpdate); the mouse messages; Update; Invoke and coroutines; media;
		/// LateUpdate; network; the OnGUI pass; end of frame (WaitForEndOfFrame, due Destroy calls).
		/// </summary>
		public static void Step(float deltaTime)
		{
			if(s_InStep)
			{
				throw new InvalidOperationException("EngineHost.Step can't be called from inside a frame.");
			}
			s_InStep = true;
			try
			{
				if(deltaTime < 0f)
				{
					deltaTime = 0f;
				}
				Time.s_FrameCount++;
				Time.s_UnscaledDeltaTime = deltaTime;
				Time.s_UnscaledTime += deltaTime;
				Time.s_RealtimeSinceStartup += deltaTime;
				Time.s_DeltaTime = deltaTime * Time.s_TimeScale;
				Time.s_Time += Time.s_DeltaTime;
				Time.s_SmoothDeltaTime = Time.s_FrameCount == 1 ? Time.s_DeltaTime : Time.s_SmoothDeltaTime + (Time.s_DeltaTime - Time.s_SmoothDeltaTime) * 0.2f;

				SceneManagement.SceneManager.RunPendingLoads();
				CoreRuntime.RunStarts();

				// fixed steps on scaled time
				float fixedDelta = Time.s_FixedDeltaTime;
				while(Time.s_FixedTime + fixedDelta <= Time.s_Time + 0.00001f)
				{
					Time.s_FixedTime += fixedDelta;
					Time.s_FixedUnscaledTime += fixedDelta;
					Time.s_InFixedTimeStep = true;
					try
					{
						CoreRuntime.SendFrameMessage("FixedUpdate");
						OnPhysicsStep(fixedDelta);
						Coroutines.s_FixedStepCount++;
						Coroutines.RunPhase(Coroutines.WaitFixed);
					}
					finally
					{
						Time.s_InFixedTimeStep = false;
					}
					fixedDelta = Time.s_FixedDeltaTime;
				}

				OnMouseFrame();
				CoreRuntime.RunStarts();
				CoreRuntime.SendFrameMessage("Update");
				Invokes.Run();
				Coroutines.RunPhase(Coroutines.WaitNextFrame);
				OnMediaFrame(Time.s_DeltaTime);
				CoreRuntime.SendFrameMessage("LateUpdate");
				OnNetworkFrame();

				OnGUIBegin();
				CoreRuntime.SendFrameMessage("OnGUI");
				OnGUIEnd();

				Coroutines.RunPhase(Coroutines.WaitEndOfFrame);
				CoreRuntime.RunPendingDestroy();
				CoreRuntime.Compact();
			}
			finally
			{
				s_InStep = false;
			}
		}

		/// <summary>
		/// Destroys every object at once (OnDisable/OnDestroy for what is in a scene), and clears
		/// Time, Input, Screen, Application, PlayerPrefs (memory), Resources, scenes and the
		/// Debug messages; then the other parts reset theirs. Tests call it between runs.
		/// </summary>
		public static void Reset()
		{
			Coroutines.Clear();
			Invokes.Clear();
			CoreRuntime.ResetAll();
			SceneManagement.SceneManager.ResetScenes();
			Resources.ResetRegistry();
			AssetBundle.ResetBundles();
			PlayerPrefs.ResetMemory();
			Application.ResetState();
			Screen.ResetState();
			Cursor.ResetState();
			Input.ResetState();
			Time.ResetClocks();
			ResetPhysics();
			ResetMedia();
			ResetGUI();
			ResetNetwork();
			Debug.ClearMessages();
		}

		/// <summary>
		/// Makes an empty GameObject as a prefab: it is in no scene, gets no messages and is not
		/// updated; Instantiate copies it into the scene. Components added to it, and objects
		/// parented under it, are part of the prefab.
		/// </summary>
		public static GameObject CreatePrefab(string name)
		{
			CoreRuntime.s_CreatingAssets++;
			try
			{
				return new GameObject(name);
			}
			finally
			{
				CoreRuntime.s_CreatingAssets--;
			}
		}

		/// <summary>
		/// Sends OnApplicationQuit to every active MonoBehaviour in the scenes and saves PlayerPrefs,
		/// as Unity does when the player closes (the host calls it when it stops).
		/// </summary>
		public static void Quit()
		{
			CoreRuntime.SendToAll("OnApplicationQuit", null, false);
			PlayerPrefs.Save();
		}

		/// <summary>
		/// Sends OnApplicationFocus(focus) to every active MonoBehaviour in the scenes, as Unity does
		/// when the player gains or loses the focus.
		/// </summary>
		public static void Focus(bool focus)
		{
			CoreRuntime.SendToAll("OnApplicationFocus", focus, true);
		}

		/// <summary>
		/// Sends OnApplicationPause(pause) to every active MonoBehaviour in the scenes, as Unity does
		/// when the player is paused or resumed.
		/// </summary>
		public static void Pause(bool pause)
		{
			CoreRuntime.SendToAll("OnApplicationPause", pause, true);
		}
	}
}
