// Stand-in for Unity's SceneManager (UnityEngine.SceneManagement): the host registers scenes by name and build index as code that builds them; loading one runs that code, as Unity loads a scene (the editor opens one for editing, without messages), written from the project's calls.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		internal sealed class SceneData
		{
			public int handle;
			public string name;
			public string path;
			public int buildIndex;
			public bool isLoaded;
			// opened for editing: its components get no messages
			public bool editing;
		}

		private sealed class Registration
		{
			public string name;
			public string path;
			public int buildIndex;
			public Action build;
		}

		private sealed class PendingLoad
		{
			public Registration registration;
			public LoadSceneMode mode;
			public AsyncOperation operation;
		}

		internal const int DontDestroyOnLoadHandle = -1;
		private const string DefaultSceneName = "Main";

		private static readonly List<Registration> s_Registered = new List<Registration>();
		private static readonly List<SceneData> s_Loaded = new List<SceneData>();
		private static readonly List<PendingLoad> s_Pending = new List<PendingLoad>();
		private static SceneData s_DontDestroyOnLoad;
		private static int s_NextHandle = 1;
		private static int s_ActiveHandle;
		private static int s_BuildingHandle;

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static event UnityAction<Scene> sceneUnloaded;
		public static event UnityAction<Scene, Scene> activeSceneChanged;

		static SceneManager()
		{
			CreateDefaultScene();
		}

		/// <summary>
		/// The first scene here is an unregistered "Main" scene with build index -1, where a Unity
		/// player starts in the scene at build index 0. ResetScenes builds it again under the next
		/// unused handle, because s_NextHandle is not reset.
		/// </summary>
		private static void CreateDefaultScene()
		{
			SceneData scene = new SceneData();
			scene.handle = s_NextHandle++;
			scene.name = DefaultSceneName;
			scene.path = "";
			scene.buildIndex = -1;
			scene.isLoaded = true;
			s_Loaded.Add(scene);
			s_ActiveHandle = scene.handle;

			s_DontDestroyOnLoad = new SceneData();
			s_DontDestroyOnLoad.handle = DontDestroyOnLoadHandle;
			s_DontDestroyOnLoad.name = "DontDestroyOnLoad";
			s_DontDestroyOnLoad.path = "";
			s_DontDestroyOnLoad.buildIndex = -1;
			s_DontDestroyOnLoad.isLoaded = true;
		}


		/*
		============================================================================
		Host-facing
		============================================================================
		*/
		/// <summary>
		/// Host-facing: registers a scene under a name with the next free build index; build makes
		/// its objects (new GameObject, AddComponent, ...) when the scene loads. Scene.path is
		/// "Assets/&lt;name&gt;.unity"; LoadScene takes the name or the path.
		/// </summary>
		public static void RegisterScene(string name, Action build)
		{
			int buildIndex = 0;
			for(int i = 0; i < s_Registered.Count; i++)
			{
				if(s_Registered[i].buildIndex >= buildIndex)
				{
					buildIndex = s_Registered[i].buildIndex + 1;
				}
			}
			RegisterScene(name, buildIndex, build);
		}

		/// <summary>Host-facing: registers a scene under a name and build index (a new registration of the name replaces the old).</summary>
		public static void RegisterScene(string name, int buildIndex, Action build)
		{
			if(string.IsNullOrEmpty(name))
			{
				throw new ArgumentException("A scene needs a name.");
			}
			s_Registered.RemoveAll(r => r.name == name);
			Registration registration = new Registration();
			registration.name = name;
			registration.path = "Assets/" + name + ".unity";
			registration.buildIndex = buildIndex;
			registration.build = build;
			s_Registered.Add(registration);
		}

		/// <summary>
		/// Host-facing: opens a registered scene (name or path) at once in place of the loaded ones,
		/// for editing, as the editor opens it: its components get no messages (Awake, OnEnable,
		/// Start, Update, ...) while it is loaded.
		/// </summary>
		public static void OpenForEditing(string nameOrPath)
		{
			Registration registration = FindRegistration(nameOrPath);
			if(registration == null)
			{
				Debug.LogError("Scene '" + nameOrPath + "' couldn't be opened because it has not been added to the build settings.");
				return;
			}
			Load(registration, LoadSceneMode.Single, true);
		}

		internal static bool IsRegistered(string nameOrPath)
		{
			return FindRegistration(nameOrPath) != null;
		}

		private static Registration FindRegistration(string nameOrPath)
		{
			if(nameOrPath == null)
			{
				return null;
			}
			for(int i = 0; i < s_Registered.Count; i++)
			{
				Registration registration = s_Registered[i];
				if(registration.name == nameOrPath || registration.path == nameOrPath)
				{
					return registration;
				}
			}
			// a path whose file name is a registered scene
			string name = nameOrPath;
			int slash = name.LastIndexOf('/');
			if(slash >= 0)
			{
				name = name.Substring(slash + 1);
			}
			if(name.EndsWith(".unity", StringComparison.Ordinal))
			{
				name = name.Substring(0, name.Length - 6);
			}
			for(int i = 0; i < s_Registered.Count; i++)
			{
				if(s_Registered[i].name == name)
				{
					return s_Registered[i];
				}
			}
			return null;
		}

		// SceneUtility.GetScenePathByBuildIndex: the path of the scene registered under the build index, or ""
		internal static string GetRegisteredPath(int buildIndex)
		{
			Registration registration = FindRegistration(buildIndex);
			return registration != null ? registration.path : "";
		}

		private static Registration FindRegistration(int buildIndex)
		{
			for(int i = 0; i < s_Registered.Count; i++)
			{
				if(s_Registered[i].buildIndex == buildIndex)
				{
					return s_Registered[i];
				}
			}
			return null;
		}

		internal static SceneData GetData(int handle)
		{
			if(handle == DontDestroyOnLoadHandle)
			{
				return s_DontDestroyOnLoad;
			}
			for(int i = 0; i < s_Loaded.Count; i++)
			{
				if(s_Loaded[i].handle == handle)
				{
					return s_Loaded[i];
				}
			}
			return null;
		}

		// CoreRuntime: a scene opened for editing sends its components no messages
		internal static bool IsEditing(int handle)
		{
			SceneData data = GetData(handle);
			return data != null && data.editing;
		}

		// the scene new GameObjects go to: the one being built, else the active one
		internal static int HandleForNewObjects
		{
			get { return s_BuildingHandle != 0 ? s_BuildingHandle : s_ActiveHandle; }
		}


		/*
		============================================================================
		Scenes
		============================================================================
		*/
		public static int sceneCount
		{
			get { return s_Loaded.Count; }
		}

		public static int sceneCountInBuildSettings
		{
			get { return s_Registered.Count; }
		}

		public static Scene GetActiveScene()
		{
			return new Scene(s_ActiveHandle);
		}

		public static bool SetActiveScene(Scene scene)
		{
			SceneData data = GetData(scene.handle);
			if(data == null || !data.isLoaded || data.handle == DontDestroyOnLoadHandle)
			{
				return false;
			}
			Scene old = GetActiveScene();
			s_ActiveHandle = data.handle;
			if(old != scene && activeSceneChanged != null)
			{
				activeSceneChanged(old, scene);
			}
			return true;
		}

		public static Scene GetSceneAt(int index)
		{
			if(index < 0 || index >= s_Loaded.Count)
			{
				throw new ArgumentException("Invalid scene index " + index);
			}
			return new Scene(s_Loaded[index].handle);
		}

		public static Scene GetSceneByName(string name)
		{
			for(int i = 0; i < s_Loaded.Count; i++)
			{
				if(s_Loaded[i].name == name || s_Loaded[i].path == name)
				{
					return new Scene(s_Loaded[i].handle);
				}
			}
			return new Scene(0);
		}

		public static Scene GetSceneByBuildIndex(int buildIndex)
		{
			for(int i = 0; i < s_Loaded.Count; i++)
			{
				if(s_Loaded[i].buildIndex == buildIndex)
				{
					return new Scene(s_Loaded[i].handle);
				}
			}
			return new Scene(0);
		}


		/*
		============================================================================
		Loading
		============================================================================
		*/
		// like Unity, a scene asked for during a frame loads at the start of the next one; between frames (the host, an editor tool) it loads at once
		public static void LoadScene(string sceneName)
		{
			LoadScene(sceneName, LoadSceneMode.Single);
		}

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			LoadNowOrQueue(FindRegistration(sceneName), sceneName, mode);
		}

		public static void LoadScene(int sceneBuildIndex)
		{
			LoadScene(sceneBuildIndex, LoadSceneMode.Single);
		}

		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
		{
			LoadNowOrQueue(FindRegistration(sceneBuildIndex), "build index " + sceneBuildIndex, mode);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			return LoadSceneAsync(sceneName, LoadSceneMode.Single);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			return Queue(FindRegistration(sceneName), sceneName, mode);
		}

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
		{
			return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
		}

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
		{
			return Queue(FindRegistration(sceneBuildIndex), "build index " + sceneBuildIndex, mode);
		}

		private static void LoadNowOrQueue(Registration registration, string asked, LoadSceneMode mode)
		{
			if(registration != null && !EngineHost.s_InStep)
			{
				Load(registration, mode, false);
			}
			else
			{
				Queue(registration, asked, mode);
			}
		}

		private static AsyncOperation Queue(Registration registration, string asked, LoadSceneMode mode)
		{
			if(registration == null)
			{
				Debug.LogError("Scene '" + asked + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return null;
			}
			PendingLoad pending = new PendingLoad();
			pending.registration = registration;
			pending.mode = mode;
			pending.operation = new AsyncOperation();
			s_Pending.Add(pending);
			return pending.operation;
		}

		// EngineHost.Step: loads what was asked for since the last frame
		internal static void RunPendingLoads()
		{
			int index = 0;
			while(index < s_Pending.Count)
			{
				PendingLoad pending = s_Pending[index];
				// A load held back by allowSceneActivation stays queued at progress 0.9 while
				// loads queued after it still run; in Unity a held load also holds back the loads
				// queued behind it.
				if(!pending.operation.allowSceneActivation)
				{
					pending.operation.SetProgress(0.9f);
					index++;
					continue;
				}
				s_Pending.RemoveAt(index);
				Load(pending.registration, pending.mode, false);
				pending.operation.SetDone();
			}
		}

		private static void Load(Registration registration, LoadSceneMode mode, bool editing)
		{
			Scene oldActive = GetActiveScene();
			if(mode == LoadSceneMode.Single)
			{
				SceneData[] old = s_Loaded.ToArray();
				for(int i = 0; i < old.Length; i++)
				{
					Unload(old[i]);
				}
			}

			SceneData scene = new SceneData();
			scene.handle = s_NextHandle++;
			scene.name = registration.name;
			scene.path = registration.path;
			scene.buildIndex = registration.buildIndex;
			scene.editing = editing;
			s_Loaded.Add(scene);
			if(mode == LoadSceneMode.Single)
			{
				s_ActiveHandle = scene.handle;
				Time.s_LevelLoadTime = Time.s_Time;
			}

			int previousBuilding = s_BuildingHandle;
			s_BuildingHandle = scene.handle;
			try
			{
				if(registration.build != null)
				{
					registration.build();
				}
			}
			catch(Exception ex)
			{
				Debug.LogException(ex);
			}
			finally
			{
				s_BuildingHandle = previousBuilding;
			}
			scene.isLoaded = true;

			Scene loaded = new Scene(scene.handle);
			if(mode == LoadSceneMode.Single && activeSceneChanged != null)
			{
				activeSceneChanged(oldActive, loaded);
			}
			if(sceneLoaded != null)
			{
				sceneLoaded(loaded, mode);
			}
		}

		private static void Unload(SceneData scene)
		{
			CoreRuntime.DestroyScene(scene.handle);
			scene.isLoaded = false;
			Scene unloaded = new Scene(scene.handle);
			if(sceneUnloaded != null)
			{
				sceneUnloaded(unloaded);
			}
			s_Loaded.Remove(scene);
		}

		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			return UnloadSceneAsync(GetSceneByName(sceneName));
		}

		public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex)
		{
			return UnloadSceneAsync(GetSceneByBuildIndex(sceneBuildIndex));
		}

		public static AsyncOperation UnloadSceneAsync(Scene scene)
		{
			SceneData data = GetData(scene.handle);
			if(data == null || data.handle == DontDestroyOnLoadHandle || !s_Loaded.Contains(data))
			{
				Debug.LogError("Scene to unload is invalid");
				return null;
			}
			if(s_Loaded.Count == 1)
			{
				Debug.LogError("Unloading the last loaded scene " + data.path + "(" + data.name + "), is not supported. Please use SceneManager.LoadScene()/EditorSceneManager.OpenScene() to switch to another scene.");
				return null;
			}
			// The scene is unloaded at once here and the returned operation is already done, where
			// Unity unloads the scene over the following frames.
			Unload(data);
			if(s_ActiveHandle == data.handle)
			{
				Scene old = new Scene(data.handle);
				s_ActiveHandle = s_Loaded[0].handle;
				if(activeSceneChanged != null)
				{
					activeSceneChanged(old, GetActiveScene());
				}
			}
			AsyncOperation operation = new AsyncOperation();
			operation.SetDone();
			return operation;
		}

		// EngineHost.Reset: no registrations, no listeners, one fresh default scene
		internal static void ResetScenes()
		{
			s_Registered.Clear();
			s_Loaded.Clear();
			s_Pending.Clear();
			s_BuildingHandle = 0;
			sceneLoaded = null;
			sceneUnloaded = null;
			activeSceneChanged = null;
			CreateDefaultScene();
		}
	}
}
