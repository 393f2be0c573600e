// Stand-in for Unity's NetworkServer (UnityEngine.Networking): listens on a port of this process, keeps the connections and the spawned objects, and exchanges messages with the clients in-process.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine.Networking.NetworkSystem;

namespace UnityEngine.Networking
{
	public sealed class NetworkServer
	{
		private const int kDefaultMaxConnections = 8;

		private static bool s_Active;
		private static bool s_LocalClientActive;
		private static int s_ListenPort;
		private static HostTopology s_Topology;
		private static uint s_NextNetworkId = 1;

		// index = connectionId; slot 0 holds the host's local client connection when there is one
		private static readonly List<NetworkConnection> s_Connections = new List<NetworkConnection>();
		private static readonly List<NetworkConnection> s_LocalConnections = new List<NetworkConnection>();
		private static readonly ReadOnlyCollection<NetworkConnection> s_ConnectionsReadOnly = s_Connections.AsReadOnly();
		private static readonly ReadOnlyCollection<NetworkConnection> s_LocalConnectionsReadOnly = s_LocalConnections.AsReadOnly();
		private static Dictionary<short, NetworkMessageDelegate> s_Handlers = new Dictionary<short, NetworkMessageDelegate>();
		private static readonly Dictionary<NetworkInstanceId, NetworkIdentity> s_Objects = new Dictionary<NetworkInstanceId, NetworkIdentity>();
		private static NetworkConnection s_LocalConnection;
		private static NetworkClient s_LocalClient;

		private NetworkServer()
		{
		}

		public static bool active
		{
			get { return s_Active; }
		}

		public static bool localClientActive
		{
			get { return s_LocalClientActive; }
		}

		public static int listenPort
		{
			get { return s_ListenPort; }
		}

		public static HostTopology hostTopology
		{
			get { return s_Topology; }
		}

		public static ReadOnlyCollection<NetworkConnection> connections
		{
			get { return s_ConnectionsReadOnly; }
		}

		public static ReadOnlyCollection<NetworkConnection> localConnections
		{
			get { return s_LocalConnectionsReadOnly; }
		}

		public static Dictionary<short, NetworkMessageDelegate> handlers
		{
			get { return s_Handlers; }
		}

		public static Dictionary<NetworkInstanceId, NetworkIdentity> objects
		{
			get { return s_Objects; }
		}

		public static bool Configure(ConnectionConfig config, int maxConnections)
		{
			return Configure(new HostTopology(config, maxConnections));
		}

		public static bool Configure(HostTopology topology)
		{
			if(topology == null)
			{
				return false;
			}
			s_Topology = topology;
			return true;
		}

		private static ConnectionConfig Config
		{
			get { return s_Topology != null ? s_Topology.DefaultConfig : ConnectionConfig.CreateDefault(); }
		}

		public static bool Listen(int serverPort)
		{
			if(s_Active)
			{
				Debug.LogError("NetworkServer is already listening on port " + s_ListenPort);
				return false;
			}
			if(serverPort < 0 || serverPort > 65535)
			{
				Debug.LogError("NetworkServer.Listen: invalid port " + serverPort);
				return false;
			}
			s_Active = true;
			s_ListenPort = serverPort;
			if(s_Connections.Count == 0)
			{
				s_Connections.Add(null);
			}
			// Unity also registers server handlers here for commands, local player and child
			// transforms, animation and other system messages. This stub registers only Ready and
			// RemovePlayer.
			RegisterHandlerSafe(MsgType.Ready, OnClientReadyMessage);
			RegisterHandlerSafe(MsgType.RemovePlayer, OnRemovePlayerMessage);
			return true;
		}

		public static void Shutdown()
		{
			DisconnectAll();
			foreach(NetworkIdentity identity in s_Objects.Values)
			{
				if(identity != null)
				{
					identity.MarkForReset();
				}
			}
			s_Active = false;
			s_ListenPort = 0;
			s_Topology = null;
			s_Connections.Clear();
			s_LocalConnections.Clear();
			s_Handlers = new Dictionary<short, NetworkMessageDelegate>();
			s_Objects.Clear();
			s_LocalConnection = null;
			s_LocalClient = null;
			s_LocalClientActive = false;
		}

		internal static void ResetAll()
		{
			s_Active = false;
			s_ListenPort = 0;
			s_Topology = null;
			s_Connections.Clear();
			s_LocalConnections.Clear();
			s_Handlers = new Dictionary<short, NetworkMessageDelegate>();
			s_Objects.Clear();
			s_LocalConnection = null;
			s_LocalClient = null;
			s_LocalClientActive = false;
			s_NextNetworkId = 1;
		}

		// handlers

		public static void RegisterHandler(short msgType, NetworkMessageDelegate handler)
		{
			if(handler == null)
			{
				Debug.LogError("RegisterHandler id:" + msgType + " handler is null");
				return;
			}
			if(msgType <= MsgType.InternalHighest)
			{
				Debug.LogError("RegisterHandler: Cannot replace system message handler " + msgType);
				return;
			}
			s_Handlers[msgType] = handler;
		}

		private static void RegisterHandlerSafe(short msgType, NetworkMessageDelegate handler)
		{
			if(!s_Handlers.ContainsKey(msgType))
			{
				s_Handlers[msgType] = handler;
			}
		}

		public static void UnregisterHandler(short msgType)
		{
			s_Handlers.Remove(msgType);
		}

		public static void ClearHandlers()
		{
			s_Handlers.Clear();
		}

		// connections

		internal static bool IsListeningOn(int port)
		{
			return s_Active && s_ListenPort == port;
		}

		internal static bool HasRoom()
		{
			int max = s_Topology != null ? s_Topology.MaxDefaultConnections : kDefaultMaxConnections;
			int count = 0;
			for(int i = 1; i < s_Connections.Count; i++)
			{
				if(s_Connections[i] != null)
				{
					count++;
				}
			}
			return count < max;
		}

		// A remote client's connection arrives: the server's end gets the lowest free connection id above 0.
		internal static NetworkConnection AcceptRemote(NetworkConnection clientEnd)
		{
			int id = 1;
			while(id < s_Connections.Count && s_Connections[id] != null)
			{
				id++;
			}
			NetworkConnection conn = new NetworkConnection();
			conn.hostId = 0;
			conn.connectionId = id;
			conn.address = "127.0.0.1";
			conn.m_MessageHandlers = s_Handlers;
			conn.m_Config = Config;
			conn.m_Peer = clientEnd;
			conn.m_Connected = true;
			clientEnd.m_Peer = conn;
			while(s_Connections.Count <= id)
			{
				s_Connections.Add(null);
			}
			s_Connections[id] = conn;
			return conn;
		}

		internal static NetworkConnection AddLocalClient(NetworkClient client, NetworkConnection clientEnd)
		{
			NetworkConnection conn = new NetworkConnection();
			conn.hostId = -1;
			conn.connectionId = 0;
			conn.address = "localClient";
			conn.m_IsLocal = true;
			conn.m_MessageHandlers = s_Handlers;
			conn.m_Config = Config;
			conn.m_Peer = clientEnd;
			conn.m_Connected = true;
			clientEnd.m_Peer = conn;
			if(s_Connections.Count == 0)
			{
				s_Connections.Add(null);
			}
			s_Connections[0] = conn;
			s_LocalConnections.Add(conn);
			s_LocalConnection = conn;
			s_LocalClient = client;
			s_LocalClientActive = true;
			return conn;
		}

		internal static NetworkClient localClient
		{
			get { return s_LocalClientActive ? s_LocalClient : null; }
		}

		private static void RemoveConnection(NetworkConnection conn)
		{
			int index = s_Connections.IndexOf(conn);
			if(index >= 0)
			{
				s_Connections[index] = null;
			}
			if(conn == s_LocalConnection)
			{
				s_LocalConnections.Remove(conn);
				s_LocalConnection = null;
				s_LocalClient = null;
				s_LocalClientActive = false;
			}
			conn.RemoveObservers();
		}

		// The server closed one of its ends (Disconnect, DisconnectAll): it is dropped at once.
		internal static void OnConnectionClosedLocally(NetworkConnection conn)
		{
			RemoveConnection(conn);
			conn.Dispose();
		}

		// The client closed its end: the server's Disconnect handler hears of it.
		internal static void OnConnectionClosedByPeer(NetworkConnection conn)
		{
			RemoveConnection(conn);
			conn.InvokeHandlerNoData(MsgType.Disconnect);
			conn.Dispose();
		}

		// The host's local client went away.
		internal static void RemoveLocalClient(NetworkConnection conn)
		{
			if(conn != null && conn == s_LocalConnection)
			{
				conn.m_Connected = false;
				RemoveConnection(conn);
				conn.Dispose();
			}
		}

		public static void DisconnectAll()
		{
			foreach(NetworkConnection conn in new List<NetworkConnection>(s_Connections))
			{
				if(conn != null)
				{
					conn.Disconnect();
				}
			}
		}

		// sending

		public static bool SendToAll(short msgType, MessageBase msg)
		{
			return SendByChannelToAll(msgType, msg, 0);
		}

		public static bool SendUnreliableToAll(short msgType, MessageBase msg)
		{
			return SendByChannelToAll(msgType, msg, 1);
		}

		public static bool SendByChannelToAll(short msgType, MessageBase msg, int channelId)
		{
			bool result = true;
			foreach(NetworkConnection conn in s_Connections.ToArray())
			{
				if(conn != null)
				{
					result &= conn.SendByChannel(msgType, msg, channelId);
				}
			}
			return result;
		}

		public static bool SendToReady(GameObject contextObj, short msgType, MessageBase msg)
		{
			return SendByChannelToReady(contextObj, msgType, msg, 0);
		}

		public static bool SendByChannelToReady(GameObject contextObj, short msgType, MessageBase msg, int channelId)
		{
			bool result = true;
			if(contextObj == null)
			{
				foreach(NetworkConnection conn in s_Connections.ToArray())
				{
					if(conn != null && conn.isReady)
					{
						result &= conn.SendByChannel(msgType, msg, channelId);
					}
				}
				return result;
			}
			NetworkIdentity identity = contextObj.GetComponent<NetworkIdentity>();
			if(identity == null)
			{
				return false;
			}
			foreach(NetworkConnection conn in identity.observerList.ToArray())
			{
				if(conn.isReady)
				{
					result &= conn.SendByChannel(msgType, msg, channelId);
				}
			}
			return result;
		}

		public static void SendToClient(int connectionId, short msgType, MessageBase msg)
		{
			if(connectionId >= 0 && connectionId < s_Connections.Count)
			{
				NetworkConnection conn = s_Connections[connectionId];
				if(conn != null)
				{
					conn.Send(msgType, msg);
					return;
				}
			}
			Debug.LogError("Failed to send message to connection ID '" + connectionId + ", not found in connection list");
		}

		public static void SendToClientOfPlayer(GameObject player, short msgType, MessageBase msg)
		{
			foreach(NetworkConnection conn in s_Connections.ToArray())
			{
				if(conn != null)
				{
					foreach(PlayerController controller in conn.playerControllers)
					{
						if(controller.IsValid && controller.gameObject == player)
						{
							conn.Send(msgType, msg);
							return;
						}
					}
				}
			}
			Debug.LogError("Failed to send message to player object '" + player + ", not found in connection list");
		}

		// ready state

		public static void SetClientReady(NetworkConnection conn)
		{
			if(conn == null || conn.isReady)
			{
				return;
			}
			conn.isReady = true;
			foreach(NetworkIdentity identity in new List<NetworkIdentity>(s_Objects.Values))
			{
				if(identity != null && identity.gameObject != null)
				{
					// Unity skips inactive objects and adds the connection only where the object's
					// OnCheckObserver allows it, sending ObjectSpawnStarted and
					// ObjectSpawnFinished messages around the spawns. This stub calls AddObserver
					// for every registered object that still has a game object and sends neither
					// message.
					identity.AddObserver(conn);
				}
			}
		}

		public static void SetClientNotReady(NetworkConnection conn)
		{
			if(conn != null && conn.isReady)
			{
				conn.isReady = false;
				conn.RemoveObservers();
				conn.Send(MsgType.NotReady, new NotReadyMessage());
			}
		}

		public static void SetAllClientsNotReady()
		{
			foreach(NetworkConnection conn in s_Connections.ToArray())
			{
				if(conn != null)
				{
					SetClientNotReady(conn);
				}
			}
		}

		private static void OnClientReadyMessage(NetworkMessage netMsg)
		{
			SetClientReady(netMsg.conn);
		}

		private static void OnRemovePlayerMessage(NetworkMessage netMsg)
		{
			RemovePlayerMessage msg = netMsg.ReadMessage<RemovePlayerMessage>();
			PlayerController player;
			if(netMsg.conn.GetPlayerController(msg.playerControllerId, out player))
			{
				netMsg.conn.RemovePlayerController(msg.playerControllerId);
				Destroy(player.gameObject);
			}
			else
			{
				Debug.LogError("Received remove player message but could not find the player ID: " + msg.playerControllerId);
			}
		}

		// objects

		internal static NetworkInstanceId GetNextNetworkId()
		{
			return new NetworkInstanceId(s_NextNetworkId++);
		}

		public static GameObject FindLocalObject(NetworkInstanceId netId)
		{
			NetworkIdentity identity;
			if(s_Objects.TryGetValue(netId, out identity) && identity != null)
			{
				return identity.gameObject;
			}
			return null;
		}

		// The object netId as seen by the side that reads a message: the server, one client, or (with no side) as Unity decides.
		internal static GameObject ResolveObject(NetworkConnection context, NetworkInstanceId netId)
		{
			if(context != null)
			{
				if(context.m_Client != null)
				{
					return context.m_Client.FindObject(netId);
				}
				return FindLocalObject(netId);
			}
			if(s_Active)
			{
				return FindLocalObject(netId);
			}
			return ClientScene.FindLocalObject(netId);
		}

		private static bool GetNetworkIdentity(GameObject go, out NetworkIdentity identity)
		{
			identity = go != null ? go.GetComponent<NetworkIdentity>() : null;
			if(identity == null)
			{
				Debug.LogError("GameObject " + go + " doesn't have NetworkIdentity.");
				return false;
			}
			return true;
		}

		internal static void RegisterObject(NetworkIdentity identity)
		{
			s_Objects[identity.netId] = identity;
		}

		public static void Spawn(GameObject obj)
		{
			SpawnObject(obj);
		}

		public static void Spawn(GameObject obj, NetworkHash128 assetId)
		{
			NetworkIdentity identity;
			if(GetNetworkIdentity(obj, out identity))
			{
				identity.SetDynamicAssetId(assetId);
			}
			SpawnObject(obj);
		}

		private static void SpawnObject(GameObject obj)
		{
			if(!s_Active)
			{
				Debug.LogError("SpawnObject for " + obj + ", NetworkServer is not active. Cannot spawn objects without an active server.");
				return;
			}
			NetworkIdentity identity = obj != null ? obj.GetComponent<NetworkIdentity>() : null;
			if(identity == null)
			{
				Debug.LogError("SpawnObject " + obj + " has no NetworkIdentity. Please add a NetworkIdentity to " + obj);
				return;
			}
			identity.ResetIfMarked();
			if(identity.isServer)
			{
				NetworkIdentity known;
				if(s_Objects.TryGetValue(identity.netId, out known) && known == identity)
				{
					return;
				}
				// spawned by an earlier server run: start over
				identity.MarkForReset();
				identity.ResetIfMarked();
			}
			identity.OnStartServer();
			identity.RebuildObservers();
		}

		public static bool SpawnWithClientAuthority(GameObject obj, GameObject player)
		{
			NetworkIdentity identity = player != null ? player.GetComponent<NetworkIdentity>() : null;
			if(identity == null)
			{
				Debug.LogError("SpawnWithClientAuthority player object has no NetworkIdentity");
				return false;
			}
			if(identity.connectionToClient == null)
			{
				Debug.LogError("SpawnWithClientAuthority player object is not a player.");
				return false;
			}
			return SpawnWithClientAuthority(obj, identity.connectionToClient);
		}

		public static bool SpawnWithClientAuthority(GameObject obj, NetworkConnection conn)
		{
			if(conn == null || !conn.isReady)
			{
				Debug.LogError("SpawnWithClientAuthority NetworkConnection is not ready!");
				return false;
			}
			Spawn(obj);
			NetworkIdentity identity = obj != null ? obj.GetComponent<NetworkIdentity>() : null;
			if(identity == null || !identity.isServer)
			{
				return false;
			}
			return identity.AssignClientAuthority(conn);
		}

		// Spawns the scene's network objects that are not spawned yet (the objects of the one scene this process shares).
		public static bool SpawnObjects()
		{
			if(!s_Active)
			{
				return true;
			}
			// Unity searches inactive objects too, through Resources.FindObjectsOfTypeAll. It
			// activates each object that has a scene id and spawns it with server authority. This
			// stub finds only active NetworkIdentity objects through Object.FindObjectsOfType and
			// spawns those that are not yet server objects and have no netId.
			foreach(NetworkIdentity identity in Object.FindObjectsOfType<NetworkIdentity>())
			{
				if(identity != null && !identity.isServer && identity.netId.IsEmpty())
				{
					SpawnObject(identity.gameObject);
				}
			}
			return true;
		}

		public static void UnSpawn(GameObject obj)
		{
			NetworkIdentity identity;
			if(obj == null || !GetNetworkIdentity(obj, out identity))
			{
				return;
			}
			DestroyObject(identity, false);
		}

		public static void Destroy(GameObject obj)
		{
			if(obj == null)
			{
				Debug.Log("NetworkServer DestroyObject is null");
				return;
			}
			NetworkIdentity identity;
			if(!GetNetworkIdentity(obj, out identity))
			{
				return;
			}
			DestroyObject(identity, true);
		}

		internal static void OnIdentityDestroyed(NetworkIdentity identity)
		{
			NetworkIdentity known;
			if(s_Objects.TryGetValue(identity.netId, out known) && (object)known == (object)identity)
			{
				DestroyObject(identity, false);
			}
		}

		private static void DestroyObject(NetworkIdentity identity, bool destroyServerObject)
		{
			NetworkInstanceId netId = identity.netId;
			s_Objects.Remove(netId);
			if(identity.clientAuthorityOwner != null)
			{
				identity.clientAuthorityOwner.RemoveOwnedObject(identity);
			}
			if(!netId.IsEmpty())
			{
				ObjectDestroyMessage msg = new ObjectDestroyMessage();
				msg.netId = netId;
				foreach(NetworkConnection conn in identity.observerList.ToArray())
				{
					if(!conn.m_IsLocal)
					{
						conn.Send(MsgType.ObjectDestroy, msg);
					}
				}
			}
			identity.ClearObservers();
			NetworkClient local = localClient;
			if(local != null && NetworkClient.active && !netId.IsEmpty())
			{
				identity.OnNetworkDestroy();
				local.ForgetObject(netId);
			}
			if(destroyServerObject)
			{
				Object.Destroy(identity.gameObject);
			}
			identity.MarkForReset();
		}

		public static void ClearLocalObjects()
		{
			s_Objects.Clear();
		}

		// players

		public static bool AddPlayerForConnection(NetworkConnection conn, GameObject player, short playerControllerId)
		{
			NetworkIdentity identity = player != null ? player.GetComponent<NetworkIdentity>() : null;
			if(identity == null)
			{
				Debug.LogError("AddPlayer: playerGameObject has no NetworkIdentity. Please add a NetworkIdentity to " + player);
				return false;
			}
			if(conn == null)
			{
				Debug.LogError("AddPlayer: connection is null");
				return false;
			}
			// Unity first rejects a playerControllerId below 0 or above
			// PlayerController.MaxPlayersPerClient. This stub has no such range check, here or in
			// ReplacePlayerForConnection.
			identity.ResetIfMarked();
			PlayerController existing;
			if(conn.GetPlayerController(playerControllerId, out existing) && existing.gameObject != null)
			{
				Debug.LogError("AddPlayer: player object already exists for playerControllerId of " + playerControllerId);
				return false;
			}
			PlayerController controller = new PlayerController(player, playerControllerId);
			conn.SetPlayerController(controller);
			identity.SetConnectionToClient(conn, playerControllerId);
			SetClientReady(conn);
			if(SetupLocalPlayerForConnection(conn, identity, controller))
			{
				return true;
			}
			FinishPlayerForConnection(conn, identity, player);
			if(identity.localPlayerAuthority)
			{
				identity.SetClientOwner(conn);
			}
			return true;
		}

		public static bool ReplacePlayerForConnection(NetworkConnection conn, GameObject player, short playerControllerId)
		{
			NetworkIdentity identity = player != null ? player.GetComponent<NetworkIdentity>() : null;
			if(identity == null)
			{
				Debug.LogError("ReplacePlayer: playerGameObject has no NetworkIdentity. Please add a NetworkIdentity to " + player);
				return false;
			}
			if(conn == null)
			{
				Debug.LogError("ReplacePlayer: connection is null");
				return false;
			}
			identity.ResetIfMarked();
			PlayerController previous;
			if(conn.GetPlayerController(playerControllerId, out previous) && previous.unetView != null)
			{
				previous.unetView.SetNotLocalPlayer();
				previous.unetView.ClearClientOwner();
			}
			PlayerController controller = new PlayerController(player, playerControllerId);
			conn.SetPlayerController(controller);
			identity.SetConnectionToClient(conn, playerControllerId);
			if(SetupLocalPlayerForConnection(conn, identity, controller))
			{
				return true;
			}
			FinishPlayerForConnection(conn, identity, player);
			if(identity.localPlayerAuthority)
			{
				identity.SetClientOwner(conn);
			}
			return true;
		}

		private static bool SetupLocalPlayerForConnection(NetworkConnection conn, NetworkIdentity identity, PlayerController controller)
		{
			if(!conn.m_IsLocal || localClient == null)
			{
				return false;
			}
			if(!identity.isServer)
			{
				SpawnObject(identity.gameObject);
			}
			localClient.AddLocalPlayer(controller);
			identity.SetClientOwner(conn);
			identity.ForceAuthority(true);
			identity.SetLocalPlayer(controller.playerControllerId);
			return true;
		}

		private static void FinishPlayerForConnection(NetworkConnection conn, NetworkIdentity identity, GameObject player)
		{
			if(!identity.isServer)
			{
				SpawnObject(player);
			}
			OwnerMessage owner = new OwnerMessage();
			owner.netId = identity.netId;
			owner.playerControllerId = identity.playerControllerId;
			conn.Send(MsgType.Owner, owner);
		}

		public static void DestroyPlayersForConnection(NetworkConnection conn)
		{
			if(conn == null || conn.playerControllers.Count == 0)
			{
				return;
			}
			if(conn.clientOwnedObjects != null)
			{
				foreach(NetworkInstanceId netId in new List<NetworkInstanceId>(conn.clientOwnedObjects))
				{
					GameObject obj = FindLocalObject(netId);
					if(obj != null)
					{
						Destroy(obj);
					}
				}
			}
			foreach(PlayerController player in conn.playerControllers)
			{
				if(player.IsValid)
				{
					if(player.unetView != null)
					{
						DestroyObject(player.unetView, true);
					}
					player.gameObject = null;
				}
			}
			conn.playerControllers.Clear();
		}
	}
}
