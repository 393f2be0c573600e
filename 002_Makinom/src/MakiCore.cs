/*
 * The engine side of the runtime. Initialize loads the project's settings into a DataHandler
 * (Data). Instance owns a GameObject that survives scene loads, with a MakinomHandler behaviour
 * whose engine messages fire the core's events: Tick (Update), LateTick (LateUpdate), FixedTick
 * (FixedUpdate), LateFixedTick (after the fixed step), GUITick (OnGUI), SceneLoaded (each loaded
 * scene) and ScreenSizeChanged. Maki hooks its handlers into these. The core also holds the GUI
 * matrices built by InitializeMatrix and passes game state changes on through StateChange.
 */
using System;
using UnityEngine;
using Makinom.Behaviours;

namespace Makinom
{
	public class MakiCore
	{
		private static MakiCore instance;

		private static object instanceLock = new object();

		private static DataHandler data;

		private GameObject gameObject;

		private MakinomHandler handler;

		private CoreTypeHandler typeHandler = new CoreTypeHandler();

		// GUI matrices
		private Vector2 defaultScreenSize = new Vector2(1920, 1080);

		private UIMatrix uiMatrix;

		private UIMatrix fullScreenMatrix;

		private int screenWidth = -1;

		private int screenHeight = -1;

		// called each frame (Update)
		public event Action Tick;

		// called each frame after all Updates (LateUpdate)
		public event Action LateTick;

		// called each fixed step (FixedUpdate)
		public event Action FixedTick;

		// called after each fixed step's physics
		public event Action LateFixedTick;

		// called in each GUI pass (OnGUI)
		public event Action GUITick;

		// called after a scene was loaded
		public event Action SceneLoaded;

		// called after the screen size changed and the GUI matrices were rebuilt
		public event Action ScreenSizeChanged;

		// called for each change of the game's state (FireStateChange)
		public event Action<GameStateChangeType> StateChange;

		private MakiCore()
		{
			this.uiMatrix = new UIMatrix(Vector4.zero, GUIScaleMode.StretchToFill, TextAnchor.UpperLeft);
			this.fullScreenMatrix = new UIMatrix(Vector4.zero, GUIScaleMode.StretchToFill, TextAnchor.UpperLeft);
		}

		/// <summary>
		/// The core, created on first use. In play mode it owns the handler's game object, which is
		/// created again if it was destroyed.
		/// </summary>
		public static MakiCore Instance
		{
			get
			{
				if(instance == null)
				{
					lock(instanceLock)
					{
						if(instance == null)
						{
							instance = new MakiCore();
						}
					}
				}
				instance.CheckHandler();
				return instance;
			}
		}

		/// <summary>
		/// The loaded settings of the project (null before Initialize).
		/// </summary>
		public static DataHandler Data
		{
			get { return data; }
		}

		/// <summary>
		/// Loads the settings of the given types from the project. Called again, it replaces the
		/// loaded data with the new project's.
		/// </summary>
		public static void Initialize(ProjectAsset project, SecurityHandler securityHandler, Type[] settingsTypes)
		{
			// the core (and in play mode its game object) exists before any settings load
			Instance.CheckHandler();
			data = new DataHandler(project, securityHandler, settingsTypes);
			data.LoadData();
		}

		/// <summary>
		/// Sets the screen size the GUI is designed for and builds the GUI matrix (padding, scale
		/// mode and anchor) and the full-screen matrix (stretched to the screen, no padding) for
		/// the current screen size.
		/// </summary>
		public static void InitializeMatrix(Vector2 defaultScreen, Vector4 padding, GUIScaleMode scaleMode, TextAnchor anchor)
		{
			MakiCore core = Instance;
			core.defaultScreenSize = defaultScreen;
			core.uiMatrix = new UIMatrix(padding, scaleMode, anchor);
			core.fullScreenMatrix = new UIMatrix(Vector4.zero, GUIScaleMode.StretchToFill, TextAnchor.UpperLeft);
			core.uiMatrix.CreateMatrix();
			core.fullScreenMatrix.CreateMatrix();
			core.screenWidth = Screen.width;
			core.screenHeight = Screen.height;
		}

		/// <summary>
		/// Creates the handler's game object in play mode when there is none (or it was destroyed).
		/// </summary>
		private void CheckHandler()
		{
			if(this.handler == null && Application.isPlaying)
			{
				if(this.gameObject == null)
				{
					this.gameObject = new GameObject("_Makinom");
					UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
				}
				this.handler = this.gameObject.GetComponent<MakinomHandler>();
				if(this.handler == null)
				{
					this.handler = this.gameObject.AddComponent<MakinomHandler>();
				}
				this.handler.Core = this;
			}
		}


		/*
		============================================================================
		Properties
		============================================================================
		*/
		/// <summary>
		/// The core's game object (null outside play mode).
		/// </summary>
		public GameObject GameObject
		{
			get { return this.gameObject; }
		}

		/// <summary>
		/// The behaviour on the core's game object; it runs Maki's coroutines and keeps terrain
		/// changes (null outside play mode).
		/// </summary>
		public MakinomHandler Handler
		{
			get { return this.handler; }
		}

		/// <summary>
		/// Finds types and their members by name.
		/// </summary>
		public CoreTypeHandler TypeHandler
		{
			get { return this.typeHandler; }
		}

		/// <summary>
		/// The time of the current frame for GUI and game time: not affected by the engine's time
		/// scale, so it runs on while the game is paused.
		/// </summary>
		public float GUIDeltaTime
		{
			get { return Time.unscaledDeltaTime; }
		}

		/// <summary>
		/// The screen size the GUI is designed for.
		/// </summary>
		public Vector2 DefaultScreenSize
		{
			get { return this.defaultScreenSize; }
		}

		/// <summary>
		/// The GUI matrix from the menu settings' padding, scale mode and anchor.
		/// </summary>
		public UIMatrix UIMatrix
		{
			get { return this.uiMatrix; }
		}

		/// <summary>
		/// The default screen size stretched to the full screen, without padding.
		/// </summary>
		public Matrix4x4 FullScreenMatrix
		{
			get { return this.fullScreenMatrix.Matrix; }
		}

		public Matrix4x4 FullScreenRevertMatrix
		{
			get { return this.fullScreenMatrix.RevertMatrix; }
		}

		/// <summary>
		/// The scale of the full-screen matrix, i.e. real screen size to default screen size.
		/// </summary>
		public Vector3 RealScale
		{
			get { return this.fullScreenMatrix.Scale; }
		}


		/*
		============================================================================
		Events
		============================================================================
		*/
		/// <summary>
		/// Passes a change of the game's state to StateChange's listeners (the game states).
		/// </summary>
		public void FireStateChange(GameStateChangeType type)
		{
			Action<GameStateChangeType> listeners = this.StateChange;
			if(listeners != null)
			{
				listeners(type);
			}
		}

		// the handler's messages
		internal void FireTick()
		{
			this.CheckScreenSize();
			Action listeners = this.Tick;
			if(listeners != null)
			{
				listeners();
			}
		}

		internal void FireLateTick()
		{
			Action listeners = this.LateTick;
			if(listeners != null)
			{
				listeners();
			}
		}

		internal void FireFixedTick()
		{
			Action listeners = this.FixedTick;
			if(listeners != null)
			{
				listeners();
			}
		}

		internal void FireLateFixedTick()
		{
			Action listeners = this.LateFixedTick;
			if(listeners != null)
			{
				listeners();
			}
		}

		internal void FireGUITick()
		{
			Action listeners = this.GUITick;
			if(listeners != null)
			{
				listeners();
			}
		}

		internal void FireSceneLoaded()
		{
			Action listeners = this.SceneLoaded;
			if(listeners != null)
			{
				listeners();
			}
		}

		/// <summary>
		/// Rebuilds the GUI matrices and fires ScreenSizeChanged when the screen size differs from
		/// the one they were built for.
		/// </summary>
		private void CheckScreenSize()
		{
			if(this.screenWidth != Screen.width || this.screenHeight != Screen.height)
			{
				this.screenWidth = Screen.width;
				this.screenHeight = Screen.height;
				this.uiMatrix.CreateMatrix();
				this.fullScreenMatrix.CreateMatrix();
				Action listeners = this.ScreenSizeChanged;
				if(listeners != null)
				{
					listeners();
				}
			}
		}
	}
}
