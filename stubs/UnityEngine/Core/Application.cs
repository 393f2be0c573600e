// Stand-in for Unity's Application (UnityEngine): a playing application whose folders are under the system temp folder unless the host sets them; Quit, OpenURL and the calls into a hosting web page (ExternalCall, ExternalEval) are recorded for the host. Written from the project's calls.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		private static string s_DataPath;
		private static string s_PersistentDataPath;
		private static string s_StreamingAssetsPath;
		private static string s_TemporaryCachePath;
		private static string s_CompanyName = "DefaultCompany";
		private static string s_ProductName = "Game";
		private static string s_Version = "1.0";
		private static int s_TargetFrameRate = -1;
		private static bool s_QuitRequested;
		private static readonly List<string> s_OpenedURLs = new List<string>();
		private static readonly List<KeyValuePair<string, object[]>> s_ExternalCalls = new List<KeyValuePair<string, object[]>>();
		private static readonly List<string> s_ExternalEvals = new List<string>();


		/*
		============================================================================
		Host-facing
		============================================================================
		*/
		/// <summary>Host-facing: true after Application.Quit (until CancelQuit or EngineHost.Reset); the host then stops stepping (and may call EngineHost.Quit).</summary>
		public static bool QuitRequested
		{
			get { return s_QuitRequested; }
		}

		/// <summary>Host-facing: the URLs given to OpenURL, in order.</summary>
		public static IReadOnlyList<string> OpenedURLs
		{
			get { return s_OpenedURLs.ToArray(); }
		}

		/// <summary>Host-facing: the functions given to ExternalCall with their arguments, in order.</summary>
		public static IReadOnlyList<KeyValuePair<string, object[]>> ExternalCalls
		{
			get { return s_ExternalCalls.ToArray(); }
		}

		/// <summary>Host-facing: the scripts given to ExternalEval, in order.</summary>
		public static IReadOnlyList<string> ExternalEvals
		{
			get { return s_ExternalEvals.ToArray(); }
		}

		/// <summary>Host-facing: the folder of persistentDataPath (PlayerPrefs and save games go there).</summary>
		public static void SetPersistentDataPath(string path)
		{
			s_PersistentDataPath = path;
		}

		/// <summary>Host-facing: the folder of dataPath (streamingAssetsPath is its StreamingAssets subfolder unless set).</summary>
		public static void SetDataPath(string path)
		{
			s_DataPath = path;
		}

		/// <summary>Host-facing: the folder of streamingAssetsPath.</summary>
		public static void SetStreamingAssetsPath(string path)
		{
			s_StreamingAssetsPath = path;
		}

		/// <summary>Host-facing: the folder of temporaryCachePath.</summary>
		public static void SetTemporaryCachePath(string path)
		{
			s_TemporaryCachePath = path;
		}

		/// <summary>Host-facing: company and product name (they name the default folders) and version.</summary>
		public static void SetProductInfo(string companyName, string productName, string version)
		{
			s_CompanyName = companyName ?? "";
			s_ProductName = productName ?? "";
			s_Version = version ?? "";
		}

		internal static void ResetState()
		{
			s_TargetFrameRate = -1;
			s_QuitRequested = false;
			s_OpenedURLs.Clear();
			s_ExternalCalls.Clear();
			s_ExternalEvals.Clear();
		}

		private static string DefaultRoot
		{
			get { return Path.Combine(Path.GetTempPath(), "UnityStandIn", s_CompanyName, s_ProductName); }
		}

		private static string Ensure(string path)
		{
			try
			{
				Directory.CreateDirectory(path);
			}
			catch(Exception)
			{
			}
			return path.Replace('\\', '/');
		}


		/*
		============================================================================
		Unity API
		============================================================================
		*/
		public static bool isPlaying
		{
			get { return true; }
		}

		public static bool isEditor
		{
			get { return false; }
		}

		public static string companyName
		{
			get { return s_CompanyName; }
		}

		public static string productName
		{
			get { return s_ProductName; }
		}

		public static string version
		{
			get { return s_Version; }
		}

		public static string dataPath
		{
			get { return Ensure(s_DataPath ?? Path.Combine(DefaultRoot, "Data")); }
		}

		public static string persistentDataPath
		{
			get { return Ensure(s_PersistentDataPath ?? Path.Combine(DefaultRoot, "Persistent")); }
		}

		public static string streamingAssetsPath
		{
			get { return Ensure(s_StreamingAssetsPath ?? Path.Combine(dataPath, "StreamingAssets")); }
		}

		public static string temporaryCachePath
		{
			get { return Ensure(s_TemporaryCachePath ?? Path.Combine(DefaultRoot, "Cache")); }
		}

		public static int targetFrameRate
		{
			get { return s_TargetFrameRate; }
			set { s_TargetFrameRate = value; }
		}

		public static void Quit()
		{
			s_QuitRequested = true;
		}

		public static void CancelQuit()
		{
			s_QuitRequested = false;
		}

		public static void OpenURL(string url)
		{
			s_OpenedURLs.Add(url);
		}

		// calls into a hosting web page: there is none, so they are recorded for the host
		public static void ExternalCall(string functionName, params object[] args)
		{
			s_ExternalCalls.Add(new KeyValuePair<string, object[]>(functionName, args));
		}

		public static void ExternalEval(string script)
		{
			s_ExternalEvals.Add(script);
		}

		// every registered scene is in the build and fully streamed
		public static bool CanStreamedLevelBeLoaded(string levelName)
		{
			return SceneManagement.SceneManager.IsRegistered(levelName);
		}

		public static float GetStreamProgressForLevel(string levelName)
		{
			return SceneManagement.SceneManager.IsRegistered(levelName) ? 1f : 0f;
		}
	}
}
