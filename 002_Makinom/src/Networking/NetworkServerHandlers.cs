/*
 * Routes messages that arrive at the UNET server to handler methods and passes their effects on to
 * clients. Register binds each built-in and custom message type to a private handler, and
 * Unregister removes the same set and resets the tagged-machine state. Most handlers read the
 * typed message and let it apply itself on the server. They then forward it to the other clients
 * through SendToAllExcept, and send an acknowledgement back to the sender when the message carries
 * a non-negative callbackID. Tagged machines are built up over several messages, keyed by a
 * server-issued ID, and stay in taggedMachines until they are started or their owning connection
 * disconnects.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.NetworkSystem;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace Makinom.Networking
{
    /// <summary>
    /// The handlers are bound as delegates to this instance, so the tagged-machine table they share
    /// belongs to the instance whose Register bound them.
    /// </summary>
    public class NetworkServerHandlers
    {
        /// <summary>
        /// Tagged machines still being assembled, keyed by the ID issued in TaggedMachineID. An
        /// entry lasts until StartTaggedMachine consumes it, its owning connection disconnects, or
        /// Unregister clears the table.
        /// </summary>
        private Dictionary<int, NetworkTaggedMachine> taggedMachines = new Dictionary<int, NetworkTaggedMachine>();
        /// <summary>
        /// Last tagged-machine ID handed out; -1 means none, so the next request gets 0. It drops
        /// back to -1 whenever the table empties. For example, if IDs 0, 1 and 2 are issued and all
        /// three start, the next request gets 0 again; if 0 is still pending, the next request gets
        /// 3, so a new ID never matches a key still in the table.
        /// </summary>
        private int highestTaggedMachine = -1;

        public NetworkServerHandlers()
        {
        }

        /// <summary>
        /// Sends one message to every connected client except the given connection ID. The handlers
        /// use it to pass a change on to every client except the one that sent it, so the sender
        /// does not receive its own request back.
        /// </summary>
        public void SendToAllExcept(int connectionID, short msgType, MessageBase message)
        {
            for (var i = 0; i < NetworkServer.connections.Count; i++)
            {
                var conn = NetworkServer.connections[i];
                // Slots in NetworkServer.connections can be null, so they are skipped along with
                // the excluded connection; each remaining client is addressed by its connectionId.
                if (conn != null && conn.connectionId != connectionID)
                {
                    NetworkServer.SendToClient(conn.connectionId, msgType, message);
                }
            }
        }

        /// <summary>
        /// Binds every message type this server understands to its handler. The list must stay in
        /// step with Unregister: a type added here but not there keeps its handler bound to this
        /// instance after shutdown.
        /// </summary>
        public void Register()
        {
            NetworkServer.RegisterHandler(MsgType.Connect, OnConnect);
            NetworkServer.RegisterHandler(MsgType.Disconnect, OnDisconnect);
            NetworkServer.RegisterHandler(MsgType.Error, OnError);
            NetworkServer.RegisterHandler(MsgType.Ready, OnReady);
            NetworkServer.RegisterHandler(MsgType.AddPlayer, OnAddPlayer);
            NetworkServer.RegisterHandler(MsgType.RemovePlayer, OnRemovePlayer);
            NetworkServer.RegisterHandler(MsgType.Scene, OnSceneChanged);

            // Requests from clients that change scene objects: spawning, player assignment,
            // destruction, activation and mounting.
            NetworkServer.RegisterHandler(NetMsgType.SpawnPlayer, SpawnPlayer);
            NetworkServer.RegisterHandler(NetMsgType.SetPlayer, SetPlayer);
            NetworkServer.RegisterHandler(NetMsgType.SpawnPrefab, SpawnPrefab);
            NetworkServer.RegisterHandler(NetMsgType.SpawnAndMountPrefab, SpawnAndMountPrefab);
            NetworkServer.RegisterHandler(NetMsgType.DestroyGameObject, DestroyGameObject);
            NetworkServer.RegisterHandler(NetMsgType.ActivateGameObject, ActivateGameObject);
            NetworkServer.RegisterHandler(NetMsgType.Mount, Mount);
            NetworkServer.RegisterHandler(NetMsgType.Unmount, Unmount);

            NetworkServer.RegisterHandler(NetMsgType.SetClientNotReady, SetClientNotReady);

            // Game-state, scene and server-control requests follow, then variable and
            // tagged-machine messages.
            NetworkServer.RegisterHandler(NetMsgType.GetGameState, GetGameState);
            NetworkServer.RegisterHandler(NetMsgType.GameStateChanged, GameStateChanged);

            NetworkServer.RegisterHandler(NetMsgType.GetServerScene, GetServerScene);
            NetworkServer.RegisterHandler(NetMsgType.SceneChange, SceneChange);

            NetworkServer.RegisterHandler(NetMsgType.StopServer, StopServer);
            NetworkServer.RegisterHandler(NetMsgType.DisconnectAll, DisconnectAll);

            //Global variable stuff
            NetworkServer.RegisterHandler(NetMsgType.StringVariable, StringVariable);
            NetworkServer.RegisterHandler(NetMsgType.BoolVariable, BoolVariable);
            NetworkServer.RegisterHandler(NetMsgType.IntVariable, IntVariable);
            NetworkServer.RegisterHandler(NetMsgType.FloatVariable, FloatVariable);
            NetworkServer.RegisterHandler(NetMsgType.Vector3Variable, Vector3Variable);
            NetworkServer.RegisterHandler(NetMsgType.RemoveVariable, RemoveVariable);
            NetworkServer.RegisterHandler(NetMsgType.StringVariableList, StringVariableList);
            NetworkServer.RegisterHandler(NetMsgType.BoolVariableList, BoolVariableList);
            NetworkServer.RegisterHandler(NetMsgType.IntVariableList, IntVariableList);
            NetworkServer.RegisterHandler(NetMsgType.FloatVariableList, FloatVariableList);
            NetworkServer.RegisterHandler(NetMsgType.Vector3VariableList, Vector3VariableList);
            NetworkServer.RegisterHandler(NetMsgType.RemoveVariableList, RemoveVariableList);
            NetworkServer.RegisterHandler(NetMsgType.VariableSync, VariableSync);
            NetworkServer.RegisterHandler(NetMsgType.GetVariable, GetVariable);
            NetworkServer.RegisterHandler(NetMsgType.GetVariableList, GetVariableList);

            //Tagged machines
            NetworkServer.RegisterHandler(NetMsgType.TaggedMachineID, TaggedMachineID);
            NetworkServer.RegisterHandler(NetMsgType.TaggedMachineObject, TaggedMachineObject);
            NetworkServer.RegisterHandler(NetMsgType.TaggedStartingObject, TaggedStartingObject);
            NetworkServer.RegisterHandler(NetMsgType.TaggedMachineVariable, TaggedMachineVariable);
            NetworkServer.RegisterHandler(NetMsgType.TaggedMachineTag, TaggedMachineTag);
            NetworkServer.RegisterHandler(NetMsgType.StartTaggedMachine, StartTaggedMachine);
        }

        /// <summary>
        /// Removes the same message types Register added, in the same groups. It then drops every
        /// pending tagged machine and resets the ID counter, so a later Register issues IDs from 0
        /// again.
        /// </summary>
        public void Unregister()
        {
            NetworkServer.UnregisterHandler(MsgType.Connect);
            NetworkServer.UnregisterHandler(MsgType.Disconnect);
            NetworkServer.UnregisterHandler(MsgType.Error);
            NetworkServer.UnregisterHandler(MsgType.Ready);
            NetworkServer.UnregisterHandler(MsgType.AddPlayer);
            NetworkServer.UnregisterHandler(MsgType.RemovePlayer);
            NetworkServer.UnregisterHandler(MsgType.Scene);

            NetworkServer.UnregisterHandler(NetMsgType.SpawnPlayer);
            NetworkServer.UnregisterHandler(NetMsgType.SetPlayer);
            NetworkServer.UnregisterHandler(NetMsgType.SpawnPrefab);
            NetworkServer.UnregisterHandler(NetMsgType.SpawnAndMountPrefab);
            NetworkServer.UnregisterHandler(NetMsgType.DestroyGameObject);
            NetworkServer.UnregisterHandler(NetMsgType.ActivateGameObject);
            NetworkServer.UnregisterHandler(NetMsgType.Mount);
            NetworkServer.UnregisterHandler(NetMsgType.Unmount);

            NetworkServer.UnregisterHandler(NetMsgType.SetClientNotReady);

            NetworkServer.UnregisterHandler(NetMsgType.GetGameState);
            NetworkServer.UnregisterHandler(NetMsgType.GameStateChanged);

            NetworkServer.UnregisterHandler(NetMsgType.GetServerScene);
            NetworkServer.UnregisterHandler(NetMsgType.SceneChange);

            NetworkServer.UnregisterHandler(NetMsgType.StopServer);
            NetworkServer.UnregisterHandler(NetMsgType.DisconnectAll);

            //Global variable stuff
            NetworkServer.UnregisterHandler(NetMsgType.StringVariable);
            NetworkServer.UnregisterHandler(NetMsgType.BoolVariable);
            NetworkServer.UnregisterHandler(NetMsgType.IntVariable);
            NetworkServer.UnregisterHandler(NetMsgType.FloatVariable);
            NetworkServer.UnregisterHandler(NetMsgType.Vector3Variable);
            NetworkServer.UnregisterHandler(NetMsgType.RemoveVariable);
            NetworkServer.UnregisterHandler(NetMsgType.StringVariableList);
            NetworkServer.UnregisterHandler(NetMsgType.BoolVariableList);
            NetworkServer.UnregisterHandler(NetMsgType.IntVariableList);
            NetworkServer.UnregisterHandler(NetMsgType.FloatVariableList);
            NetworkServer.UnregisterHandler(NetMsgType.Vector3VariableList);
            NetworkServer.UnregisterHandler(NetMsgType.RemoveVariableList);
            NetworkServer.UnregisterHandler(NetMsgType.VariableSync);
            NetworkServer.UnregisterHandler(NetMsgType.GetVariable);
            NetworkServer.UnregisterHandler(NetMsgType.GetVariableList);

            //Tagged machine
            NetworkServer.UnregisterHandler(NetMsgType.TaggedMachineID);
            NetworkServer.UnregisterHandler(NetMsgType.TaggedMachineObject);
            NetworkServer.UnregisterHandler(NetMsgType.TaggedStartingObject);
            NetworkServer.UnregisterHandler(NetMsgType.TaggedMachineVariable);
            NetworkServer.UnregisterHandler(NetMsgType.TaggedMachineTag);
            NetworkServer.UnregisterHandler(NetMsgType.StartTaggedMachine);

            // Pending machines are discarded without being started.
            taggedMachines.Clear();
            highestTaggedMachine = -1;
        }

        #region UNET_EVENTS
        /// <summary>
        /// Brings a newly connected client up to date before the machine layer hears of it. A
        /// game-state sync goes first when syncStartGameStates is set, then every global variable
        /// message when syncStartGlobalVariables is set, and OnServerConnect runs last. Everything
        /// here is sent to the new connection only.
        /// </summary>
        void OnConnect(NetworkMessage netMsg)
        {
            if (Maki.Networking.syncStartGameStates) //If the game is syncing the start game states make sure to send them now
            {
                NetworkServer.SendToClient(netMsg.conn.connectionId, NetMsgType.GameStateSync, new GameStateSyncNetMsg()); //Send a game state sync
            }

            if (Maki.Networking.syncStartGlobalVariables)
            {
                // GetNetworkSync returns pairs of message type and message, so each variable is
                // sent under the type ID paired with it rather than under one fixed type.
                var variables = Maki.Game.Variables.GetNetworkSync();
                for (var i = 0; i < variables.Count; i++) //For all variables
                {
                    NetworkServer.SendToClient(netMsg.conn.connectionId, variables[i].Key, variables[i].Value); //Send variables.
                }
            }

            Maki.Networking.Machines.OnServerConnect(netMsg.conn);
        }

        /// <summary>
        /// Cleans up after a client leaves. Its players are destroyed first, then the machine layer
        /// is told, and then every tagged machine that connection requested but never started is
        /// dropped.
        /// </summary>
        void OnDisconnect(NetworkMessage netMsg)
        {
            NetworkServer.DestroyPlayersForConnection(netMsg.conn); //Remove player on disconnect.

            Maki.Networking.Machines.OnServerDisconnect(netMsg.conn);

            // Matching keys are collected first and removed in a second loop, because removing
            // entries from a Dictionary while enumerating it throws InvalidOperationException.
            var staleIDs = new List<int>();
            foreach (var pair in taggedMachines)
            {
                if (pair.Value.ConnectionID == netMsg.conn.connectionId)
                {
                    staleIDs.Add(pair.Key);
                }
            }
            for (var i = 0; i < staleIDs.Count; i++)
            {
                taggedMachines.Remove(staleIDs[i]);
            }
            // Same reset rule as in StartTaggedMachine: IDs restart at 0 only when nothing is
            // pending, so a new ID cannot clash with a surviving entry.
            if (taggedMachines.Count == 0)
            {
                highestTaggedMachine = -1;
            }
        }

        /// <summary>
        /// Passes the connection's error code to the machine layer; a message that does not read as
        /// an ErrorMessage is ignored.
        /// </summary>
        void OnError(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<ErrorMessage>();
            if (msg != null)
            {
                Maki.Networking.Machines.OnServerError(netMsg.conn, msg.errorCode);
            }
        }

        /// <summary>
        /// The connection is marked ready on the server before OnServerReady runs, so machine code
        /// triggered by that event already sees the client as ready.
        /// </summary>
        void OnReady(NetworkMessage netMsg)
        {
            NetworkServer.SetClientReady(netMsg.conn);
            Maki.Networking.Machines.OnServerReady(netMsg.conn);
        }

        /// <summary>
        /// Only the playerControllerId from the request is passed on; creating the player object is
        /// left to OnServerAddPlayer.
        /// </summary>
        void OnAddPlayer(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<AddPlayerMessage>();
            if (msg != null)
            {
                Maki.Networking.Machines.OnServerAddPlayer(netMsg.conn, msg.playerControllerId);
            }
        }

        /// <summary>
        /// Looks up the connection's player controller with the requested ID, stopping at the first
        /// match.
        /// </summary>
        void OnRemovePlayer(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<RemovePlayerMessage>();
            if (msg != null)
            {
                PlayerController playerController = null;
                for (var i = 0; i < netMsg.conn.playerControllers.Count; i++) //For all player controllers
                {
                    if (netMsg.conn.playerControllers[i].playerControllerId == msg.playerControllerId) //If the ID matches
                    {
                        playerController = netMsg.conn.playerControllers[i]; //This is the player controller
                        break;
                    }
                }

                // playerController is still null when no controller on the connection has the
                // requested ID, and OnServerRemovePlayer is called with null in that case.
                Maki.Networking.Machines.OnServerRemovePlayer(netMsg.conn, playerController);
            }
        }

        /// <summary>
        /// The message body is not read; the event alone is passed to the machine layer.
        /// </summary>
        void OnSceneChanged(NetworkMessage netMsg)
        {
            Maki.Networking.Machines.OnServerSceneChanged();
        }
        #endregion

        #region NetMsgType_Event
        /// <summary>
        /// Only this handler and SetPlayer check the connection for null before use. The spawning
        /// itself is done by the message using the sender's connection.
        /// </summary>
        void SpawnPlayer(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<SpawnPlayerNetMsg>();
            if (msg != null && netMsg.conn != null) //If a connection exists
            {
                msg.Spawn(netMsg.conn); //Attempt to spawn the player
            }
        }

        /// <summary>
        /// The message decides which player object is assigned, given the sender's connection.
        /// </summary>
        void SetPlayer(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<SetPlayerNetMsg>();
            if (msg != null && netMsg.conn != null) //If a connection exists
            {
                msg.SetPlayer(netMsg.conn); //Attempt to set the player
            }
        }

        /// <summary>
        /// Spawns on the server with the sender's connection passed along. Nothing is sent to other
        /// clients from here.
        /// </summary>
        void SpawnPrefab(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<SpawnPrefabNetMsg>();
            if (msg != null)
            {
                msg.Spawn(netMsg.conn); //Spawn
            }
        }

        /// <summary>
        /// Same flow as SpawnPrefab; the mounting step lives in the message's Spawn.
        /// </summary>
        void SpawnAndMountPrefab(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<SpawnAndMountPrefabNetMsg>();
            if (msg != null)
            {
                msg.Spawn(netMsg.conn); //Spawn
            }
        }

        /// <summary>
        /// Destroys on the server only; no connection is passed and nothing is sent from this
        /// handler.
        /// </summary>
        void DestroyGameObject(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<DestroyGameObjectNetMsg>();
            if (msg != null)
            {
                msg.Destroy(); //Destroy.
            }
        }

        /// <summary>
        /// Applies the change on the server and then uses SendToAll rather than SendToAllExcept, so
        /// the sender also receives its own request back along with every other client. Mount and
        /// Unmount follow the same pattern.
        /// </summary>
        void ActivateGameObject(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<ActivateGameObjectNetMsg>();
            if (msg != null)
            {
                msg.Activate(); //Activate
                NetworkServer.SendToAll(NetMsgType.ActivateGameObject, msg); //Tell all to activate
            }
        }

        /// <summary>
        /// Mounts on the server, then sends the same message to all clients, including the sender.
        /// </summary>
        void Mount(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<MountNetMsg>();
            if (msg != null)
            {
                msg.Mount(); //Mount
                NetworkServer.SendToAll(NetMsgType.Mount, msg); //Tell all to mount
            }
        }

        /// <summary>
        /// Unmounts on the server, then sends the same message to all clients, including the
        /// sender.
        /// </summary>
        void Unmount(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<UnmountNetMsg>();
            if (msg != null)
            {
                msg.Unmount(); //Unmount
                NetworkServer.SendToAll(NetMsgType.Unmount, msg); //Tell all to unmount
            }
        }

        /// <summary>
        /// The message works out which client to mark not ready, given the sender's connection.
        /// </summary>
        void SetClientNotReady(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<SetClientNotReadyNetMsg>();
            if (msg != null)
            {
                msg.SetNotReady(netMsg.conn); //Set not ready
            }
        }

        /// <summary>
        /// Replies only to the requester with the state built by GetResponse. When callbackID is
        /// non-negative, GameStatesSynced follows as a second message; a callbackID of -1, for
        /// example, gets the state but no acknowledgement.
        /// </summary>
        void GetGameState(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<GetGameStateNetMsg>();

            if (msg != null)
            {
                NetworkServer.SendToClient(netMsg.conn.connectionId, NetMsgType.GameStateSync, msg.GetResponse()); //Send state to client

                if (msg.callbackID >= 0) //If a callback exists
                {
                    NetworkServer.SendToClient(netMsg.conn.connectionId, NetMsgType.GameStatesSynced, new CallbackNetMsg(msg.callbackID)); //Tell client we synced
                }
            }
        }

        /// <summary>
        /// Applies the new game state on the server, passes the same message to every other client,
        /// and acknowledges the sender last. The sender is left out of the relay, while its
        /// callback still fires through GameStatesSynced.
        /// </summary>
        void GameStateChanged(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<GameStateChangedNetMsg>();

            if (msg != null)
            {
                msg.Change(); //Change the game state.

                SendToAllExcept(netMsg.conn.connectionId, NetMsgType.GameStateChanged, msg); //Tell all to change too

                if (msg.callbackID >= 0) //If a callback exists
                {
                    NetworkServer.SendToClient(netMsg.conn.connectionId, NetMsgType.GameStatesSynced, new CallbackNetMsg(msg.callbackID)); //Tell client we synced
                }
            }
        }

        /// <summary>
        /// Answers under the same GetServerScene type with the active scene's name and the
        /// request's callbackID echoed back, so the client can match the reply to its request. No
        /// separate acknowledgement is sent.
        /// </summary>
        void GetServerScene(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<CallbackNetMsg>();

            if (msg != null)
            {
                NetworkServer.SendToClient(netMsg.conn.connectionId, NetMsgType.GetServerScene, new CallbackStringNetMsg(SceneManager.GetActiveScene().name, msg.callbackID)); //Send scene to client
            }
        }

        /// <summary>
        /// Scene loading is left to the message; this handler sends nothing to clients.
        /// </summary>
        void SceneChange(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<SceneChangeNetMsg>();
            if (msg != null)
            {
                msg.LoadLevelServer(); //Change scene
            }
        }

        /// <summary>
        /// Any message of this type stops the server; the message body is not read.
        /// </summary>
        void StopServer(NetworkMessage netMsg)
        {
            Maki.Networking.StopServer();
        }

        /// <summary>
        /// The active check makes this do nothing when the server is not running.
        /// </summary>
        void DisconnectAll(NetworkMessage netMsg)
        {
            if (NetworkServer.active)
            {
                NetworkServer.DisconnectAll();
            }
        }
        #endregion

        #region Variables
        /// <summary>
        /// Every single-variable and variable-list handler that follows uses this same pattern:
        /// apply the change on the server, pass the message on to all other clients, and then send
        /// VariableSynced to the sender only when callbackID is non-negative. A message that fails
        /// to read as the expected type produces no relay and no acknowledgement.
        /// </summary>
        void StringVariable(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<StringVariableNetMsg>(); //Gets the string variable net msg 

            if (msg != null)
            {
                msg.Change(); //Change the string variable

                // The sender is excluded from the relay, while its callback is still answered
                // below.
                SendToAllExcept(netMsg.conn.connectionId, NetMsgType.StringVariable, msg); //Tell all to change too

                if (msg.callbackID >= 0) //If a callback exists
                {
                    NetworkServer.SendToClient(netMsg.conn.connectionId, NetMsgType.VariableSynced, new CallbackNetMsg(msg.callbackID)); //Tell client we synced
                }
            }
        }

        void BoolVariable(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<BoolVariableNetMsg>(); //Gets the bool variable net msg 

            if (msg != null)
            {
                msg.Change(); //Change the bool variable

                SendToAllExcept(netMsg.conn.connectionId, NetMsgType.BoolVariable, msg); //Tell all to change too

                if (msg.callbackID >= 0) //If a callback exists
                {
                    NetworkServer.SendToClient(netMsg.conn.connectionId, NetMsgType.VariableSynced, new CallbackNetMsg(msg.callbackID)); //Tell client we synced
                }
            }
        }

        void IntVariable(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<IntVariableNetMsg>(); //Gets the int variable net msg 

            if (msg != null)
            {
                msg.Change(); //Change the int variable

                SendToAllExcept(netMsg.conn.connectionId, NetMsgType.IntVariable, msg); //Tell all to change too

                if (msg.callbackID >= 0) //If a callback exists
                {
                    NetworkServer.SendToClient(netMsg.conn.connectionId, NetMsgType.VariableSynced, new CallbackNetMsg(msg.callbackID)); //Tell client we synced
                }
            }
        }

        void FloatVariable(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<FloatVariableNetMsg>(); //Gets the float variable net msg 

            if (msg != null)
            {
                msg.Change(); //Change the float variable

                SendToAllExcept(netMsg.conn.connectionId, NetMsgType.FloatVariable, msg); //Tell all to change too

                if (msg.callbackID >= 0) //If a callback exists
                {
                    NetworkServer.SendToClient(netMsg.conn.connectionId, NetMsgType.VariableSynced, new CallbackNetMsg(msg.callbackID)); //Tell client we synced
                }
            }
        }

        void Vector3Variable(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<Vector3VariableNetMsg>(); //Gets the Vector3 variable net msg 

            if (msg != null)
            {
                msg.Change(); //Change the Vector3 variable

                SendToAllExcept(netMsg.conn.connectionId, NetMsgType.Vector3Variable, msg); //Tell all to change too

                if (msg.callbackID >= 0) //If a callback exists
                {
                    NetworkServer.SendToClient(netMsg.conn.connectionId, NetMsgType.VariableSynced, new CallbackNetMsg(msg.callbackID)); //Tell client we synced
                }
            }
        }

        /// <summary>
        /// Removal goes through the same Change, relay and acknowledge pattern as the setters
        /// above, under its own type ID.
        /// </summary>
        void RemoveVariable(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<RemoveVariableNetMsg>(); //Gets the remove variable net msg 

            if (msg != null)
            {
                msg.Change(); //Remove the variable

                SendToAllExcept(netMsg.conn.connectionId, NetMsgType.RemoveVariable, msg); //Tell all to change too

                if (msg.callbackID >= 0) //If a callback exists
                {
                    NetworkServer.SendToClient(netMsg.conn.connectionId, NetMsgType.VariableSynced, new CallbackNetMsg(msg.callbackID)); //Tell client we synced
                }
            }
        }

        /// <summary>
        /// List variants go through the same apply, relay and acknowledge steps, each under its own
        /// list message type.
        /// </summary>
        void StringVariableList(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<StringVariableListNetMsg>(); //Gets the string variable list net msg 

            if (msg != null)
            {
                msg.Change(); //Change the string variable list

                SendToAllExcept(netMsg.conn.connectionId, NetMsgType.StringVariableList, msg); //Tell all to change too

                if (msg.callbackID >= 0) //If a callback exists
                {
                    NetworkServer.SendToClient(netMsg.conn.connectionId, NetMsgType.VariableSynced, new CallbackNetMsg(msg.callbackID)); //Tell client we synced
                }
            }
        }

        void BoolVariableList(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<BoolVariableListNetMsg>(); //Gets the bool variable list net msg 

            if (msg != null)
            {
                msg.Change(); //Change the bool variable list

                SendToAllExcept(netMsg.conn.connectionId, NetMsgType.BoolVariableList, msg); //Tell all to change too

                if (msg.callbackID >= 0) //If a callback exists
                {
                    NetworkServer.SendToClient(netMsg.conn.connectionId, NetMsgType.VariableSynced, new CallbackNetMsg(msg.callbackID)); //Tell client we synced
                }
            }
        }

        void IntVariableList(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<IntVariableListNetMsg>(); //Gets the int variable list net msg 

            if (msg != null)
            {
                msg.Change(); //Change the int variable list

                SendToAllExcept(netMsg.conn.connectionId, NetMsgType.IntVariableList, msg); //Tell all to change too

                if (msg.callbackID >= 0) //If a callback exists
                {
                    NetworkServer.SendToClient(netMsg.conn.connectionId, NetMsgType.VariableSynced, new CallbackNetMsg(msg.callbackID)); //Tell client we synced
                }
            }
        }

        void FloatVariableList(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<FloatVariableListNetMsg>(); //Gets the float variable list net msg 

            if (msg != null)
            {
                msg.Change(); //Change the float variable list

                SendToAllExcept(netMsg.conn.connectionId, NetMsgType.FloatVariableList, msg); //Tell all to change too

                if (msg.callbackID >= 0) //If a callback exists
                {
                    NetworkServer.SendToClient(netMsg.conn.connectionId, NetMsgType.VariableSynced, new CallbackNetMsg(msg.callbackID)); //Tell client we synced
                }
            }
        }

        void Vector3VariableList(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<Vector3VariableListNetMsg>(); //Gets the Vector3 variable list net msg 

            if (msg != null)
            {
                msg.Change(); //Change the Vector3 variable list

                SendToAllExcept(netMsg.conn.connectionId, NetMsgType.Vector3VariableList, msg); //Tell all to change too

                if (msg.callbackID >= 0) //If a callback exists
                {
                    NetworkServer.SendToClient(netMsg.conn.connectionId, NetMsgType.VariableSynced, new CallbackNetMsg(msg.callbackID)); //Tell client we synced
                }
            }
        }

        /// <summary>
        /// List removal repeats the pattern; its acknowledgement shares the VariableSynced type
        /// with every other variable handler.
        /// </summary>
        void RemoveVariableList(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<RemoveVariableListNetMsg>(); //Gets the remove variable list net msg 

            if (msg != null)
            {
                msg.Change(); //Remove the variable list

                SendToAllExcept(netMsg.conn.connectionId, NetMsgType.RemoveVariableList, msg); //Tell all to change too

                if (msg.callbackID >= 0) //If a callback exists
                {
                    NetworkServer.SendToClient(netMsg.conn.connectionId, NetMsgType.VariableSynced, new CallbackNetMsg(msg.callbackID)); //Tell client we synced
                }
            }
        }

        /// <summary>
        /// Sends a full variable snapshot to the requester only. A null gameObject means the global
        /// variables; otherwise the object's own variable handler is used.
        /// </summary>
        void VariableSync(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<GameObjectNetMsg>(); //Gets the game object net msg 

            if (msg != null)
            {
                List<KeyValuePair<short, BaseVariableNetMsg>> networkSync = null;

                if (msg.gameObject != null)
                {
                    // When the object has no variable handler, networkSync stays null and nothing
                    // is sent below, not even the callback acknowledgement.
                    var variables = VariableHandler.GetHandler(msg.gameObject);
                    if (variables != null)
                    {
                        networkSync = variables.GetNetworkSync(); //Get a sync
                    }
                }
                else
                {
                    networkSync = Maki.Game.Variables.GetNetworkSync(); //Get a sync
                }

                // The acknowledgement goes out only after every variable message, and only when a
                // snapshot existed.
                if (networkSync != null)
                {
                    for (var i = 0; i < networkSync.Count; i++) //For all variables
                    {
                        // Each message is stamped with the requested object (null for globals), so
                        // the values sent are tied to the same target the client asked about.
                        networkSync[i].Value.gameObject = msg.gameObject;
                        NetworkServer.SendToClient(netMsg.conn.connectionId, networkSync[i].Key, networkSync[i].Value); //Send variables.
                    }

                    if (msg.callbackID >= 0) //If a callback exists
                    {
                        NetworkServer.SendToClient(netMsg.conn.connectionId, NetMsgType.VariableSynced, new CallbackNetMsg(msg.callbackID)); //Tell client we synced
                    }
                }
            }
        }

        /// <summary>
        /// The reply is built and sent by the message itself through the requester's connection.
        /// The VariableSynced acknowledgement is sent after it when callbackID is non-negative.
        /// </summary>
        void GetVariable(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<GetVariableNetMsg>(); //Gets the get variable net msg 

            if (msg != null)
            {
                msg.Response(netMsg.conn);

                if (msg.callbackID >= 0) //If a callback exists
                {
                    NetworkServer.SendToClient(netMsg.conn.connectionId, NetMsgType.VariableSynced, new CallbackNetMsg(msg.callbackID)); //Tell client we synced
                }
            }
        }

        /// <summary>
        /// Same flow as GetVariable for a whole list; the message's Response sends the data.
        /// </summary>
        void GetVariableList(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<GetVariableListNetMsg>(); //Gets the get variable list net msg 

            if (msg != null)
            {
                msg.Response(netMsg.conn);

                if (msg.callbackID >= 0) //If a callback exists
                {
                    NetworkServer.SendToClient(netMsg.conn.connectionId, NetMsgType.VariableSynced, new CallbackNetMsg(msg.callbackID)); //Tell client we synced
                }
            }
        }
        #endregion

        #region Tagged_Machine_Events
        /// <summary>
        /// Issues the next tagged-machine ID and records which connection owns it. For example,
        /// with the counter at -1 the first request gets 0 and the second gets 1. The reply carries
        /// both the new ID and the request's callbackID, so no separate acknowledgement is needed.
        /// Later messages then refer to the machine by this ID.
        /// </summary>
        void TaggedMachineID(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<RequestTaggedMachineNetMsg>(); //Grab the request

            if (msg != null)
            {
                highestTaggedMachine += 1; //Up the highest value

                // The counter only resets when the table is empty, so this key is never already
                // present and Add does not throw.
                taggedMachines.Add(highestTaggedMachine, new NetworkTaggedMachine(highestTaggedMachine, netMsg.conn.connectionId, msg)); //Register this tagged machine

                NetworkServer.SendToClient(netMsg.conn.connectionId, NetMsgType.TaggedMachineID, new TaggedMachineIDNetMsg(highestTaggedMachine, msg.callbackID)); //Send back a machine tag
            }
        }

        /// <summary>
        /// Adds an object to a pending tagged machine. Messages naming an unknown or
        /// already-started ID are silently ignored, and no reply is sent.
        /// </summary>
        void TaggedMachineObject(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<TaggedMachineObjectNetMsg>();

            if (msg != null)
            {
                NetworkTaggedMachine taggedMachine;
                if (taggedMachines.TryGetValue(msg.taggedID, out taggedMachine))
                {
                    taggedMachine.AddMachineObject(msg.gameObject);
                }
            }
        }

        /// <summary>
        /// Reads the same message type as TaggedMachineObject but records the object as a starting
        /// object instead.
        /// </summary>
        void TaggedStartingObject(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<TaggedMachineObjectNetMsg>();

            if (msg != null)
            {
                NetworkTaggedMachine taggedMachine;
                if (taggedMachines.TryGetValue(msg.taggedID, out taggedMachine))
                {
                    taggedMachine.AddStartingObject(msg.gameObject);
                }
            }
        }

        /// <summary>
        /// Attaches the wrapped variable message to the pending machine; unknown IDs are ignored.
        /// </summary>
        void TaggedMachineVariable(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<TaggedMachineVariableNetMsg>();

            if (msg != null)
            {
                NetworkTaggedMachine taggedMachine;
                if (taggedMachines.TryGetValue(msg.taggedID, out taggedMachine))
                {
                    taggedMachine.AddVariable(msg.message);
                }
            }
        }

        /// <summary>
        /// Adds one tag to the pending machine; unknown IDs are ignored.
        /// </summary>
        void TaggedMachineTag(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<TaggedMachineTagNetMsg>();

            if (msg != null)
            {
                NetworkTaggedMachine taggedMachine;
                if (taggedMachines.TryGetValue(msg.taggedID, out taggedMachine))
                {
                    taggedMachine.AddTag(msg.tag);
                }
            }
        }

        /// <summary>
        /// Starts the pending machine with the request's callbackID and then stops tracking it, so
        /// a second start for the same ID finds nothing and does nothing.
        /// </summary>
        void StartTaggedMachine(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<StartTaggedMachineNetMsg>();

            if (msg != null)
            {
                NetworkTaggedMachine taggedMachine;
                if (taggedMachines.TryGetValue(msg.taggedID, out taggedMachine))
                {
                    taggedMachine.Start(msg.callbackID); //Start the machine!
                    taggedMachines.Remove(msg.taggedID); //Stop tracking

                    // Resetting only when the table is empty lets IDs restart at 0 without
                    // clashing with any machine that is still pending.
                    if (taggedMachines.Count == 0) //If that is the last one being tracked
                    {
                        highestTaggedMachine = -1; //Back to starting value
                    }
                }
            }
        }
        #endregion
    }
}
