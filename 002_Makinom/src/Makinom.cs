/*
 * Starts and holds the toolkit's runtime from a project asset, and sets where an object starts on
 * a waypoint path. Maki is a lazily created singleton. Its constructor runs Init. Init loads the
 * listed settings types into MakiCore, builds the GUI matrix, and, in play mode only, creates the
 * handlers and hooks their Tick, SceneLoaded and state-change callbacks into MakiCore's loop.
 * Calling Initialize again after startup reloads data into the existing instance and does not
 * construct a new one. The static accessors let the rest of the code reach handlers and settings
 * without holding references.
 */
using Makinom.Behaviours;
using System.Collections;
using UnityEngine;

namespace Makinom
{
    /// <summary>
    /// Holds the start, direction and end options for path following. GetStartPoint turns the start
    /// options into a path point index and an interpolation value for a given path.
    /// </summary>
    public class PathStartSettings : BaseData
    {
        [EditorHelp("Start Position",
            "Select where the game object will start following the path:\n" +
            "- Start: At the start of the path (i.e. the first path point).\n" +
            "- End: At the end of the path (i.e. the last path point).\n" +
            "- Nearest: At the path position closest to the game object.\n" +
            "- Path Point: At a defined path point.")]
        public PathStartType type = PathStartType.Start;

        [EditorHelp("Reverse Direction",
            "Reverse the direction in which the path is followed, i.e. move from highest to lowest path point index.\n" +
            "If disabled, the path is followed from lowest to highest path point index.")]
        public bool reverseDirection = false;

        [EditorHelp("Path Point Index", "Define the index of the path point.\nIf the index exceeds the number of path points, the last path point will be used.")]
        [EditorLimit(0, false)]
        [EditorLayout("type", PathStartType.PathPoint)]
        public int pointIndex = 0;

        [EditorHelp("Path Value (0-1)", "The position on the path point's length, where 0 is the position of the current path point and 1 is the position of the next path point.")]
        [EditorLimit(0.0f, 1.0f, isSlider = true), EditorLayout(endCheckGroup = true)]
        public float pathValue = 0.0f;

        [EditorHelp("Path End",
            "Select what will happen at the path's end:\n" +
            "- Stop: The game object will stop at the end.\n" +
            "- Loop: The game object will continue following the path.\n" +
            "- Reverse: The game object will reverse direction and continue following the path.")]
        public PathEndType endType = PathEndType.Stop;

        /// <summary>
        /// Writes the start position into index and value, where value is the fraction between
        /// point index and the next point. If type matches no branch, both keep the caller's
        /// values. For example, with 5 points and type End, index becomes 4 and value 0.
        /// </summary>
        public void GetStartPoint(WaypointPathComponent path, Vector3 userPosition, ref int index, ref float value)
        {
            if (type == PathStartType.Start)
            {
                index = 0;
                value = 0.0f;
            }
            else if (PathStartType.End == type)
            {
                // Targets the last point with value 0. With an empty pathPoint array this yields
                // index -1.
                index = path.pathPoint.Length - 1;
                value = 0.0f;
            }
            else if (PathStartType.Nearest == type)
            {
                // testPos only receives the nearest world position, which is not returned to the
                // caller. Index and value come straight from FindNearestPosition.
                Vector3 testPos = Vector3.zero;
                path.FindNearestPosition(userPosition, ref index, ref value, ref testPos);
            }
            else if (PathStartType.PathPoint == type)
            {
                // Clamps to the last point. For example, with 5 points, pointIndex 7 gives index
                // 4, while pointIndex 2 and pathValue 0.3 give index 2 and value 0.3.
                index = Mathf.Min(pointIndex, path.pathPoint.Length - 1);
                // On the last point of a non-looping path the value is forced to 0, since there is
                // no next point to move toward. A looping path keeps pathValue there.
                if (index == path.pathPoint.Length - 1 && !path.loopPath)
                {
                    value = 0.0f;
                }
                else
                {
                    value = pathValue;
                }
            }
        }
    }

    /// <summary>
    /// Single runtime entry point. It owns the handler references and exposes static shortcuts to
    /// handlers and project settings.
    /// </summary>
    public sealed class Maki
    {
        // #################################
        // Singleton instance and Constructor

        static Maki instance;

        /// <summary>
        /// These are filled by Init and read through the static accessors. Only Game, Pooling and
        /// MachineHandler fill themselves on demand; the rest stay null until Init sets them, which
        /// it does only in play mode except for the GUI and game handlers.
        /// </summary>
        private GameHandler gameHandler;
        private GUIHandler guiHandler;
        private ControlHandler controlHandler;
        private SaveGameHandler saveGameHandler;
        private PoolingHandler poolingHandler;
        private MachineHandler machineHandler;
        private AudioHandler audioHandler;
        private FadeHandler fadeHandler;
        private ScreenFader screenFader;

        /// <summary>
        /// Private, so instances come only from Instance or Initialize. instance is assigned before
        /// Init runs, so code reached from Init that reads Maki.Instance gets this object instead
        /// of starting another construction. A second construction only logs an error and leaves
        /// the first instance in place.
        /// </summary>
        private Maki(ProjectAsset project)
        {
            if (instance != null)
            {
                Debug.LogError("You can't create two instances of Makinom!");
            }
            else
            {
                instance = this;
                Init(project);
            }
        }

        static object instanceLock = new object();
        /// <summary>
        /// Creates the singleton on first access with a null project. The check is repeated inside
        /// the lock so a caller that waited on the lock does not construct again.
        /// </summary>
        public static Maki Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (instanceLock)
                    {
                        if (instance == null)
                            new Maki(null);
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// The first call constructs with the given project. Later calls reuse the existing
        /// instance: they swap in the new project asset, reload data, rebuild the GUI matrix,
        /// re-init GUI, game state, game states and audio, and clear controls.
        /// </summary>
        public static Maki Initialize(ProjectAsset project)
        {
            if (instance == null)
            {
                lock (instanceLock)
                {
                    if (instance == null)
                        new Maki(project);
                }
            }
            else
            {
                MakiCore.Data.ProjectAsset = project;
                MakiCore.Data.LoadData();
                // Must follow LoadData, because MenuSettings is read through MakiCore.Data and
                // would otherwise give the previous project's values.
                MakiCore.InitializeMatrix(MenuSettings.defaultScreen, MenuSettings.guiPadding, MenuSettings.guiScaleMode, MenuSettings.guiAnchor);
                if (instance.guiHandler != null)
                {
                    instance.guiHandler.Init();
                }
                if (instance.gameHandler != null)
                {
                    instance.gameHandler.Init();
                    instance.gameHandler.Clear(false, false);
                }
                if (instance.controlHandler != null)
                {
                    instance.controlHandler.Clear();
                }
                // The new project's language and game states start as on the first start (the
                // ticks and events hooked up there read the current settings).
                if (Application.isPlaying)
                {
                    Game.Language = Languages.GetInitialLanguage();
                    GameStates.SetInitialStates();
                }
                // The screen fader and the save game and audio handlers stay (their ticks are
                // already hooked up); the audio starts anew for the new project and the save
                // files are read anew from its storage.
                if (instance.saveGameHandler != null)
                {
                    instance.saveGameHandler.FilesChanged();
                }
                if (instance.audioHandler != null)
                {
                    instance.audioHandler.Init();
                }
            }
            return instance;
        }
        public static bool Instantiated => instance != null;
        /// <summary>
        /// Instantiated only means the singleton exists; Initialized also requires loaded data with
        /// a project asset. LoadedVersion falls back to an empty string when either is missing.
        /// </summary>
        public static bool Initialized => instance != null && MakiCore.Data != null && MakiCore.Data.ProjectAsset != null;
        public static string LoadedVersion => Initialized ? MakiCore.Data.ProjectAsset.Version : "";

        // #################################
        // Startup

        void Init(ProjectAsset project)
        {
            // Registers the settings types with MakiCore. Every type that the static settings
            // accessors below fetch through Data.Get appears in this list.
            MakiCore.Initialize(project, new SecurityHandler(), new System.Type[]
            {
                typeof(EditorSettings),
                typeof(BackupSettings),

                typeof(LanguagesSettings),
                typeof(GameControlsSettings),
                typeof(GameStatesSettings),
                typeof(GameStateConditionTemplatesSettings),

                typeof(InputKeysSettings),

                typeof(SoundTypesSettings),
                typeof(SoundTemplatesSettings),

                typeof(PortraitTypesSettings),

                typeof(AnimationTemplatesSettings),

                typeof(VariableConditionTemplatesSettings),
                typeof(VariableChangeTemplatesSettings),
                typeof(FormulaTypesSettings),
                typeof(FormulasSettings),

                typeof(MachineTypesSettings),
                typeof(MachineTemplatesSettings),

                typeof(GameSettings),
                typeof(NetworkingSettings),
                typeof(CameraPositionsSettings),

                typeof(MusicClipsSettings),

                typeof(GlobalMachinesSettings),

                typeof(SceneObjectTypesSettings),
                typeof(SceneObjectsSettings),
                typeof(PoolsSettings),

                typeof(GUILayersSettings),
                typeof(GUILayoutsSettings),
                typeof(GUIBoxesSettings),

                typeof(SaveGameMenuSettings),

                typeof(MenuSettings),

                typeof(TextCodeSettings),
                typeof(HUDsSettings),
                typeof(PluginsSettings)
            });
            // Runs after MakiCore.Initialize because MenuSettings is read from the data loaded
            // there.
            MakiCore.InitializeMatrix(MenuSettings.defaultScreen, MenuSettings.guiPadding, MenuSettings.guiScaleMode, MenuSettings.guiAnchor);
            // Outside play mode (in the editor) only the GUI and game handlers are prepared; no
            // ticks or scene hooks are attached.
            if (Application.isPlaying)
            {
                GameSettings.assetSettings.LoadAssetBundles();

                GUILayers.InitUIMatrices();

                if (MakiCore.Instance.GameObject != null)
                {
                    // Registers the core's game object as a game control place, only when that
                    // object exists.
                    GameControls.controlSettings.Add(MakiCore.Instance.GameObject, ControlPlaceType.Game);
                }
                if (screenFader == null)
                {
                    screenFader = new ScreenFader();
                }
                if (guiHandler == null)
                {
                    guiHandler = GUIHandler.Instance;
                    guiHandler.Init();
                }
                if (controlHandler == null)
                {
                    controlHandler = ControlHandler.Instance;
                }
                if (saveGameHandler == null)
                {
                    saveGameHandler = SaveGameHandler.Instance;
                }
                if (fadeHandler == null)
                {
                    fadeHandler = FadeHandler.Instance;
                }
                if (audioHandler == null)
                {
                    audioHandler = AudioHandler.Instance;
                    audioHandler.Init();
                }
                gameHandler = GameHandler.Instance;
                // The language is set before initial game states and global machines start, so
                // they run with the initial language in place.
                gameHandler.Language = Languages.GetInitialLanguage();
                poolingHandler = PoolingHandler.Instance;
                // The qualified name is needed because inside Maki the simple name MachineHandler
                // refers to the static property, not the type.
                machineHandler = Makinom.MachineHandler.Instance;
                GameStates.SetInitialStates();
                GlobalMachines.InitGlobalMachines();
                InputKeys.Init();
                // Handlers are added to Tick in this sequence, so on a plain multicast delegate
                // audio, mouse position, input keys and the game handler update before machines,
                // GUI, fader and control each frame.
                MakiCore.Instance.Tick += audioHandler.Tick;
                MakiCore.Instance.Tick += controlHandler.UpdateMousePosition;
                MakiCore.Instance.Tick += () => InputKeys.Tick();
                MakiCore.Instance.Tick += gameHandler.Tick;
                MakiCore.Instance.Tick += fadeHandler.Tick;
                MakiCore.Instance.Tick += () => GlobalMachines.Tick();
                MakiCore.Instance.Tick += MachineHandler.Tick;
                // Machines also get late and fixed ticks, and input keys get fixed and late-fixed
                // ticks, alongside the per-frame Tick.
                MakiCore.Instance.LateTick += MachineHandler.LateTick;
                MakiCore.Instance.FixedTick += () => InputKeys.FixedTick();
                MakiCore.Instance.FixedTick += MachineHandler.FixedTick;
                MakiCore.Instance.LateFixedTick += () => InputKeys.LateFixedTick();
                MakiCore.Instance.Tick += guiHandler.Tick;
                MakiCore.Instance.Tick += screenFader.Tick;
                MakiCore.Instance.Tick += controlHandler.Tick;
                MakiCore.Instance.StateChange += type => GameStates.StateChangeEvent(type);
                // GUI here is this class's property, that is, the handler set above, not the
                // engine's GUI class. With the new UI the camera is updated now and after every
                // scene load; otherwise the handler draws on each GUI pass.
                if (GUI.IsNewUI)
                {
                    guiHandler.UpdateUICamera();
                    MakiCore.Instance.SceneLoaded += guiHandler.UpdateUICamera;
                }
                else
                {
                    MakiCore.Instance.GUITick += guiHandler.ShowGUI;
                }
                MakiCore.Instance.SceneLoaded += gameHandler.SceneLoaded;
                MakiCore.Instance.SceneLoaded += poolingHandler.SceneLoaded;
                Control.SceneChangeInfo += (inOldScene, beforeFade) => GlobalMachines.SceneChangeMachines(inOldScene, beforeFade);
                // Plugins initialize and register last, after all handlers and tick hooks exist.
                Plugins.OnInitialize();
                Plugins.Register();
            }
            else
            {
                // In the editor, an existing GUI handler is re-initialized instead of replaced,
                // and an existing game handler is cleared instead of fetched again.
                if (guiHandler == null)
                {
                    guiHandler = GUIHandler.Instance;
                    guiHandler.Init();
                }
                else
                {
                    guiHandler.Init();
                }
                if (gameHandler == null)
                {
                    gameHandler = GameHandler.Instance;
                }
                else
                {
                    gameHandler.Clear(false, false);
                }
            }
        }

        /// <summary>
        /// The Game getter fetches the game handler when missing, so the game clear always has a
        /// target. The control clear runs only when control is true.
        /// </summary>
        public static void Clear(bool control, bool initVariables, bool clearVariables)
        {
            Game.Clear(initVariables, clearVariables);
            if (control)
                Control.Clear();
        }

        // #################################
        // Static helper properties

        public static MakiCore Core => MakiCore.Instance;
        /// <summary>
        /// Lazily fetches the handler when the field is still null, for example outside play mode
        /// or before Init assigns it.
        /// </summary>
        public static GameHandler Game
        {
            get
            {
                if (Instance.gameHandler == null)
                {
                    Instance.gameHandler = GameHandler.Instance;
                }
                return Instance.gameHandler;
            }
        }
        /// <summary>
        /// Plain reads of the fields set by Init. Control, SaveGame, Audio, ScreenFader and Fade
        /// stay null unless Init ran in play mode.
        /// </summary>
        public static GUIHandler GUI => Instance.guiHandler;
        public static ControlHandler Control => Instance.controlHandler;
        public static SaveGameHandler SaveGame => Instance.saveGameHandler;
        /// <summary>
        /// Lazily fetched like Game, so pooling can be reached before or without play-mode Init.
        /// </summary>
        public static PoolingHandler Pooling
        {
            get
            {
                if (Instance.poolingHandler == null)
                {
                    Instance.poolingHandler = PoolingHandler.Instance;
                }
                return Instance.poolingHandler;
            }
        }
        public static MachineHandler MachineHandler
        {
            get
            {
                if (Instance.machineHandler == null)
                {
                    // Qualified for the same reason as in Init: the simple name would resolve to
                    // this property.
                    Instance.machineHandler = Makinom.MachineHandler.Instance;
                }
                return Instance.machineHandler;
            }
        }
        public static AudioHandler Audio => Instance.audioHandler;
        public static ScreenFader ScreenFader => Instance.screenFader;
        public static FadeHandler Fade => Instance.fadeHandler;
        /// <summary>
        /// Runs the routine on the core's handler behaviour. As with any engine coroutine, it stops
        /// when that behaviour's game object is disabled or destroyed.
        /// </summary>
        public static Coroutine StartCoroutine(IEnumerator routine) =>
            ((MonoBehaviour)Core.Handler).StartCoroutine(routine);

        public static DataHandler Data => MakiCore.Data;

        /// <summary>
        /// Each settings accessor looks the instance up through Data.Get on every call, so after
        /// Initialize reloads a project, later calls see the reloaded data.
        /// </summary>
        public static EditorSettings EditorSettings => MakiCore.Data.Get<EditorSettings>();
        public static BackupSettings Backups => MakiCore.Data.Get<BackupSettings>();

        public static string VERSION = "1.17.0";
        /// <summary>
        /// These asset paths are relative to the project root, as the engine's asset database
        /// expects.
        /// </summary>
        public static string PROJECT_PATH = "Assets/Makinom/Project.asset";
        public static string EDITOR_PATH = "Assets/Makinom/EditorData.asset";
        public static string BACKUP_PATH = "Assets/_Makinom_Project_Backups/";

        public static PluginsSettings Plugins => MakiCore.Data.Get<PluginsSettings>();

        public static GameStatesSettings GameStates => MakiCore.Data.Get<GameStatesSettings>();
        public static GameStateConditionTemplatesSettings GameStateConditionTemplates => MakiCore.Data.Get<GameStateConditionTemplatesSettings>();

        public static LanguagesSettings Languages => MakiCore.Data.Get<LanguagesSettings>();

        public static InputKeysSettings InputKeys => MakiCore.Data.Get<InputKeysSettings>();

        public static SoundTypesSettings SoundTypes => MakiCore.Data.Get<SoundTypesSettings>();
        public static SoundTemplatesSettings SoundTemplates => MakiCore.Data.Get<SoundTemplatesSettings>();

        public static PortraitTypesSettings PortraitTypes => MakiCore.Data.Get<PortraitTypesSettings>();

        public static AnimationTemplatesSettings AnimationTemplates => MakiCore.Data.Get<AnimationTemplatesSettings>();

        public static VariableConditionTemplatesSettings VariableConditionTemplates => MakiCore.Data.Get<VariableConditionTemplatesSettings>();
        public static VariableChangeTemplatesSettings VariableChangeTemplates => MakiCore.Data.Get<VariableChangeTemplatesSettings>();
        public static FormulaTypesSettings FormulaTypes => MakiCore.Data.Get<FormulaTypesSettings>();
        public static FormulasSettings Formulas => MakiCore.Data.Get<FormulasSettings>();

        public static MachineTypesSettings MachineTypes => MakiCore.Data.Get<MachineTypesSettings>();
        public static MachineTemplatesSettings MachineTemplates => MakiCore.Data.Get<MachineTemplatesSettings>();

        /// <summary>
        /// GameSettings also supplies the asset bundle settings that Init loads at play-mode
        /// startup.
        /// </summary>
        public static GameSettings GameSettings => MakiCore.Data.Get<GameSettings>();
        public static NetworkingSettings Networking => MakiCore.Data.Get<NetworkingSettings>();
        public static GameControlsSettings GameControls => MakiCore.Data.Get<GameControlsSettings>();
        public static CameraPositionsSettings CameraPositions => MakiCore.Data.Get<CameraPositionsSettings>();

        public static MusicClipsSettings MusicClips => MakiCore.Data.Get<MusicClipsSettings>();

        public static GlobalMachinesSettings GlobalMachines => MakiCore.Data.Get<GlobalMachinesSettings>();

        public static PoolsSettings Pools => MakiCore.Data.Get<PoolsSettings>();
        public static SceneObjectTypesSettings SceneObjectTypes => MakiCore.Data.Get<SceneObjectTypesSettings>();
        public static SceneObjectsSettings SceneObjects => MakiCore.Data.Get<SceneObjectsSettings>();

        public static GUILayersSettings GUILayers => MakiCore.Data.Get<GUILayersSettings>();
        public static GUILayoutsSettings GUILayouts => MakiCore.Data.Get<GUILayoutsSettings>();
        public static GUIBoxesSettings GUIBoxes => MakiCore.Data.Get<GUIBoxesSettings>();

        public static SaveGameMenuSettings SaveGameMenu => MakiCore.Data.Get<SaveGameMenuSettings>();

        /// <summary>
        /// MenuSettings provides the default screen, padding, scale mode and anchor used to build
        /// the GUI matrix in Init and Initialize.
        /// </summary>
        public static MenuSettings MenuSettings => MakiCore.Data.Get<MenuSettings>();

        public static TextCodeSettings TextCodes => MakiCore.Data.Get<TextCodeSettings>();
        /// <summary>
        /// HUDsSettings is the last type registered in Init's list, apart from PluginsSettings.
        /// </summary>
        public static HUDsSettings HUDs => MakiCore.Data.Get<HUDsSettings>();
    }
}
