/*
 * Holds the networking configuration and drives the server and client lifecycle. Starting the
 * server configures a host topology, listens, registers the server message handlers, network
 * prefabs and, when enabled, global variable sync, then notifies the machine handler. Stopping it
 * removes all players first and then undoes the handler and prefab steps (the variable sync stays
 * for a client, and sends nothing while neither side runs). StartClient creates a client, and
 * assigning it through the Client property registers the client handlers, the prefabs and, when
 * enabled, global variable sync; StopClient unregisters them again. These methods share the
 * machine handler, the handler objects and the client field. CheckVariableKey and the CanSend
 * properties answer questions for other networking code.
 */
using UnityEngine;
using UnityEngine.Networking;

using Makinom.Networking;

namespace Makinom {
    public class NetworkingSettings : BaseSettings {
        [EditorHelp("Message Type Offset", "The Makinom networking message types begin at 1000.\nIf the message types overlap with another product's message types, you can use this offset to shift Makinom's networking messages to prevent this.", "")]
        [EditorInfo("Base Settings", "Define the basic networking settings.", "")]
        public int messageTypeOffset = 0;
        
        [EditorHelp("Server IP", "Define the server IP that will be used.\nYou can use string variables if you e.g. want the player to define the IP in the running game.", "")]
        [EditorInfo(separator = true, titleLabel = "Default Connection Settings")]
        public StringValue serverIP = new StringValue("localhost");
        [EditorHelp("Server Port", "Define the server port that will be used (will be converted to an int).\nYou can use int/float variables if you e.g. want the player to define the port in the running game.", "")]
        [EditorInfo(separator = true)]
        public FloatValue serverPort = new FloatValue(7777);
        
        [EditorHelp("Max Server Connections", "The number of maximum allowed connections to the server (will be converted to an int).\nThe minimum allowed connections is 1.", "")]
        [EditorInfo(separator = true, titleLabel = "Connection Configuration")]
        public FloatValue maxServerConnections = new FloatValue(10);
        
        [EditorHelp("Start Sync Game States", "Game states will be synchronized when the client connects to the server.\nThe client will get the game states from the server.\nOnly game states that have 'Network Synchronize' enabled will be synchronized.", "")]
        [EditorInfo(separator = true, titleLabel = "Game State Synchronization")]
        public bool syncStartGameStates = true;
        [EditorHelp("Change Sync Game States", "Synchronize changes to the game states.\nWhen a game state changes, the change will be synchronized to the server and all clients.\nOnly game states that have 'Network Synchronize' enabled will be synchronized.", "")]
        [EditorInfo(endFoldout = true)]
        public bool syncChangeGameStates = true;

        [EditorInfo("Register Prefabs", "Add prefabs that will be registered for network spawning.\nOnly prefabs that are registered can be spawned in the network (i.e. on server and clients).\nPlayer prefabs and pooling prefabs will be registered automatically.", "", endFoldout = true)]
        [EditorArray(false, "Add Prefab", "Adds a prefab that will be registered.", "", "Remove", "Removes the prefab.", "", isHorizontal = true)]        
        public NetworkPrefab[] registerPrefab = new NetworkPrefab[0];
        
        [EditorHelp("Start Sync Global Variables", "Global variables will be synchronized when the client connects to the server.\nThe client will get the variable values from the server.", "")]
        [EditorInfo("Variable Synchronization", "Define if global variables will be synchronized.\nYou can optionally include or exclude defined variable keys from synchronization.", "")]
        public bool syncStartGlobalVariables = true;
        [EditorHelp("Change Sync Global Variables", "Synchronize changes to the global variables.\nWhen a global variable changes, the change will be synchronized to the server and all clients.", "")]
        public bool syncChangeGlobalVariables = true;
        [EditorHelp("Synchronize Keys", "Select  will be saved:\n- Include: Only the defind variable keys will be synchronized.\n- Exclude: All variables will be synchronized, excluding the defined variable keys.", "")]
        [EditorInfo(separator = true)]
        public InclusionType variableSelector = InclusionType.Exclude;
        [EditorHelp("Variable Key", "The key (name) of the variable that will be included/excluded.", "")]
        [EditorInfo(endFoldout = true, hideName = true, setWidth = true, fieldWidth = 400, isVariableField = true)]
        [EditorArray(false, "Add Variable", "Adds a variable to the list.", "", "Remove", "Removes the variable.", "", isHorizontal = true)]        
        public string[] syncVariableKey = new string[0];
        
        /// <summary>
        /// Receives the start and stop notifications for the server and the client from the methods
        /// below.
        /// </summary>
        NetworkMachineHandler machineHandler = new NetworkMachineHandler();
        public NetworkingSettings(ProjectAsset project) {
            LoadProject(project);
        }
        public override string Filename {
            get {
                return "networkingSettings";
            }
        }
        /// <summary>
        /// Machines class to initiate client and server communication.
        /// </summary>
        /// <value>The machines.</value>
        public NetworkMachineHandler Machines {
            get {
                return machineHandler;
            }
        }

        /// <summary>
        /// Created on first registration and kept afterwards, so every later server start registers
        /// the same handler object again.
        /// </summary>
        NetworkServerHandlers serverHandlers = null;
        /// <summary>
        /// Starts the server with the port defined in the settings.
        /// </summary>
        /// <returns><c>true</c>, if the server started successfully, <c>false</c> otherwise.</returns>
        public bool StartServer() {
            // The player's game object is the context for resolving the port value, which may come
            // from a variable.
            return StartServer((int)serverPort.GetValue(new DataCall(Maki.Game.Player.GameObject)));
        }
        /// <summary>
        /// Starts the server with the specified port.
        /// </summary>
        /// <returns><c>true</c>, if the server started successfully, <c>false</c> otherwise.</returns>
        /// <param name="port">Port.</param>
        public bool StartServer(int port) {
            // Does nothing and returns false while a server is already running. The topology is
            // configured before Listen so that the connection limit applies. Handlers, prefabs and,
            // when enabled, the global variable sync (a server sends its own changes to all
            // clients) are registered in either case, and the returned active flag tells whether
            // Listen succeeded.
            if (NetworkServer.active == false) {
                NetworkServer.Configure(CreateHostTopology((int)maxServerConnections.GetValue(new DataCall(Maki.Game.Player.GameObject))));
                NetworkServer.Listen(port);
                
                RegisterServerHandlers();
                RegisterPrefabs();
                if (syncChangeGlobalVariables) {
                    StartGlobalVariableSync();
                }
                
                machineHandler.OnStartServer();
                
                return NetworkServer.active;
            }
            return false;
        }
        /// <summary>
        /// Stops the server.
        /// </summary>
        public void StopServer() {
            if (NetworkServer.active == true) {
                // Players of every remote connection and then every local connection are destroyed
                // while those connections still exist. Null slots in the connection lists are
                // skipped.
                for (int i = 0; i < NetworkServer.connections.Count; i++) {
                    if (NetworkServer.connections[i] != null) {
                        NetworkServer.DestroyPlayersForConnection(NetworkServer.connections[i]);
                    }
                }
                for (int i = 0; i < NetworkServer.localConnections.Count; i++) {
                    if (NetworkServer.localConnections[i] != null) {
                        NetworkServer.DestroyPlayersForConnection(NetworkServer.localConnections[i]);
                    }
                }
                
                // All connections are dropped and local objects cleared only after the players are
                // gone. Handlers and prefabs are then unregistered before the shutdown and the
                // machine notification.
                NetworkServer.DisconnectAll();
                NetworkServer.ClearLocalObjects();
                
                UnregisterServerHandlers();
                
                UnregisterPrefabs();
                
                NetworkServer.Shutdown();
                
                machineHandler.OnStopServer();
            }
        }
        /// <summary>
        /// Registers the server message handlers.
        /// </summary>
        public void RegisterServerHandlers() {
            // The handler is created lazily and reused on every later registration.
            if (serverHandlers == null) {
                serverHandlers = new NetworkServerHandlers();
            }
            serverHandlers.Register();
        }
        /// <summary>
        /// Unregisters the server message handlers.
        /// </summary>
        public void UnregisterServerHandlers() {
            if (serverHandlers != null) {
                serverHandlers.Unregister();
            }
        }
        
        /// <summary>
        /// Set only through the Client property, by StartClient or by outside code. It stays null
        /// when the client comes from NetworkManager, so StartClient and StopClient act only on a
        /// client held here.
        /// </summary>
        NetworkClient client = null;
        /// <summary>
        /// Gets or sets the client.
        /// Will connect to the current NetworkManager client, if set.
        /// </summary>
        /// <value>The client.</value>
        public NetworkClient Client {
            get {
                // The NetworkManager client is returned but not stored, so it is looked up again
                // on every access while no own client is set.
                if (client == null) {
                    if (NetworkManager.singleton != null && NetworkManager.singleton.client != null) {
                        return NetworkManager.singleton.client;
                    }
                }
                return client;
            }
            set {
                // Registration runs only when a different client is assigned, and assigning the
                // same one again does nothing. Variable sync here follows the change-sync setting,
                // not the start-sync setting.
                if (client != value) {
                    client = value;
                    RegisterClientHandlers();
                    RegisterPrefabs();
                    if (syncChangeGlobalVariables) {
                        StartGlobalVariableSync();
                    }
                }
            }
        }
        
        NetworkClientCallback clientCallback = null;
        /// <summary>
        /// The class that handles the network client callback.
        /// </summary>
        /// <value>The client callback.</value>
        public NetworkClientCallback ClientCallback {
            get {
                // Created on first access. StopClient calls Clear on this same instance and does
                // not drop it.
                if (clientCallback == null) {
                    clientCallback = new NetworkClientCallback();
                }
                return clientCallback;
            }
        }
        /// <summary>
        /// Starts the client with the ip and port defined in the settings.
        /// </summary>
        public void StartClient() {
            StartClient(serverIP.GetValue(new DataCall(Maki.Game.Player.GameObject)), (int)serverPort.GetValue(new DataCall(Maki.Game.Player.GameObject)));
        }
        /// <summary>
        /// Starts the client with the specified ip and port.
        /// </summary>
        /// <param name="ip">The ip address of the server.</param>
        /// <param name="port">The port of the server.</param>
        public void StartClient(string ip, int port) {
            // Runs only when no client is held here. Assigning through the Client property
            // registers handlers, prefabs and variable sync before the connection is made. The
            // client topology allows a single connection, the one to the server.
            if (client == null) {
                Client = new NetworkClient();
                client.Configure(CreateHostTopology(1));
                client.Connect(ip, port);
                
                machineHandler.OnStartClient(client);
            }
        }
        /// <summary>
        /// Readies the client and adds a player to the client (connection must already be established).
        /// </summary>
        public void ReadyClient() {
            // Needs an established connection that is not yet ready. A player with controller id 0
            // is added only when no local player exists, so repeated calls do not add a second
            // one.
            if (client != null && client.isConnected && !client.connection.isReady) {
                ClientScene.Ready(client.connection);
                if (ClientScene.localPlayers.Count == 0) {
                    ClientScene.AddPlayer(0);
                }
            }
        }
        /// <summary>
        /// Stops the client.
        /// </summary>
        public void StopClient() {
            if (client != null) {
                // Handlers, prefabs, callbacks and variable sync are released before the client
                // objects are destroyed and the connection is closed. The field is reset to null
                // last, so StartClient can create a fresh client.
                UnregisterClientHandlers();
                
                UnregisterPrefabs();
                
                ClientCallback.Clear();
                StopGlobalVariableSync();
                
                ClientScene.DestroyAllClientObjects();
                client.Disconnect();
                client.Shutdown();
                client = null;
                
                machineHandler.OnStopClient();
            }
        }
        NetworkClientHandlers clientHandlers = null;
        /// <summary>
        /// Registers the client message handlers.
        /// </summary>
        public void RegisterClientHandlers() {
            if (clientHandlers == null) {
                clientHandlers = new NetworkClientHandlers();
            }
            clientHandlers.Register();
        }
        /// <summary>
        /// Unregisters the client message handlers.
        /// </summary>
        public void UnregisterClientHandlers() {
            if (clientHandlers != null) {
                clientHandlers.Unregister();
            }
        }
        
        NetworkVariableSyncHandler globalVariableSync = null;
        /// <summary>
        /// Starts the global variable synchronization.
        /// </summary>
        public void StartGlobalVariableSync() {
            // Registered once: a host's server and client both start it, and each change is sent
            // once.
            if (globalVariableSync == null) {
                globalVariableSync = new NetworkVariableSyncHandler();
                globalVariableSync.Register(Maki.Game.Variables);
            }
        }
        /// <summary>
        /// Stops the global variable synchronization.
        /// </summary>
        public void StopGlobalVariableSync() {
            if (globalVariableSync != null) {
                globalVariableSync.Unregister(Maki.Game.Variables);
                // The handler is dropped after unregistering, so the next start builds a new one.
                globalVariableSync = null;
            }
        }
        
        /// <summary>
        /// Registers the network prefabs.
        /// </summary>
        public void RegisterPrefabs() {
            // Registers the player prefab, the prefabs of every pool and each prefab in
            // registerPrefab. Both the server start and the client assignment call this.
            Maki.GameSettings.player.RegisterNetworking();
            for (int i = 0; i < Maki.Pools.Count; i++) {
                Maki.Pools.Get(i).RegisterNetworking();
            }
            for (int i = 0; i < registerPrefab.Length; i++) {
                registerPrefab[i].Register();
            }
        }
        /// <summary>
        /// Unregisters the network prefabs.
        /// </summary>
        public void UnregisterPrefabs() {
            // Unregisters the same prefabs in the same order as RegisterPrefabs.
            Maki.GameSettings.player.UnregisterNetworking();
            for (int i = 0; i < Maki.Pools.Count; i++) {
                Maki.Pools.Get(i).UnregisterNetworking();
            }
            for (int i = 0; i < registerPrefab.Length; i++) {
                registerPrefab[i].Unregister();
            }
        }
        /// <summary>
        /// Creates the host topology with the specified maximum connections.
        /// </summary>
        /// <returns>The host topology, based on the channel settings.</returns>
        /// <param name="maxConnections">Max connections.</param>
        HostTopology CreateHostTopology(int maxConnections) {
            ConnectionConfig config = new ConnectionConfig();
            
            // Channel ids follow the order of the AddChannel calls: channel 0 is reliable and
            // sequenced, channel 1 is unreliable.
            config.AddChannel(QosType.ReliableSequenced);
            config.AddChannel(QosType.Unreliable);
            
            // A limit below 1, such as 0, is raised to 1.
            return new HostTopology(config, Mathf.Max(1, maxConnections));
        }
        /// <summary>
        /// Checks if a variable key should be synchronized, based on the values in the settings.
        /// Returns true by default.
        /// </summary>
        /// <returns><c>true</c>, if the variable key should be synchronized, <c>false</c> otherwise.</returns>
        /// <param name="key">Key.</param>
        public bool CheckVariableKey(string key) {
            // With the keys { "hp" } under Include, "hp" gives true and "gold" gives false; under
            // Exclude the results are reversed. Any other selector value allows every key.
            if (variableSelector == InclusionType.Include) {
                for (int i = 0; i < syncVariableKey.Length; i++) {
                    if (syncVariableKey[i] == key) {
                        return true;
                    }
                }
                return false;
            }
            else if (InclusionType.Exclude == variableSelector) {
                for (int i = 0; i < syncVariableKey.Length; i++) {
                    if (syncVariableKey[i] == key) {
                        return false;
                    }
                }
                return true;
            }
            return true;
        }
        /// <summary>
        /// Gets a value indicating whether this instance can send.
        /// </summary>
        /// <value><c>true</c> if this instance can send; otherwise, <c>false</c>.</value>
        public bool CanSend {
            get {
                // && binds tighter than ||, so this is true when the client is connected or a
                // server is running. Because the Client property is used, a NetworkManager client
                // counts too.
                if (Client != null && Client.isConnected == true || NetworkServer.active == true) {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Gets a value indicating whether this instance can client send.
        /// </summary>
        /// <value><c>true</c> if this instance can client send; otherwise, <c>false</c>.</value>
        public bool CanClientSend {
            get {
                // Only the client counts here, so a running server alone gives false.
                if (Client != null && Client.isConnected == true) {
                    return true;
                }
                return false;
            }
        }
    }
}
