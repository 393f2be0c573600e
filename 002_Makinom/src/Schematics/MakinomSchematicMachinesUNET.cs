/*
 * Holds the serializable start, asset and condition settings that decide when different kinds of
 * schematic machines may run. Most classes are sets of flags, one per engine callback, plus a few
 * checks that narrow a start further. The network settings compare a reported disconnection,
 * connection error or master server event with a chosen value. The tagged settings match incoming
 * tags against a list, and the trigger settings filter the starting object by layer and by player
 * or object checks before deferring to the base class. The animation state machine settings
 * upgrade stored data in SetData, combine game state, variable and networking checks in CanStart,
 * and expose the path hash and layer checks as separate methods.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Makinom.Schematics
{
    /// <summary>
    /// Start Settings for Network Machines.
    /// </summary>
    [Serializable]
    public class NetworkMachineStartSetting : BaseMachineStartSetting
    {
        /// <summary>
        /// The start types from here through isServerInitialized map to the legacy Unity networking
        /// callbacks named in their help texts, and the title label opens their section in the
        /// editor.
        /// </summary>
        [EditorHelp("Connected To Server", "Starts on the client when you have successfully connected to a server (OnConnectedToServer).")]
        [EditorInfo(titleLabel = "Start Types")]
        public bool isConnectedToServer = false;

        [EditorHelp("Disconnected From Server", "Starts on the client when disconnected from the server (OnDisconnectedFromServer).")]
        public bool isDisconnectedFromServer = false;

        [EditorHelp("Failed To Connect", "Starts on the client when a connection attempt to the server failed (OnFailedToConnect).")]
        public bool isFailedToConnect = false;

        [EditorHelp("Master Server Event", "Starts on clients and servers when reporting events from the master server (OnMasterServerEvent).")]
        public bool isMasterServerEvent = false;

        [EditorHelp("Network Instantiate", "Starts on objects that have been network instantiated using Network.Instantiate (OnNetworkInstantiate).")]
        public bool isNetworkInstantiate = false;

        [EditorHelp("Player Connected", "Starts on the server when a new player has successfully connected (OnPlayerConnected).")]
        public bool isPlayerConnected = false;

        [EditorHelp("Player Disconnected", "Starts on the server when a player has disconnected from the server (OnPlayerDisconnected).")]
        public bool isPlayerDisconnected = false;

        [EditorHelp("Server Initialized", "Starts on the server whenever a Network.InitializeServer was invoked and has completed (OnServerInitialized).")]
        public bool isServerInitialized = false;

        /// <summary>
        /// This title label starts a separate editor section for the client-side UNET start types,
        /// apart from the legacy callbacks above.
        /// </summary>
        [EditorHelp("Client Connect", "Starts on the client when connected to a server.")]
        [EditorInfo(titleLabel = "UNET Client Start Types")]
        public bool isClientConnect = false;

        [EditorHelp("Client Disconnect", "Starts on clients when disconnected from a server.")]
        public bool isClientDisconnect = false;

        [EditorHelp("Client Error", "Starts on clients when a network error occurs.")]
        public bool isClientError = false;

        [EditorHelp("Client Not Ready", "Starts on clients when a servers tells the client it is no longer ready.")]
        public bool isClientNotReady = false;

        [EditorHelp("Client Scene Changed", "Starts on clients  when a scene has completed loaded, when the scene load was initiated by the server.")]
        public bool isClientSceneChanged = false;

        /// <summary>
        /// The server-side UNET start types begin here, under their own title label.
        /// </summary>
        [EditorHelp("Server Add Player", "Starts on the server when a client adds a new player.")]
        [EditorInfo(titleLabel = "UNET Server Start Types")]
        public bool isServerAddPlayer = false;

        [EditorHelp("Server Connect", "Starts on the server when a new client connects.")]
        public bool isServerConnect = false;

        [EditorHelp("Server Disconnect", "Starts on the server when a client disconnects.")]
        public bool isServerDisconnect = false;

        [EditorHelp("Server Error", "Starts on the server when a network error occurs for a client connection.")]
        public bool isServerError = false;

        [EditorHelp("Server Ready", "Starts on the server when a client is ready.")]
        public bool isServerReady = false;

        [EditorHelp("Server Remove Player", "Starts on the server when a client removes a player.")]
        public bool isServerRemovePlayer = false;

        [EditorHelp("Server Scene Changed", "Starts on the server when a scene is completed loaded, when the scene load was initiated by the server with ServerChangeScene().")]
        public bool isServerSceneChanged = false;

        /// <summary>
        /// The start and stop flags for client and server form the last group of start types,
        /// before the optional refinements below.
        /// </summary>
        [EditorHelp("Start Client", "Starts when the client is started.")]
        [EditorInfo(titleLabel = "UNET Start Types")]
        public bool isStartClient = false;

        [EditorHelp("Start Server", "Starts when a server is started (including starting a host).")]
        public bool isStartServer = false;

        [EditorHelp("Stop Client", "Starts when a client is stopped.")]
        public bool isStopClient = false;

        [EditorHelp("Stop Server", "Starts when a server is stopped (including stopping a host).")]
        public bool isStopServer = false;

        /// <summary>
        /// This is an optional refinement of isDisconnectedFromServer. CheckDisconnection reads
        /// this flag and compares against disconnectionType only when it is set.
        /// </summary>
        [EditorHelp("Check Disconnection", "Check the reason for disconnecting from the server.")]
        [EditorInfo(separator = true, titleLabel = "Disconnected From Server")]
        [EditorLayout("isDisconnectedFromServer", true)]
        public bool checkDisconnectionType = false;

        /// <summary>
        /// The default LostConnection matters only once checkDisconnectionType is on; with checking
        /// off, the chosen value is ignored.
        /// </summary>
        [EditorHelp("Disconnection Type", "Select the disconnection type that will be checked for.")]
        [EditorLayout("checkDisconnectionType", true, endCheckGroup = true, endGroups = 2)]
        public NetworkDisconnection disconnectionType = NetworkDisconnection.LostConnection;

        /// <summary>
        /// This flag is grouped under isFailedToConnect together with the connection error check
        /// below, and the layout attribute ties the group to that start type being enabled.
        /// </summary>
        [EditorHelp("Master Server", "Failed to connect to master server.\nUses 'OnFailedToConnectToMasterServer' instead of 'OnFailedToConnect'.")]
        [EditorInfo(separator = true, titleLabel = "Failed to Connect")]
        [EditorLayout("isFailedToConnect", true)]
        public bool masterServer = false;

        [EditorHelp("Check Connection Error", "Check the connection error that occured.")]
        public bool checkConnectionError = false;

        /// <summary>
        /// With checking enabled, the default NoError means CheckConnectionError passes only an
        /// error equal to NoError until another value is selected.
        /// </summary>
        [EditorHelp("Connection Error", "Select the connection error that will be checked for.")]
        [EditorLayout("checkConnectionError", true, endCheckGroup = true, endGroups = 2)]
        public NetworkConnectionError connectionError = NetworkConnectionError.NoError;

        [EditorHelp("Check Server Event", "Check the type of the master server event.")]
        [EditorInfo(separator = true, titleLabel = "Master Server Event")]
        [EditorLayout("isMasterServerEvent", true)]
        public bool checkMSEvent = false;

        /// <summary>
        /// CheckMasterServerEvent compares against this value only while checkMSEvent is set, so
        /// the default RegistrationFailedGameName is just the initial selection.
        /// </summary>
        [EditorHelp("Master Server Event", "Select the master server event that will be checked for.")]
        [EditorLayout("checkMSEvent", true, endCheckGroup = true, endGroups = 2)]
        public MasterServerEvent masterServerEvent = MasterServerEvent.RegistrationFailedGameName;

        /// <summary>
        /// Check for disconnection.
        /// </summary>
        public bool CheckDisconnection(NetworkDisconnection type)
        {
            // A disabled check accepts every disconnection type, and an enabled one needs an exact
            // match. For example, with disconnectionType LostConnection, a reported LostConnection
            // passes and any other value fails.
            if(checkDisconnectionType)
                return disconnectionType == type;
            else return true;
        }

        /// <summary>
        /// Check for connection error.
        /// </summary>
        public bool CheckConnectionError(NetworkConnectionError error)
        {
            // This follows the same pattern as CheckDisconnection: without checkConnectionError
            // every error passes, otherwise only the error equal to connectionError does.
            if(checkConnectionError)
                return connectionError == error;
            else return true;
        }

        /// <summary>
        /// Check for master server event.
        /// </summary>
        public bool CheckMasterServerEvent(MasterServerEvent evt)
        {
            // Without checkMSEvent all master server events pass; with it, only the event equal to
            // masterServerEvent does.
            if(checkMSEvent)
                return masterServerEvent == evt;
            else return true;
        }
    }

    /// <summary>
    /// Start settings for Render Machines.
    /// </summary>
    [Serializable]
    public class RenderMachineStartSetting : BaseMachineStartSetting
    {
        /// <summary>
        /// There is one flag per rendering or visibility callback, and the class adds no checks of
        /// its own beyond what BaseMachineStartSetting provides.
        /// </summary>
        [EditorHelp("Became Invisible", "Starts when the machine's game object is no longer visible by any camera (OnBecameInvisible).")]
        [EditorInfo(titleLabel = "Start Types")]
        public bool isBecameInvisible = false;

        [EditorHelp("Became Visible", "Starts when the machine's game object became visible by any camera (OnBecameVisible).")]
        public bool isBecameVisible = false;

        [EditorHelp("Pre Render", "Starts before a camera starts rendering the scene (OnPreRender, only on cameras).")]
        public bool isPreRender = false;

        [EditorHelp("Post Render", "Starts after a camera finished rendering the scene (OnPostRender, only on cameras).")]
        public bool isPostRender = false;

        [EditorHelp("Pre Cull", "Starts before the camera culls the scene (OnPreCull).")]
        public bool isPreCull = false;

        [EditorHelp("Will Render Object", "Starts once for each camera the object is visible in during culling (OnWillRenderObject).")]
        public bool isWillRenderObject = false;

        [EditorHelp("Render Object", "Starts after the camera has rendered the scene (OnRenderObject).\nThis is similar to 'Post Render', but is called on all game objects, not only the camera")]
        public bool isRenderObject = false;
    }

    /// <summary>
    /// Start settings for Tagged Machines.
    /// </summary>
    [Serializable]
    public class TaggedMachineStartSetting : BaseMachineStartSetting
    {
        /// <summary>
        /// These are the tags that may start the machine. An empty array, the default, makes
        /// ContainsTag always false, so every CheckTags call then fails.
        /// </summary>
        [EditorHelp("Starting Tag", "Define the tag that can start this machine.")]
        [EditorArray(false, "Add Starting Tag", "Adds a tag that can start this machine.", "", "Remove", "Removes this tag.", "", isHorizontal = true)]
        public string[] startTag = new string[0];

        /// <summary>
        /// Contains interacting tag.
        /// </summary>
        public bool ContainsTag(string tag)
        {
            // The loop is a linear scan with ordinal string equality. Duplicates in startTag are
            // harmless because the first match returns.
            for(int tagIndex = 0; tagIndex < startTag.Length; ++tagIndex)
            {
                if(startTag[tagIndex] == tag)
                    return true;
            }

            // This line is reached only when no entry matched, including when startTag is empty.
            return false;
        }

        /// <summary>
        /// Check tags.
        /// </summary>
        public bool CheckTags(string[] tags, Needed needed)
        {
            // An empty tags array fails in every needed mode, even All, because the final true is
            // only reachable inside this branch.
            if(tags.Length > 0)
            {
                // For All, the loop fails on the first tag that is not in startTag; for any other
                // mode it succeeds on the first tag that is. Example: with startTag {"A","B"} and
                // tags {"B","C"}, OneOf returns true at "B", while All passes "B" and returns
                // false at "C".
                for(int tagsIndex = 0; tagsIndex < tags.Length; ++tagsIndex)
                {
                    if(ContainsTag(tags[tagsIndex]))
                    {
                        if(Needed.All != needed)
                            return true;
                    }
                    else if(needed == Needed.All)
                        return false;
                }

                // Only All reaches this point with a positive result, since getting here means no
                // tag was missing. Other modes fall through to false because none of their tags
                // matched.
                if(needed == Needed.All)
                    return true;
            }

            // This false covers both an empty tags array and a non-All mode in which no tag
            // matched.
            return false;
        }

        /// <summary>
        /// Check tags.
        /// </summary>
        public bool CheckTags(List<string> tags, Needed needed)
        {
            // This List overload uses the same logic as the array version, and an empty list
            // likewise fails in every mode.
            if(tags.Count > 0)
            {
                for(int tagsIndex = 0; tagsIndex < tags.Count; ++tagsIndex)
                {
                    if(ContainsTag(tags[tagsIndex]))
                    {
                        if(Needed.All != needed)
                            return true;
                    }
                    else if(needed == Needed.All)
                        return false;
                }

                // Every listed tag was found in startTag, so All succeeds. Duplicates in tags are
                // each checked again but do not change the outcome.
                if(needed == Needed.All)
                    return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Start Settings for Tick Machines.
    /// </summary>
    [Serializable]
    public class TickMachineStartSetting : BaseMachineStartSetting
    {
        /// <summary>
        /// Each flag selects one of Update, LateUpdate or FixedUpdate, and the class holds no
        /// further logic beyond its base.
        /// </summary>
        [EditorHelp("Update", "Starts every frame (Update).")]
        [EditorInfo(titleLabel = "Start Types")]
        public bool isUpdate = false;

        [EditorHelp("Late Update", "Starts every frame after all 'Update' have been started (LateUpdate).\nBest used for game mechanics like camera controls, since the player position should already be updated at this point.")]
        public bool isLateUpdate = false;

        [EditorHelp("Fixed Update", "Starts every fixed framerate frame (FixedUpdate).\nBest used for physic related game mechanics, e.g. moving game objects using rigidbody components")]
        public bool isFixedUpdate = false;
    }

    /// <summary>
    /// Start settings for Trigger Machines.
    /// </summary>
    [Serializable]
    public class TriggerMachineStartSetting : BaseMachineStartSetting
    {
        /// <summary>
        /// The enter, stay and exit flags each cover both the 3D and the 2D trigger callbacks named
        /// in their help texts.
        /// </summary>
        [EditorHelp("Trigger Enter", "Starts when a game object enters the machine's trigger (OnTriggerEnter, OnTriggerEnter2D).")]
        [EditorInfo(titleLabel = "Start Types")]
        public bool isTriggerEnter = false;

        [EditorHelp("Trigger Stay", "Starts while a game object stays in the machine's trigger (OnTriggerStay, OnTriggerStay2D).")]
        public bool isTriggerStay = false;

        [EditorHelp("Trigger Exit", "Starts when an object leaves the machine's trigger (OnTriggerExit, OnTriggerExit2D).")]
        public bool isTriggerExit = false;

        /// <summary>
        /// The starting-object options from here to startObjectCheck sit in one foldout, which the
        /// end-foldout marker on startObjectCheck closes.
        /// </summary>
        [EditorHelp("Start By Collider", "This machine can be started by colliders (i.e. collider component with 'Is Trigger' disabled).")]
        [EditorInfo("Starting Objects", "Optionally use conditions on the starting object, e.g. only start by root or start by other objects than the player.", foldoutDefault = false)]
        public bool startByCollider = true;

        [EditorHelp("Start By Trigger", "This machine can be started by triggers (i.e. collider component with 'Is Trigger' enabled).")]
        public bool startByTrigger = true;

        [EditorHelp("Start By Root", "This machine will only be started when the root object of the starting object causes the trigger event.")]
        public bool startByRoot = false;

        /// <summary>
        /// CheckStartObject reads this flag. When it is false, only the current player object may
        /// start the machine; when it is true, the player test is replaced by the startObjectCheck
        /// checks.
        /// </summary>
        [EditorHelp("Start By Other", "This machine can be started by other objects than the player.")]
        public bool startByOther = false;

        /// <summary>
        /// This value is passed to MachineStartObjectCheck.CheckObject to combine the checks below,
        /// and it matters only while startByOther is set.
        /// </summary>
        [EditorHelp("Needed", "Either all or only one check must be valid.")]
        [EditorLayout("startByOther", true)]
        public Needed needed = Needed.OneOf;

        /// <summary>
        /// CheckStartObject evaluates these checks only when startByOther is true; otherwise the
        /// array is not read.
        /// </summary>
        [EditorArray(true, "Add Check", "Adds a check to determine if the object can start this machine.", "", "Remove", "Removes this check.", "")]
        [EditorInfo(endFoldout = true)]
        [EditorLayout(endCheckGroup = true, autoInit = true)]
        public MachineStartObjectCheck[] startObjectCheck = new MachineStartObjectCheck[0];

        [EditorHelp("Limit Layers", "Limit the layers that can start this machine.")]
        [EditorInfo("Layer Limitation", "Optionally limit the layers that can start the machine.", foldoutDefault = false)]
        public bool limitLayers = false;

        /// <summary>
        /// A value of -1 sets all 32 bits, so even with limitLayers on, every layer passes until
        /// layers are deselected.
        /// </summary>
        [EditorHelp("Layer Mask", "Select the layers that can interact with this machine.")]
        [EditorInfo(endFoldout = true)]
        [EditorLayout("limitLayers", true, endCheckGroup = true)]
        public LayerMask layerMask = new LayerMask() { value = -1 };

        /// <summary>
        /// Can machine start.
        /// </summary>
        public override bool CanStart(Behaviours.BaseMachineComponent machine, GameObject startingObject)
        {
            // CheckStartObject runs first and && short-circuits, so the base class checks are
            // skipped for objects filtered out here.
            return CheckStartObject(startingObject) && base.CanStart(machine, startingObject);
        }

        /// <summary>
        /// Check starting object.
        /// </summary>
        private bool CheckStartObject(GameObject startingObject)
        {
            // Both conditions must hold. The layer test shifts a 1 to the object's layer bit and
            // masks it: layer 8 gives 1 << 8 = 256, which passes only if bit 8 is set in
            // layerMask.value, and the layer is not read when limitLayers is off. The object test
            // then either requires identity with Maki.Game.Player.GameObject or, with
            // startByOther, hands the object, needed and startObjectCheck to
            // MachineStartObjectCheck.CheckObject.
            return (!limitLayers || ((layerMask.value & (1 << startingObject.layer)) != 0)) &&
                ((!startByOther && startingObject == Maki.Game.Player.GameObject) ||
                (startByOther && MachineStartObjectCheck.CheckObject(startingObject, needed, startObjectCheck)));
        }
    }

    /// <summary>
    /// Start settings for Animation State Machines.
    /// </summary>
    public class AnimationStateMachineStartSetting : BaseData
    {
        /// <summary>
        /// These are flags for the animator state machine behaviour callbacks. Unlike the other
        /// start settings here, this class derives from BaseData and gets its start checks from its
        /// own CanStart below.
        /// </summary>
        [EditorHelp("State Machine Enter", "Starts when first transitioning into the state's state machine (OnStateMachineEnter).")]
        [EditorInfo(titleLabel = "Start Types")]
        public bool isStateMachineEnter = false;

        [EditorHelp("State Machine Exit", "Starts when transitioning into another state machine, i.e. leaving the state's state machine (OnStateMachineExit).")]
        public bool isStateMachineExit = false;

        [EditorHelp("State Enter", "Starts when first entering this state (OnStateEnter).")]
        public bool isStateEnter = false;

        [EditorHelp("State Exit", "Starts when exiting this state (OnStateExit).")]
        public bool isStateExit = false;

        [EditorHelp("State IK", "Starts before updating the internal IK system of an animator (OnStateIK).")]
        public bool isStateIK = false;

        [EditorHelp("State Move", "Starts each frame after state machines and animations have been evaluated, but before IK (OnStateMove).")]
        public bool isStateMove = false;

        [EditorHelp("State Update", "Starts each update frame while playing the state, except first and last frame (OnStateUpdate).")]
        public bool isStateUpdate = false;

        /// <summary>
        /// Path hash checking is offered when at least one of state machine enter or exit is
        /// flagged, and checkLayerIndex below is its else branch for the plain state callbacks.
        /// SetData follows the same split.
        /// </summary>
        [EditorHelp("Check Path Hash", "Check the state machine's full path hash.")]
        [EditorInfo(separator = true, titleLabel = "Check Path Hash")]
        [EditorLayout(new[] { "isStateMachineEnter", "isStateMachineExit" }, new object[] { true, true }, needed = Needed.Atleast)]
        public bool checkPathHash = false;

        /// <summary>
        /// CheckPathHash reads this value only when checkPathHash is set.
        /// </summary>
        [EditorHelp("Check Type", "The check is valid if the path hash is equal, not equal, less or greater than the defined value.\nRange inclusive checks if the path hash is between two defined values, including the values.\nRange exclusive checks if the path hash is between two defined values, excluding the values.\nApproximately checks if the path hash is similar to the defined value.")]
        [EditorLayout("checkPathHash", true, endCheckGroup = true, autoInit = true)]
        public ValueCheck pathHashCheck;

        [EditorHelp("Check Layer Index", "Check the index of the layer the animation state.\nIf 'State Machine Enter' or 'State Machine Exit' start type is used, this will check the state machine path hash.")]
        [EditorInfo(separator = true, titleLabel = "Check Layer Index")]
        [EditorLayout(elseCheckGroup = true)]
        public bool checkLayerIndex = false;

        /// <summary>
        /// CheckLayer compares the layer index against this value, and only while checkLayerIndex
        /// is set.
        /// </summary>
        [EditorHelp("Check Type", "The check is valid if the layer index is equal, not equal, less or greater than the defined value.\nRange inclusive checks if the layer index is between two defined values, including the values.\nRange exclusive checks if the layer index is between two defined values, excluding the values.\nApproximately checks if the layer index is similar to the defined value.")]
        [EditorLayout("checkLayerIndex", true, endCheckGroup = true, endGroups = 2, autoInit = true)]
        public ValueCheck layerCheck;

        /// <summary>
        /// CanStart passes this value unchanged to NetworkHelper.CheckNetworkActive, and Ignore is
        /// the default.
        /// </summary>
        [EditorHelp("Check Network Active", "Select if server or client must be active:\n- Ignore: No check.\n- None: Neither server nor client must be active.\n- Client: The client must be active (server is ignored).\n- Client Only: Only client must be active (server must be inactive).\n- Client Connected: The client must be active and connected to a server (server is ignored).\n- Client Only Connected: The client must be active and connected to a server (server must be inactive).\n- Server: The server must be active (client is ignored).\n- Server Only: Only the server must be active (client must be inactive.\n- Both: Server and client must be active.")]
        [EditorInfo(separator = true, titleLabel = "Networking Conditions")]
        public NetworkActiveCheck networkActiveCheck = NetworkActiveCheck.Ignore;

        /// <summary>
        /// CanStart passes this value, together with the machine object, to
        /// NetworkHelper.CheckGameObject.
        /// </summary>
        [EditorHelp("Check Machine Object", "Check the machine object for UNET networking conditions:\n- None: No check.\n- Has Authority: The machine object must be the authoritative version of the object in the distributed network application.\n- Is Local Player: The machine object must represent the player in the local application.\n- Is Client: Running as a client and the machine object was spawned by a server.\n- Is Server: Running as a server which spawned the machine object.")]
        public NetworkObjectCheckType networkingMachineObject = NetworkObjectCheckType.None;

        /// <summary>
        /// When this is false, CanStart never touches gameStates, because the negated &amp;&amp;
        /// short-circuits.
        /// </summary>
        [EditorHelp("Check Game States", "Check if game states are active or inactive.")]
        [EditorInfo(separator = true, titleLabel = "Game States")]
        public bool checkGameStates = false;

        [EditorLayout("checkGameStates", true, endCheckGroup = true, autoInit = true)]
        public GameStateCondition gameStates;

        /// <summary>
        /// Sets the data.
        /// </summary>
        public override void SetData(DataObject data)
        {
            // Base data is applied first, so the flags read below already hold the loaded values.
            base.SetData(data);

            // This runs only for stored data that holds an int under the pathHashCheck key, and
            // only in the state machine enter or exit case where path hash checking applies. The
            // fresh ValueCheck replaces whatever base.SetData assigned.
            if((isStateMachineEnter || isStateMachineExit) && checkPathHash && data.Contains<int>("pathHashCheck"))
            {
                pathHashCheck = new ValueCheck();
                // The three keys named here are the ones read from data for this upgrade, so they
                // must match the stored names.
                pathHashCheck.UpgradeFloatValue(data, "pathHashCheck", "pathHashValue", "pathHashValue2");
            }

            // This mirrors the path hash upgrade for the plain state callbacks. It runs only when
            // neither state machine start type is set, matching the else group that shows
            // checkLayerIndex.
            if(!(isStateMachineEnter || isStateMachineExit) && checkLayerIndex && data.Contains<int>("layerCheck"))
            {
                layerCheck = new ValueCheck();
                // As with the path hash, the layer keys must match those in the stored data.
                layerCheck.UpgradeFloatValue(data, "layerCheck", "layerValue", "layerValue2");
            }
        }

        /// <summary>
        /// Can animation state machine start.
        /// </summary>
        public bool CanStart(Behaviours.AnimationStateMachineComponent machine, GameObject machineObject)
        {
            // All four conditions must pass, and they are evaluated left to right with
            // short-circuiting: game states (only when checkGameStates is set), the machine's
            // variable check on machineObject, the required network activity, and the object's
            // networking condition. A failure stops the later checks from running.
            return !(checkGameStates && !gameStates.Check()) && machine.CheckVariables(machineObject) &&
                Networking.NetworkHelper.CheckNetworkActive(networkActiveCheck) && Networking.NetworkHelper.CheckGameObject(machineObject, networkingMachineObject);
        }

        /// <summary>
        /// Check the provided path hash, i.e. if this state machine is supported.
        /// </summary>
        public bool CheckPathHash(DataCall call, int pathHash)
        {
            // With checkPathHash off, every hash is accepted and pathHashCheck is not read.
            // Otherwise, the ValueCheck compares pathHash, with call passed along.
            return !checkPathHash || pathHashCheck.Check(pathHash, call);
        }

        /// <summary>
        /// Check the provided layer index, i.e. if this layer state or layer state machine is supported.
        /// </summary>
        public bool CheckLayer(DataCall call, int layerIndex)
        {
            // With checkLayerIndex off, every layer index is accepted and layerCheck is not read.
            // Otherwise, layerCheck compares layerIndex, with call passed along.
            return !checkLayerIndex || layerCheck.Check(layerIndex, call);
        }
    }

    /// <summary>
    /// Asset settings for Animation State Machines.
    /// </summary>
    [Serializable]
    public class AnimationStateMachineAssetSetting : BaseData
    {
        [EditorHelp("Schematic Asset", "Select the schematic asset that will be used.")]
        public global::MakinomSchematicAsset schematicAsset;

        /// <summary>
        /// Single is the default, so without a change the machine cannot overlap with a running
        /// instance of itself.
        /// </summary>
        [EditorHelp("Execution Type", "Select how this machine will be executed:\n- Single: The machine can be executed once at the same time, i.e. it can't be executed again while it's already running.\n- Multi: The machine can be executed multiple times at the same time.\n- Blocking: The machine can be executed once at the same time, other 'Blocking' machines can't be executed while this machine is running.")]
        public MachineExecutionType executionType = MachineExecutionType.Single;

        [EditorHelp("Update Type", "Select in which frame update function this machine will be updated.")]
        public MachineUpdateType updateType = MachineUpdateType.Update;

        [EditorHelp("Machine Type", "Select the type of the machine.\nThe machine type can be used to display different 'Interaction' HUDs.")]
        [EditorInfo(DataType.MachineType)]
        public int machineTypeID = 0;

        /// <summary>
        /// This flag gates the priority field below, which the layout attribute shows only while it
        /// is true.
        /// </summary>
        [EditorHelp("Set Priority", "Set a priority for this machine.")]
        public bool setPriority = false;

        [EditorHelp("Priority", "TThe priority of this machine.\nThe priority of machines decides which machine will be performed before other machines.\nPriority machines are sorted descending by their priority, i.e. the highest priority number will be the first machine to execute.")]
        [EditorLayout("setPriority", true, endCheckGroup = true)]
        public int priority = 0;

        /// <summary>
        /// The start and end delays default to 0, which means no wait before starting or ending.
        /// </summary>
        [EditorHelp("Start Delay Time (s)", "The time in seconds before starting the machine.")]
        [EditorInfo(separator = true, titleLabel = "Wait Time Settings")]
        public float startDelayTime = 0;

        [EditorHelp("End Delay Time (s)", "The time in seconds before ending the machine.")]
        public float endDelayTime = 0;

        [EditorHelp("Auto Stop", "Automatically stop the machine if the start requirements (e.g. game state conditions) aren't valid any longer.")]
        [EditorInfo(separator = true, titleLabel = "Auto Stop Machine")]
        public bool autoStop = false;

        /// <summary>
        /// The limit attribute bounds this value below at 0, where 0 means a check each frame, and
        /// the field matters only while autoStop is on.
        /// </summary>
        [EditorHelp("Check Time (s)", "The time in seconds between auto stop checks.\nA check time of 0 will check each frame.")]
        [EditorLimit(0, false)]
        [EditorLayout("autoStop", true, endCheckGroup = true)]
        public float autoStopCheckTime = 0;

        /// <summary>
        /// The field initializer creates the instance, so a freshly constructed setting already has
        /// an InputID.
        /// </summary>
        [EditorInfo(separator = true, titleLabel = "Input ID")]
        public InputID inputID = new InputID();
    }

    /// <summary>
    /// Condition settings for Animation State Machines.
    /// </summary>
    [Serializable]
    public class AnimationStateMachineConditionSetting : BaseData
    {
        /// <summary>
        /// This flag is paired with variableCondition below through the layout attribute, which
        /// ties the condition to this flag being true.
        /// </summary>
        [EditorHelp("Check Variables", "Use variable conditions to determine if the machine can start.")]
        public bool checkVariables = false;

        [EditorInfo(separator = true)]
        [EditorLayout("checkVariables", true, endCheckGroup = true, autoInit = true)]
        public VariableCondition variableCondition;
    }
}
