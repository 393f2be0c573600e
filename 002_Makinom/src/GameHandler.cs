/*
 * Holds the single game-wide state object: global and per-object variables, selected data, terrain
 * changes, grids, a stored scene, pause, freeze and time-scale counters, game time, language and
 * save-related settings. Callers reach it through the lazily created Instance, whose constructor
 * runs Init, which in turn calls Clear to seed initial variables and reset counters. Each frame,
 * Tick advances game time unless time is paused, then ticks the interaction and timer handlers.
 * SaveGame and LoadGame turn this state into a DataObject and back, with each section gated by
 * options in Maki.SaveGameMenu. Pausing, freezing and time scaling are counters or stacks, so
 * calls must be paired to undo each other.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace Makinom
{
    /// <summary>
    /// Singleton: the only constructor is private, so instances come from the Instance property.
    /// </summary>
    public class GameHandler : ISaveData
    {
        /// <summary>
        /// Registers itself as the instance before calling Init, so code reached from Init that
        /// reads Instance gets this object instead of building a second one.
        /// </summary>
        private GameHandler()
        {
            // prevent duplicate instances
            if (instance != null)
            {
                // A second construction logs and is left uninitialised; the stored instance stays
                // the first one.
                Debug.LogError("You can't create two instances of GameHandler!");
            }
            else
            {
                instance = this;
                Init();
            }
        }

        /// <summary>
        /// Lazily builds the singleton with a double-checked lock, so the constructor runs at most
        /// once even if two threads race on the first access.
        /// </summary>
        public static GameHandler Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (instanceLock)
                    {
                        if (instance == null)
                        {
                            // The result is discarded because the constructor itself assigns the
                            // static instance field.
                            new GameHandler();
                        }
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Resets game state; the two flags control whether variables and selected data are wiped
        /// and whether the initial variables from the game settings are applied afterwards.
        /// </summary>
        public void Clear(bool initVariables, bool clearVariables)
        {
            // Variables are only touched while the application is playing; in the editor this
            // method only resets handlers, counters and blocked states.
            if (Application.isPlaying)
            {
                if (clearVariables)
                {
                    variableHandler.Clear();
                    objectVariables.Clear();
                    selectedData.Clear();
                    objectSelectedData.Clear();
                }
                // Runs after the clear, so with both flags set the variable store holds exactly
                // the configured initial values.
                if (initVariables)
                {
                    // set initial values
                    Maki.GameSettings.initialVariables.SetVariables(variableHandler, new DataCall((GameObject)null));
                }
            }

            // clear game objects
            if (interactionHandler != null)
            {
                // Handlers may still be null when Init ran outside play mode, hence the null
                // checks.
                interactionHandler.Clear();
            }
            if (playerHandler != null)
            {
                playerHandler.Clear();
            }
            if (timersHandler != null)
            {
                timersHandler.Clear();
            }
            // A new dictionary is assigned instead of clearing the old one, so any previously
            // returned dictionary reference is no longer the live one.
            terrainChanges = new Dictionary<string, TerrainDataChanges>();

            // clear private members
            gameTime = 0;
            // Pause, time-pause and freeze counters drop to zero directly, without going through
            // PauseGame or FreezeTime, so no pause events are fired and Unity's time scale stack
            // is not popped.
            pauseGame = 0;
            pauseTime = 0;
            timeScale = 1;
            freezeCount = 0;
            // Grids and the two time-scale stacks are not reset here; grids are emptied in
            // SceneLoaded.
            storedScene = null;

            // reset unblocked inputs and hud
            for (int i = 0; i < Maki.InputKeys.Count; i++)
            {
                // Unblocks every input key so no block survives into a new or reloaded game;
                // LoadGame can then re-apply saved blocks.
                Maki.InputKeys.Get(i).Blocked = false;
            }
            for (int i = 0; i < Maki.HUDs.Count; i++)
            {
                HUDSetting hs = Maki.HUDs.Get(i);
                hs.Blocked = false;
                // HUDs are unblocked and their toggle state returned to the initial one.
                hs.SetInitialToggleState();
            }
        }


        /// <summary>
        /// Creates fresh variable and selected-data stores, fetches the three handler singletons
        /// only in play mode, then runs a full Clear with initial variables applied.
        /// </summary>
        public void Init()
        {
            // These two are replaced on every Init call, unlike the handlers, which are kept once
            // set.
            variableHandler = new VariableHandler();
            selectedData = new SelectedDataHandler();
            if (Application.isPlaying)
            {
                if (interactionHandler == null)
                {
                    interactionHandler = InteractionHandler.Instance;
                }
                if (playerHandler == null)
                {
                    playerHandler = PlayerHandler.Instance;
                }
                if (timersHandler == null)
                {
                    timersHandler = TimersHandler.Instance;
                }
            }
            Clear(true, true);
        }

        /// <summary>
        /// Only a flag; NewGame sets it true and StopGame false, and SceneLoaded reads it to decide
        /// whether to register the camera.
        /// </summary>
        public bool Running
        {
            get { return gameRunning; }
            set { gameRunning = value; }
        }

        /// <summary>
        /// Falls back to Camera.main whenever the cached camera is null, which also covers a
        /// destroyed camera because Unity objects compare equal to null once destroyed.
        /// </summary>
        public Camera Camera
        {
            get
            {
                if (mainCamera == null)
                {
                    mainCamera = Camera.main;
                }
                return mainCamera;
            }
            set { mainCamera = value; }
        }

        /// <summary>
        /// Setting the same value does nothing; a real change optionally persists the ID to
        /// PlayerPrefs under "languageID", notifies the save system and recreates the HUDs.
        /// </summary>
        public int Language
        {
            get { return languageID; }
            set { 
                if (languageID != value)
                {
                    languageID = value;
                    if (Maki.SaveGameMenu.storeOptionLanguage)
                    {
                        PlayerPrefs.SetInt("languageID", languageID);
                    }
                    Maki.SaveGame.FilesChanged();
                    Maki.GUI.RecreateHUDs();
                }
            }
        }

        public int AutoSaveSlot
        {
            get { return autoSaveSlot; }
            set { autoSaveSlot = value; }
        }

        /// <summary>
        /// Negative values are clamped to zero; there is no upper limit.
        /// </summary>
        public int TextSpeed
        {
            get { return textSpeed; }
            set
            {
                textSpeed = value;
                if (textSpeed < 0)
                {
                    textSpeed = 0;
                }
            }
        }

        /// <summary>
        /// Pausing is a counter, so nested pauses need matching unpauses: pause, pause, unpause
        /// leaves the count at 1 and the game still paused. Control blocking and the pause or
        /// continue event only fire when the paused state actually flips, and the optional
        /// time-pause and freeze counters are stepped in the same direction.
        /// </summary>
        public void PauseGame(bool pause, bool setPauseTime, bool setFreezePause)
        {
            bool was = Paused;
            pauseGame += pause ? 1 : -1;
            if (pauseGame < 0)
            {
                // Extra unpause calls are absorbed at zero, so an unbalanced unpause cannot make a
                // later pause ineffective.
                pauseGame = 0;
            }
            if (was != Paused)
            {
                // Adds or removes one control block per transition, matching the one event fired
                // per transition.
                Maki.Control.SetBlockControl(Paused ? 1 : -1, true);
                Maki.Core.FireStateChange(Paused ? GameStateChangeType.GamePause : GameStateChangeType.GameContinue);
            }
            if (setPauseTime)
            {
                PauseTime(pause);
            }
            if (setFreezePause)
            {
                FreezeTime(pause);
            }
        }

        public bool Paused
        {
            get { return pauseGame > 0; }
        }

        /// <summary>
        /// Freezing is also a counter. Worked trace from Unity scale 1: freeze pushes 1 and sets 0;
        /// a second freeze sees the scale already 0 so nothing is pushed; the first unfreeze leaves
        /// count 1 and changes nothing; the second reaches 0 and pops 1 back.
        /// </summary>
        public void FreezeTime(bool freeze)
        {
            freezeCount += freeze ? 1 : -1;
            if (freezeCount < 0)
            {
                freezeCount = 0;
            }
            if (freezeCount > 0)
            {
                UnityTimeScale = 0;
            }
            else
            {
                // Any call that leaves the count at zero pops the Unity scale stack if it holds
                // anything.
                ResetUnityTimeScale();
            }
        }

        /// <summary>
        /// Counter that only stops game-time accumulation in Tick; it does not affect any scale.
        /// </summary>
        public void PauseTime(bool pause)
        {
            pauseTime += pause ? 1 : -1;
            if (pauseTime < 0)
            {
                pauseTime = 0;
            }
        }

        public bool TimePaused
        {
            get { return pauseTime > 0; }
        }

        public float GameTime
        {
            get { return gameTime; }
            set { gameTime = value; }
        }

        /// <summary>
        /// Formats the current accumulated game time.
        /// </summary>
        public string GetTimeString()
        {
            return GetTimeString(gameTime);
        }

        /// <summary>
        /// Splits seconds into hours, minutes and seconds with truncation; 3725.9 gives 1 hour,
        /// then 125.9 gives 2 minutes, then 5 seconds, so "1:02:05". Hours are not padded and can
        /// exceed two digits.
        /// </summary>
        public string GetTimeString(float t)
        {
            int hours = (int)(t / 3600f);
            t -= hours * 3600;
            int mins = (int)(t / 60f);
            t -= mins * 60;
            int secs = (int)t;
            string ts = hours.ToString() + ":";
            if (mins < 10) ts += "0";
            ts += mins.ToString() + ":";
            if (secs < 10) ts += "0";
            ts += secs.ToString();
            return ts;
        }

        /// <summary>
        /// Game-side scale, separate from Unity's Time.timeScale; it reads as 0 whenever a freeze
        /// is active.
        /// </summary>
        public float TimeScale
        {
            get { return freezeCount > 0 ? 0 : timeScale; }
            set {
                // The previous value is pushed only on a real change, so ResetTimeScale undoes one
                // effective change. Negatives are clamped to 0 after the push.
                if (timeScale != value)
                {
                    timeScaleStack.Push(timeScale);
                    timeScale = value;
                    if (timeScale < 0)
                    {
                        timeScale = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Restores the last pushed scale; with an empty stack the current scale stays as it is.
        /// </summary>
        public void ResetTimeScale()
        {
            if (timeScaleStack.Count > 0)
            {
                timeScale = timeScaleStack.Pop();
            }
        }

        // unity's time scale

        public float UnityTimeScale
        {
            get { return Time.timeScale; }
            set
            {
                // Same push-on-change pattern as TimeScale, but applied to Unity's global
                // Time.timeScale, which also slows physics and Time.deltaTime.
                if (Time.timeScale != value)
                {
                    unityTimeScaleStack.Push(Time.timeScale);
                    Time.timeScale = value;
                }
            }
        }

        /// <summary>
        /// Pops back the previous Unity scale; FreezeTime relies on this to undo the zero it set.
        /// </summary>
        public void ResetUnityTimeScale()
        {
            if (unityTimeScaleStack.Count > 0)
            {
                Time.timeScale = unityTimeScaleStack.Pop();
            }
        }

        /// <summary>
        /// Time.deltaTime is already scaled by Unity's Time.timeScale and is then multiplied by the
        /// game scale, so a game scale of 0.5 under Unity scale 2 yields the unscaled frame time.
        /// </summary>
        public float DeltaTime
        {
            get { return Time.deltaTime * TimeScale; }
        }

        /// <summary>
        /// Clears through Maki first, then notifies plugins and fires the NewGame event, and only
        /// after that marks the game as running.
        /// </summary>
        public void NewGame(bool initVariables)
        {
            Maki.Clear(false, initVariables, initVariables);

            // plugin new game
            Maki.Plugins.OnNewGame();
            Maki.Core.FireStateChange(GameStateChangeType.NewGame);
            Running = true;
        }

        /// <summary>
        /// Here the running flag is cleared before the GameOver event fires, the reverse of
        /// NewGame's order.
        /// </summary>
        public void StopGame(bool initVariables)
        {
            Maki.Clear(true, initVariables, initVariables);
            Maki.Game.Running = false;
            Maki.Core.FireStateChange(GameStateChangeType.GameOver);
        }

        public VariableHandler Variables
        {
            get { return variableHandler; }
        }

        public SelectedDataHandler SelectedData
        {
            get { return selectedData; }
        }

        public InteractionHandler Interactions
        {
            get { return interactionHandler; }
        }

        public PlayerHandler Player
        {
            get { return playerHandler; }
        }

        public TimersHandler Timers
        {
            get { return timersHandler; }
        }

        /// <summary>
        /// Checks without creating; GetObjectVariables would add an entry as a side effect.
        /// </summary>
        public bool ObjectVariablesExist(string id)
        {
            return objectVariables.ContainsKey(id);
        }

        /// <summary>
        /// Returns the stored handler for the ID, creating and storing it on first use. When object
        /// variables are set to SaveOption.None, a fresh unstored handler is returned each call, so
        /// nothing written to it is kept.
        /// </summary>
        public VariableHandler GetObjectVariables(string id)
        {
            if (Maki.SaveGameMenu.objectVariableOption != SaveOption.None)
            {
                VariableHandler ch;
                if (!objectVariables.TryGetValue(id, out ch))
                {
                    ch = new VariableHandler();
                    objectVariables.Add(id, ch);
                }
                return ch;
            }
            else
            {
                return new VariableHandler();
            }
        }

        public bool ObjectSelectedDataExist(string id)
        {
            return objectSelectedData.ContainsKey(id);
        }

        /// <summary>
        /// Unlike object variables, selected data per ID is always created and stored, regardless
        /// of save options.
        /// </summary>
        public SelectedDataHandler GetObjectSelectedData(string id)
        {
            SelectedDataHandler ch;
            if (!objectSelectedData.TryGetValue(id, out ch))
            {
                ch = new SelectedDataHandler();
                objectSelectedData.Add(id, ch);
            }
            return ch;
        }

        /// <summary>
        /// Returns null when terrain changes are set to SaveOption.None, so callers must check
        /// before use.
        /// </summary>
        public TerrainDataChanges GetTerrainChanges(string id)
        {
            if (Maki.SaveGameMenu.terrainChangesOption != SaveOption.None)
            {
                TerrainDataChanges ch;
                if (!terrainChanges.TryGetValue(id, out ch))
                {
                    ch = new TerrainDataChanges();
                    terrainChanges.Add(id, ch);
                }
                return ch;
            }
            return null;
        }

        /// <summary>
        /// Grids live only for the current scene; SceneLoaded empties this dictionary.
        /// </summary>
        private readonly Dictionary<string, GameObjectGrid> grids = new Dictionary<string, GameObjectGrid>();

        public bool HasGrid(string key)
        {
            return grids.ContainsKey(key);
        }

        /// <summary>
        /// Adds or overwrites, so the last grid set for a key wins.
        /// </summary>
        public void SetGrid(string key, GameObjectGrid grid)
        {
            if (grids.ContainsKey(key))
            {
                grids[key] = grid;
            }
            else
            {
                grids.Add(key, grid);
            }
        }

        /// <summary>
        /// Returns null for an unknown key.
        /// </summary>
        public GameObjectGrid GetGrid(string key)
        {
            GameObjectGrid grid;
            if (grids.TryGetValue(key, out grid))
            {
                return grid;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Unknown keys are ignored.
        /// </summary>
        public void RemoveGrid(string key)
        {
            if (grids.ContainsKey(key))
            {
                grids.Remove(key);
            }
        }

        /// <summary>
        /// Records the active scene's name and, when the player object exists, its position, Euler
        /// rotation and local scale; without a player object only the scene name is recorded.
        /// </summary>
        public void StoreScene()
        {
            // The -1 is passed as given to the SceneTarget constructor.
            storedScene = new SceneTarget(SceneManager.GetActiveScene().name, -1);
            if (playerHandler.GameObject != null)
            {
                storedScene.positionType = SceneTargetType.Position;
                storedScene.position = playerHandler.GameObject.transform.position;
                storedScene.rotation = playerHandler.GameObject.transform.eulerAngles;
                storedScene.scale = playerHandler.GameObject.transform.localScale;
            }
        }

        /// <summary>
        /// Null when nothing was stored, after ClearStoredScene, or after Clear.
        /// </summary>
        public SceneTarget GetStoredScene()
        {
            return storedScene;
        }

        public void ClearStoredScene()
        {
            storedScene = null;
        }

        // scene loaded

        public void SceneLoaded()
        {
            // find camera
            mainCamera = Camera.main;

            // clear gui
            Maki.GUI.ClearCursor();

            // clear game objects
            Maki.Game.Interactions.Clear();

            // clear grids
            grids.Clear();

            // add the camera to the game controls if the game is running
            if (Maki.Game.Running)
            {
                // The camera is only registered as a control placement when the game is running
                // and a main camera was found; interactions and grids were already cleared above.
                if (mainCamera != null)
                {
                    Maki.GameControls.controlSettings.Add(mainCamera.gameObject, ControlPlaceType.Camera);
                }
            }
        }

        /// <summary>
        /// Per-frame update; requires Init to have run in play mode, since both handlers are used
        /// without null checks.
        /// </summary>
        public void Tick()
        {
            // Game time grows by Maki.Core.GUIDeltaTime while time is not paused; the game pause
            // counter alone does not stop it.
            if (!TimePaused)
            {
                // update game time
                gameTime += Maki.Core.GUIDeltaTime;
            }

            // refresh all the visible game objects
            interactionHandler.Tick(Camera);

            // refresh timers, check if they should fire
            timersHandler.Tick();
        }

        /// <summary>
        /// Builds the save DataObject; language and auto-save slot are always written, and the
        /// other sections depend on options in Maki.SaveGameMenu.
        /// </summary>
        public DataObject SaveGame()
        {
            DataObject data = new DataObject();

            data.Set<int>("language", languageID);
            data.Set<int>("autoSaveSlot", autoSaveSlot);
            if (Maki.SaveGameMenu.saveTime)
            {
                data.Set<float>("time", gameTime);
            }

            data.Set<DataObject>("variables", variableHandler.SaveGame());

            // Object variables and terrain changes are written only for SaveOption.Save, not
            // merely for any option other than None, each as a nested DataObject keyed by ID.
            if (SaveOption.Save == Maki.SaveGameMenu.objectVariableOption)
            {
                DataObject objVars = new DataObject();
                foreach (KeyValuePair<string, VariableHandler> pair in objectVariables)
                {
                    objVars.Set<DataObject>(pair.Key, pair.Value.SaveGame());
                }
                data.Set<DataObject>("objectVariables", objVars);
            }

            if (SaveOption.Save == Maki.SaveGameMenu.terrainChangesOption)
            {
                DataObject tcData = new DataObject();
                foreach (KeyValuePair<string, TerrainDataChanges> pair in terrainChanges)
                {
                    tcData.Set<DataObject>(pair.Key, pair.Value.SaveGame());
                }
                data.Set<DataObject>("terrainChanges", tcData);
            }

            // store the scene where the player is in
            if (storedScene != null)
            {
                data.Set<DataObject>("storedScene", storedScene.SaveGame());
            }

            if (Maki.SaveGameMenu.saveBlockStates)
            {
                // Blocked input keys and HUDs are saved as lists of their indices; an empty list
                // is not written at all.
                List<int> blocked = new List<int>();
                for (int i = 0; i < Maki.InputKeys.Count; i++)
                {
                    if (Maki.InputKeys.Get(i).Blocked)
                    {
                        blocked.Add(i);
                    }
                }
                if (blocked.Count > 0)
                {
                    data.Set<int>("blockedInputKeys", blocked.ToArray());
                }

                // The same list is reused for HUDs after clearing out the input key indices.
                blocked.Clear();
                for (int i = 0; i < Maki.HUDs.Count; i++)
                {
                    if (Maki.HUDs.Get(i).Blocked)
                    {
                        blocked.Add(i);
                    }
                }
                if (blocked.Count > 0)
                {
                    data.Set<int>("blockedHUDs", blocked.ToArray());
                }
            }

            if (Maki.SaveGameMenu.saveInputID)
            {
                data.Set<int>("inputID", Maki.Control.InputID);
            }

            return data;
        }

        /// <summary>
        /// Reads a save back into this object; object variables are replaced with a fresh
        /// dictionary even when data is null.
        /// </summary>
        public void LoadGame(DataObject data)
        {
            objectVariables = new Dictionary<string, VariableHandler>();
            if (data != null)
            {
                data.Get<int>("language", ref languageID);
                data.Get<int>("autoSaveSlot", ref autoSaveSlot);

                // Audio settings are only loaded when the save contains a music volume entry.
                if (data.Contains<float>("musicVolume"))
                {
                    Maki.Audio.LoadGame(data);
                }

                if (Maki.SaveGameMenu.saveTime)
                {
                    data.Get<float>("time", ref gameTime);
                }

                // Loads into the existing global variable store rather than a new one.
                variableHandler.LoadGame(data.GetFile("variables"));

                if (SaveOption.Save == Maki.SaveGameMenu.objectVariableOption)
                {
                    DataObject objVarsData = data.GetFile("objectVariables");
                    if (objVarsData != null)
                    {
                        Dictionary<string, DataObject> objVarsStrings = objVarsData.GetData<DataObject>(typeof(DataObject));
                        if (objVarsStrings != null && objVarsStrings.Count > 0)
                        {
                            foreach (KeyValuePair<string, DataObject> pair in objVarsStrings)
                            {
                                VariableHandler vh = new VariableHandler();
                                vh.LoadGame(pair.Value);
                                // Each saved ID gets a newly built handler filled from its
                                // DataObject.
                                objectVariables.Add(pair.Key, vh);
                            }
                        }
                    }
                }

                // Loaded terrain entries are added into the existing dictionary, which this method
                // does not reset; Clear does that.
                if (SaveOption.Save == Maki.SaveGameMenu.terrainChangesOption)
                {
                    DataObject tcData = data.GetFile("terrainChanges");
                    if (tcData != null)
                    {
                        Dictionary<string, DataObject> tcStrings = tcData.GetData<DataObject>(typeof(DataObject));
                        if (tcStrings != null && tcStrings.Count > 0)
                        {
                            foreach (KeyValuePair<string, DataObject> pair in tcStrings)
                            {
                                TerrainDataChanges tdc = new TerrainDataChanges();
                                tdc.LoadGame(pair.Value);
                                terrainChanges.Add(pair.Key, tdc);
                            }
                        }
                    }
                }

                DataObject scene = data.GetFile("storedScene");
                if (scene != null)
                {
                    // The stored scene is only replaced when the save holds one; otherwise the
                    // current value stays.
                    storedScene = new SceneTarget();
                    storedScene.LoadGame(scene);
                }

                if (Maki.SaveGameMenu.saveBlockStates)
                {
                    int[] blocked = null;
                    data.Get<int>("blockedInputKeys", out blocked);
                    if (blocked != null)
                    {
                        for (int i = 0; i < blocked.Length; i++)
                        {
                            // Indices outside the current key or HUD counts are skipped. Loading
                            // only sets blocks; items not listed keep their current state.
                            if (blocked[i] >= 0 && blocked[i] < Maki.InputKeys.Count)
                            {
                                Maki.InputKeys.Get(blocked[i]).Blocked = true;
                            }
                        }
                    }

                    blocked = null;
                    data.Get<int>("blockedHUDs", out blocked);
                    if (blocked != null)
                    {
                        for (int i = 0; i < blocked.Length; i++)
                        {
                            if (blocked[i] >= 0 && blocked[i] < Maki.HUDs.Count)
                            {
                                Maki.HUDs.Get(blocked[i]).Blocked = true;
                            }
                        }
                    }
                }

                if (Maki.SaveGameMenu.saveInputID)
                {
                    // The current input ID serves as the default, so a save without an input ID
                    // entry leaves it unchanged.
                    int gdID = Maki.Control.InputID;
                    data.Get<int>("inputID", ref gdID);
                    Maki.Control.InputID = gdID;
                }
            }
        }


        // real members

        private static object instanceLock = new object();
        /// <summary>
        /// Set by the constructor and read by Instance.
        /// </summary>
        private static GameHandler instance;
        private bool gameRunning = false;
        private Camera mainCamera;

        // store variables here, including the default variables
        private VariableHandler variableHandler;

        // store the game object variables here
        private Dictionary<string, VariableHandler> objectVariables = new Dictionary<string, VariableHandler>();

        // store selected data
        private SelectedDataHandler selectedData;

        // store game object selected data
        private Dictionary<string, SelectedDataHandler> objectSelectedData = new Dictionary<string, SelectedDataHandler>();

        // store terrain changes here
        private Dictionary<string, TerrainDataChanges> terrainChanges = new Dictionary<string, TerrainDataChanges>();

        // interaction handler
        private InteractionHandler interactionHandler;

        // player handler
        private PlayerHandler playerHandler;

        // timers handler
        private TimersHandler timersHandler;

        // stored level
        private SceneTarget storedScene;

        // various timers for the game
        private int pauseGame = 0;
        /// <summary>
        /// Counter stepped by PauseTime; while above zero Tick stops adding to gameTime.
        /// </summary>
        private int pauseTime = 0;
        private float gameTime = 0.0f;
        private float timeScale = 1.0f;
        /// <summary>
        /// Freeze counter; while above zero, TimeScale reads 0 and Unity's time scale is held at 0.
        /// </summary>
        private int freezeCount = 0;
        /// <summary>
        /// Previous Unity time scales, pushed by UnityTimeScale on change and popped by
        /// ResetUnityTimeScale.
        /// </summary>
        private Stack<float> unityTimeScaleStack = new Stack<float>();
        /// <summary>
        /// Previous game time scales, pushed by the TimeScale setter on change and popped by
        /// ResetTimeScale.
        /// </summary>
        private Stack<float> timeScaleStack = new Stack<float>();

        // language setting
        private int languageID = 0;

        // auto save save slot
        private int autoSaveSlot = 0;

        // text speed
        private int textSpeed = 1;
    }
}
