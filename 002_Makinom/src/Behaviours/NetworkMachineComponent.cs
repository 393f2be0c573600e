/*
 * Starts this component's machine when a networking event happens, and always uses the player's
 * game object as the starting object. Unity's legacy networking messages arrive through the
 * private handlers. The public On... methods take connection-based events from whatever calls
 * them. Every handler passes the same gate: its event flag in startSetting must be set,
 * startSetting.CanStart must pass for the player object, and some events must also pass a filter
 * on the event's details. Start variables are built only when startVariableSetting has any, and
 * then event data such as a connection, player, error code or player controller ID is added before
 * StartMachine runs.
 */
using Makinom.Schematics;
using UnityEngine;
using UnityEngine.Networking;

namespace Makinom.Behaviours
{
    /// <summary>
    /// Adds the component to the Makinom machines menu. Both restart checks and event starts go
    /// through startSetting, so that one settings object decides whether anything can start the
    /// machine.
    /// </summary>
    [AddComponentMenu("Makinom/Machines/Network Machine")]
    public class NetworkMachineComponent : BaseMachineComponent
    {
        /// <summary>
        /// This stores extra restart settings. Look at this for more information about restarting.
        /// </summary>
        public NetworkMachineStartSetting startSetting = new NetworkMachineStartSetting();

        /// <summary>
        /// Uses the same startSetting.CanStart check as every event handler, so a restart is
        /// allowed only when a fresh start would be allowed for the given object.
        /// </summary>
        public override bool CanRestart(GameObject startingObject)
        {
            return startSetting.CanStart(this, startingObject);
        }

        /// <summary>
        /// Registers with the networking machine registry when the component wakes.
        /// </summary>
        private void Awake()
        {
            Maki.Networking.Machines.RegisterNetworkMachine(this);
        }

        /// <summary>
        /// Undoes the registration made in Awake when the component is destroyed, so each register
        /// call is paired with one unregister; the base stops the running machine as set.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            Maki.Networking.Machines.UnregisterNetworkMachine(this);
        }

        /// <summary>
        /// Unity legacy message sent on a client after it connects to a server. Only the event flag
        /// and CanStart gate it, with no extra filter on the event.
        /// </summary>
        private void OnConnectedToServer()
        {
            if (startSetting.isConnectedToServer)
            {
                if (startSetting.CanStart(this, Maki.Game.Player.GameObject))
                {
                    // The DataCall passes this object as the machine object and the player as the
                    // starting object, and the input ID is resolved for that pair. When there are
                    // no start variables, null is passed instead of an empty handler.
                    StartMachine(Maki.Game.Player.GameObject, (startVariableSetting.HasStartVariables ? startVariableSetting.GetStartVariables(new DataCall(gameObject, Maki.Game.Player.GameObject, assetSetting.inputID.GetInputID(gameObject, Maki.Game.Player.GameObject))) : null));
                }
            }
        }

        private void OnDisconnectedFromServer(NetworkDisconnection info)
        {
            if (startSetting.isDisconnectedFromServer)
            {
                if (startSetting.CanStart(this, Maki.Game.Player.GameObject))
                {
                    // CheckDisconnection tests the NetworkDisconnection value, so a set
                    // disconnection flag can still be limited to particular kinds of
                    // disconnection.
                    if (startSetting.CheckDisconnection(info))
                    {
                        StartMachine(Maki.Game.Player.GameObject, (startVariableSetting.HasStartVariables ? startVariableSetting.GetStartVariables(new DataCall(gameObject, Maki.Game.Player.GameObject, assetSetting.inputID.GetInputID(gameObject, Maki.Game.Player.GameObject))) : null));
                    }
                }
            }
        }

        /// <summary>
        /// The masterServer flag chooses which of the two failure messages counts. When it is
        /// false, only plain connection failures start the machine. When it is true, only master
        /// server failures do. Both paths share isFailedToConnect and CheckConnectionError.
        /// </summary>
        private void OnFailedToConnect(NetworkConnectionError error)
        {
            if (!startSetting.masterServer)
            {
                if (startSetting.isFailedToConnect)
                {
                    if (startSetting.CanStart(this, Maki.Game.Player.GameObject))
                    {
                        // CheckConnectionError limits the start to the chosen
                        // NetworkConnectionError values.
                        if (startSetting.CheckConnectionError(error))
                        {
                            StartMachine(Maki.Game.Player.GameObject, (startVariableSetting.HasStartVariables ? startVariableSetting.GetStartVariables(new DataCall(gameObject, Maki.Game.Player.GameObject, assetSetting.inputID.GetInputID(gameObject, Maki.Game.Player.GameObject))) : null));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of OnFailedToConnect for master server connections. It is gated by masterServer
        /// being true instead of false.
        /// </summary>
        private void OnFailedToConnectToMasterServer(NetworkConnectionError error)
        {
            if (startSetting.masterServer)
            {
                if (startSetting.isFailedToConnect)
                {
                    if (startSetting.CanStart(this, Maki.Game.Player.GameObject))
                    {
                        if (startSetting.CheckConnectionError(error))
                        {
                            StartMachine(Maki.Game.Player.GameObject, (startVariableSetting.HasStartVariables ? startVariableSetting.GetStartVariables(new DataCall(gameObject, Maki.Game.Player.GameObject, assetSetting.inputID.GetInputID(gameObject, Maki.Game.Player.GameObject))) : null));
                        }
                    }
                }
            }
        }

        private void OnMasterServerEvent(MasterServerEvent msEvent)
        {
            if (startSetting.isMasterServerEvent)
            {
                if (startSetting.CanStart(this, Maki.Game.Player.GameObject))
                {
                    // CheckMasterServerEvent narrows the start to the chosen MasterServerEvent
                    // values, for example only a registration result and not host list updates.
                    if (startSetting.CheckMasterServerEvent(msEvent))
                    {
                        StartMachine(Maki.Game.Player.GameObject, (startVariableSetting.HasStartVariables ? startVariableSetting.GetStartVariables(new DataCall(gameObject, Maki.Game.Player.GameObject, assetSetting.inputID.GetInputID(gameObject, Maki.Game.Player.GameObject))) : null));
                    }
                }
            }
        }

        /// <summary>
        /// Runs when this object is instantiated over the network. The NetworkMessageInfo is not
        /// passed on to the machine.
        /// </summary>
        private void OnNetworkInstantiate(NetworkMessageInfo info)
        {
            if (startSetting.isNetworkInstantiate)
            {
                if (startSetting.CanStart(this, Maki.Game.Player.GameObject))
                {
                    StartMachine(Maki.Game.Player.GameObject, (startVariableSetting.HasStartVariables ? startVariableSetting.GetStartVariables(new DataCall(gameObject, Maki.Game.Player.GameObject, assetSetting.inputID.GetInputID(gameObject, Maki.Game.Player.GameObject))) : null));
                }
            }
        }

        private void OnPlayerConnected(NetworkPlayer player)
        {
            if (startSetting.isPlayerConnected)
            {
                if (startSetting.CanStart(this, Maki.Game.Player.GameObject))
                {
                    // AddPlayerInfo adds the NetworkPlayer's details to the start variables. It
                    // receives null when no start variables are configured, and its result goes
                    // straight to StartMachine.
                    StartMachine(Maki.Game.Player.GameObject, VariableHelper.AddPlayerInfo(player, (startVariableSetting.HasStartVariables ? startVariableSetting.GetStartVariables(new DataCall(gameObject, Maki.Game.Player.GameObject, assetSetting.inputID.GetInputID(gameObject, Maki.Game.Player.GameObject))) : null)));
                }
            }
        }

        private void OnPlayerDisconnected(NetworkPlayer player)
        {
            if (startSetting.isPlayerDisconnected)
            {
                if (startSetting.CanStart(this, Maki.Game.Player.GameObject))
                {
                    // Same as OnPlayerConnected but gated by isPlayerDisconnected. The player that
                    // left is added through AddPlayerInfo.
                    StartMachine(Maki.Game.Player.GameObject, VariableHelper.AddPlayerInfo(player, (startVariableSetting.HasStartVariables ? startVariableSetting.GetStartVariables(new DataCall(gameObject, Maki.Game.Player.GameObject, assetSetting.inputID.GetInputID(gameObject, Maki.Game.Player.GameObject))) : null)));
                }
            }
        }

        /// <summary>
        /// Sent on the server once it has been initialized. No event data is added beyond the
        /// configured start variables.
        /// </summary>
        private void OnServerInitialized()
        {
            if (startSetting.isServerInitialized)
            {
                if (startSetting.CanStart(this, Maki.Game.Player.GameObject))
                {
                    StartMachine(Maki.Game.Player.GameObject, (startVariableSetting.HasStartVariables ? startVariableSetting.GetStartVariables(new DataCall(gameObject, Maki.Game.Player.GameObject, assetSetting.inputID.GetInputID(gameObject, Maki.Game.Player.GameObject))) : null));
                }
            }
        }

        /// <summary>
        /// The public handlers from here on take connection-based events. They use the same flag
        /// and CanStart gate as the legacy handlers, but none of them has an extra event filter.
        /// </summary>
        public void OnClientConnect(NetworkConnection conn)
        {
            if (startSetting.isClientConnect)
            {
                if (startSetting.CanStart(this, Maki.Game.Player.GameObject))
                {
                    // AddNetworkConnection adds details of conn to the start variables, which may
                    // be null when none are configured, before the machine starts.
                    StartMachine(Maki.Game.Player.GameObject, VariableHelper.AddNetworkConnection(conn, (startVariableSetting.HasStartVariables ? startVariableSetting.GetStartVariables(new DataCall(gameObject, Maki.Game.Player.GameObject, assetSetting.inputID.GetInputID(gameObject, Maki.Game.Player.GameObject))) : null)));
                }
            }
        }

        public void OnClientDisconnect(NetworkConnection conn)
        {
            if (startSetting.isClientDisconnect)
            {
                if (startSetting.CanStart(this, Maki.Game.Player.GameObject))
                {
                    StartMachine(Maki.Game.Player.GameObject, VariableHelper.AddNetworkConnection(conn, (startVariableSetting.HasStartVariables ? startVariableSetting.GetStartVariables(new DataCall(gameObject, Maki.Game.Player.GameObject, assetSetting.inputID.GetInputID(gameObject, Maki.Game.Player.GameObject))) : null)));
                }
            }
        }

        public void OnClientError(NetworkConnection conn, int errorCode)
        {
            if (startSetting.isClientError)
            {
                if (startSetting.CanStart(this, Maki.Game.Player.GameObject))
                {
                    // Start variables are built the same way as elsewhere and then given the
                    // connection details.
                    VariableHandler variables = VariableHelper.AddNetworkConnection(conn, (startVariableSetting.HasStartVariables ? startVariableSetting.GetStartVariables(new DataCall(gameObject, Maki.Game.Player.GameObject, assetSetting.inputID.GetInputID(gameObject, Maki.Game.Player.GameObject))) : null));
                    // The result is checked for null, so a new VariableHandler is created whenever
                    // there is nothing to hold the error code.
                    if (variables == null)
                    {
                        variables = new VariableHandler();
                    }
                    // Stored under the key errorCode after the connection details have been added,
                    // so the machine always receives the error code even when no start variables
                    // are configured.
                    variables.Set("errorCode", errorCode);
                    StartMachine(Maki.Game.Player.GameObject, variables);
                }
            }
        }

        public void OnClientNotReady(NetworkConnection conn)
        {
            if (startSetting.isClientNotReady)
            {
                if (startSetting.CanStart(this, Maki.Game.Player.GameObject))
                {
                    // Not-ready clients only pass their connection details. The readiness state
                    // itself is not stored.
                    StartMachine(Maki.Game.Player.GameObject, VariableHelper.AddNetworkConnection(conn, (startVariableSetting.HasStartVariables ? startVariableSetting.GetStartVariables(new DataCall(gameObject, Maki.Game.Player.GameObject, assetSetting.inputID.GetInputID(gameObject, Maki.Game.Player.GameObject))) : null)));
                }
            }
        }

        public void OnClientSceneChanged()
        {
            if (startSetting.isClientSceneChanged)
            {
                if (startSetting.CanStart(this, Maki.Game.Player.GameObject))
                {
                    // Scene change events carry no data, so only the configured start variables,
                    // or null, are passed.
                    StartMachine(Maki.Game.Player.GameObject, (startVariableSetting.HasStartVariables ? startVariableSetting.GetStartVariables(new DataCall(gameObject, Maki.Game.Player.GameObject, assetSetting.inputID.GetInputID(gameObject, Maki.Game.Player.GameObject))) : null));
                }
            }
        }

        public void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
        {
            if (startSetting.isServerAddPlayer)
            {
                if (startSetting.CanStart(this, Maki.Game.Player.GameObject))
                {
                    VariableHandler variables = VariableHelper.AddNetworkConnection(conn, (startVariableSetting.HasStartVariables ? startVariableSetting.GetStartVariables(new DataCall(gameObject, Maki.Game.Player.GameObject, assetSetting.inputID.GetInputID(gameObject, Maki.Game.Player.GameObject))) : null));
                    // Same null guard as in the error handlers, so the player controller ID always
                    // has a handler to go into.
                    if (variables == null)
                    {
                        variables = new VariableHandler();
                    }
                    // The short ID is widened to int before it is stored under playerControllerId.
                    // For example, an ID of 2 is stored as the int 2.
                    variables.Set("playerControllerId", (int)playerControllerId);
                    StartMachine(Maki.Game.Player.GameObject, variables);
                }
            }
        }

        public void OnServerConnect(NetworkConnection conn)
        {
            if (startSetting.isServerConnect)
            {
                if (startSetting.CanStart(this, Maki.Game.Player.GameObject))
                {
                    // Sent when a connection reaches the server. Its details go into the variables
                    // through AddNetworkConnection.
                    StartMachine(Maki.Game.Player.GameObject, VariableHelper.AddNetworkConnection(conn, (startVariableSetting.HasStartVariables ? startVariableSetting.GetStartVariables(new DataCall(gameObject, Maki.Game.Player.GameObject, assetSetting.inputID.GetInputID(gameObject, Maki.Game.Player.GameObject))) : null)));
                }
            }
        }

        public void OnServerDisconnect(NetworkConnection conn)
        {
            if (startSetting.isServerDisconnect)
            {
                if (startSetting.CanStart(this, Maki.Game.Player.GameObject))
                {
                    StartMachine(Maki.Game.Player.GameObject, VariableHelper.AddNetworkConnection(conn, (startVariableSetting.HasStartVariables ? startVariableSetting.GetStartVariables(new DataCall(gameObject, Maki.Game.Player.GameObject, assetSetting.inputID.GetInputID(gameObject, Maki.Game.Player.GameObject))) : null)));
                }
            }
        }

        public void OnServerError(NetworkConnection conn, int errorCode)
        {
            if (startSetting.isServerError)
            {
                if (startSetting.CanStart(this, Maki.Game.Player.GameObject))
                {
                    // Follows the same steps as OnClientError: build the variables, make sure a
                    // handler exists, then store errorCode.
                    VariableHandler variables = VariableHelper.AddNetworkConnection(conn, (startVariableSetting.HasStartVariables ? startVariableSetting.GetStartVariables(new DataCall(gameObject, Maki.Game.Player.GameObject, assetSetting.inputID.GetInputID(gameObject, Maki.Game.Player.GameObject))) : null));
                    if (variables == null)
                    {
                        variables = new VariableHandler();
                    }
                    variables.Set("errorCode", errorCode);
                    StartMachine(Maki.Game.Player.GameObject, variables);
                }
            }
        }

        public void OnServerReady(NetworkConnection conn)
        {
            if (startSetting.isServerReady)
            {
                if (startSetting.CanStart(this, Maki.Game.Player.GameObject))
                {
                    // A connection becoming ready on the server adds only its connection details
                    // to the variables.
                    StartMachine(Maki.Game.Player.GameObject, VariableHelper.AddNetworkConnection(conn, (startVariableSetting.HasStartVariables ? startVariableSetting.GetStartVariables(new DataCall(gameObject, Maki.Game.Player.GameObject, assetSetting.inputID.GetInputID(gameObject, Maki.Game.Player.GameObject))) : null)));
                }
            }
        }

        public void OnServerRemovePlayer(NetworkConnection conn, PlayerController player)
        {
            if (startSetting.isServerRemovePlayer)
            {
                if (startSetting.CanStart(this, Maki.Game.Player.GameObject))
                {
                    // The connection details are added first, and the null guard below then makes
                    // sure there is a handler for the controller ID.
                    VariableHandler variables = VariableHelper.AddNetworkConnection(conn, (startVariableSetting.HasStartVariables ? startVariableSetting.GetStartVariables(new DataCall(gameObject, Maki.Game.Player.GameObject, assetSetting.inputID.GetInputID(gameObject, Maki.Game.Player.GameObject))) : null));
                    if (variables == null)
                    {
                        variables = new VariableHandler();
                    }
                    // Only the PlayerController's playerControllerId is stored, widened to int as
                    // in OnServerAddPlayer. The controller object itself is not passed to the
                    // machine.
                    variables.Set("playerControllerId", (int)player.playerControllerId);
                    StartMachine(Maki.Game.Player.GameObject, variables);
                }
            }
        }

        public void OnServerSceneChanged()
        {
            if (startSetting.isServerSceneChanged)
            {
                if (startSetting.CanStart(this, Maki.Game.Player.GameObject))
                {
                    // Server-side counterpart of OnClientSceneChanged. It adds no event data.
                    StartMachine(Maki.Game.Player.GameObject, (startVariableSetting.HasStartVariables ? startVariableSetting.GetStartVariables(new DataCall(gameObject, Maki.Game.Player.GameObject, assetSetting.inputID.GetInputID(gameObject, Maki.Game.Player.GameObject))) : null));
                }
            }
        }

        /// <summary>
        /// The NetworkClient argument is not passed to the machine. Only the configured start
        /// variables go along.
        /// </summary>
        public void OnStartClient(NetworkClient client)
        {
            if (startSetting.isStartClient)
            {
                if (startSetting.CanStart(this, Maki.Game.Player.GameObject))
                {
                    StartMachine(Maki.Game.Player.GameObject, (startVariableSetting.HasStartVariables ? startVariableSetting.GetStartVariables(new DataCall(gameObject, Maki.Game.Player.GameObject, assetSetting.inputID.GetInputID(gameObject, Maki.Game.Player.GameObject))) : null));
                }
            }
        }

        /// <summary>
        /// Starting, stopping and server-side handlers below carry no event data, and each is gated
        /// by its own flag in startSetting.
        /// </summary>
        public void OnStartServer()
        {
            if (startSetting.isStartServer)
            {
                if (startSetting.CanStart(this, Maki.Game.Player.GameObject))
                {
                    StartMachine(Maki.Game.Player.GameObject, (startVariableSetting.HasStartVariables ? startVariableSetting.GetStartVariables(new DataCall(gameObject, Maki.Game.Player.GameObject, assetSetting.inputID.GetInputID(gameObject, Maki.Game.Player.GameObject))) : null));
                }
            }
        }

        public void OnStopClient()
        {
            if (startSetting.isStopClient)
            {
                if (startSetting.CanStart(this, Maki.Game.Player.GameObject))
                {
                    StartMachine(Maki.Game.Player.GameObject, (startVariableSetting.HasStartVariables ? startVariableSetting.GetStartVariables(new DataCall(gameObject, Maki.Game.Player.GameObject, assetSetting.inputID.GetInputID(gameObject, Maki.Game.Player.GameObject))) : null));
                }
            }
        }

        public void OnStopServer()
        {
            if (startSetting.isStopServer)
            {
                if (startSetting.CanStart(this, Maki.Game.Player.GameObject))
                {
                    StartMachine(Maki.Game.Player.GameObject, (startVariableSetting.HasStartVariables ? startVariableSetting.GetStartVariables(new DataCall(gameObject, Maki.Game.Player.GameObject, assetSetting.inputID.GetInputID(gameObject, Maki.Game.Player.GameObject))) : null));
                }
            }
        }

        /// <summary>
        /// Unity calls this in the editor to draw the icon file named here at the object's
        /// position, which marks where the component sits in the Scene view.
        /// </summary>
        private void OnDrawGizmos()
        {
            Gizmos.DrawIcon(transform.position, "NetworkMachineComponent Icon.png");
        }
    }
}
