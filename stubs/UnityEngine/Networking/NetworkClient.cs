// Stand-in for Unity's NetworkClient (UnityEngine.Networking): connects in-process to the server listening on a port of this machine, sends messages to it and runs its handlers for what arrives.
using System;
using System.Collections.Generic;
using System.Net;
using UnityEngine.Networking.NetworkSystem;

namespace UnityEngine.Networking
{
	public class NetworkClient
	{
		private enum ConnectState
		{
			None,
			Connecting,
			Connected,
			Disconnected,
			Failed
		}

		private static readonly List<NetworkClient> s_Clients = new List<NetworkClient>();
		private static bool s_IsActive;

		private readonly Dictionary<short, NetworkMessageDelegate> m_Handlers = new Dictionary<short, NetworkMessageDelegate>();
		private ConnectState m_AsyncConnect = ConnectState.None;
		private string m_ServerIp = "";
		private int m_ServerPort;
		private int m_HostId = -1;
		private HostTopology m_HostTopology;
		internal NetworkConnection m_Connection;
		internal readonly ClientSceneState m_Scene = new ClientSceneState();

		public NetworkClient()
		{
			s_Clients.Add(this);
		}

		public static List<NetworkClient> allClients
		{
			get { return s_Clients; }
		}

		public static bool active
		{
			get { return s_IsActive; }
		}

		public string serverIp
		{
			get { return m_ServerIp; }
		}

		public int serverPort
		{
			get { return m_ServerPort; }
		}

		public NetworkConnection connection
		{
			get { return m_Connection; }
		}

		public Dictionary<short, NetworkMessageDelegate> handlers
		{
			get { return m_Handlers; }
		}

		public HostTopology hostTopology
		{
			get { return m_HostTopology; }
		}

		public bool isConnected
		{
			get { return m_AsyncConnect == ConnectState.Connected; }
		}

		internal virtual bool isLocalClient
		{
			get { return false; }
		}

		private ConnectionConfig Config
		{
			get { return m_HostTopology != null ? m_HostTopology.DefaultConfig : ConnectionConfig.CreateDefault(); }
		}

		public bool Configure(ConnectionConfig config, int maxConnections)
		{
			return Configure(new HostTopology(config, maxConnections));
		}

		public bool Configure(HostTopology topology)
		{
			if(topology == null)
			{
				return false;
			}
			m_HostTopology = topology;
			return true;
		}

		public void Connect(string serverIp, int serverPort)
		{
			if(m_Connection != null && m_Connection.m_Connected)
			{
				Disconnect();
			}
			m_ServerIp = serverIp;
			m_ServerPort = serverPort;
			m_HostId = InProcessNetwork.NextHostId();
			NetworkConnection conn = new NetworkConnection();
			conn.hostId = m_HostId;
			conn.connectionId = 1;
			conn.address = serverIp;
			conn.m_Client = this;
			conn.m_MessageHandlers = m_Handlers;
			conn.m_Config = Config;
			m_Connection = conn;
			m_AsyncConnect = ConnectState.Connecting;
			RegisterSystemHandlers();
			s_IsActive = true;
			ClientScene.ClientStarted(this, false);
			InProcessNetwork.Post(delegate
			{
				CompleteConnect(conn);
			});
		}

		private void CompleteConnect(NetworkConnection conn)
		{
			if(m_Connection != conn || m_AsyncConnect != ConnectState.Connecting)
			{
				return;
			}
			NetworkError error = NetworkError.Ok;
			IPAddress ip;
			if(!InProcessNetwork.IsLocalAddress(m_ServerIp))
			{
				// Unity would reach another machine through its transport. Here any address not of
				// this machine fails: as a timeout when it parses as an IP address, as a DNS
				// failure otherwise.
				error = IPAddress.TryParse(m_ServerIp ?? "", out ip) ? NetworkError.Timeout : NetworkError.DNSFailure;
			}
			else if(!NetworkServer.IsListeningOn(m_ServerPort))
			{
				error = NetworkError.Timeout;
			}
			else if(!NetworkServer.HasRoom())
			{
				error = NetworkError.NoResources;
			}
			if(error != NetworkError.Ok)
			{
				FailConnect(conn, error);
				return;
			}
			NetworkConnection serverEnd = NetworkServer.AcceptRemote(conn);
			conn.m_Connected = true;
			m_AsyncConnect = ConnectState.Connected;
			serverEnd.InvokeHandlerNoData(MsgType.Connect);
			if(conn.m_Connected)
			{
				conn.InvokeHandlerNoData(MsgType.Connect);
			}
		}

		internal void FailConnect(NetworkConnection conn, NetworkError error)
		{
			m_AsyncConnect = ConnectState.Failed;
			conn.lastError = error;
			ClientScene.HandleClientDisconnect(this, conn);
			GenerateError(conn, (int)error);
			conn.InvokeHandlerNoData(MsgType.Disconnect);
		}

		private void GenerateError(NetworkConnection conn, int error)
		{
			if(!m_Handlers.ContainsKey(MsgType.Error))
			{
				return;
			}
			ErrorMessage msg = new ErrorMessage();
			msg.errorCode = error;
			NetworkWriter writer = new NetworkWriter();
			msg.Serialize(writer);
			conn.InvokeHandler(MsgType.Error, new NetworkReader(writer.ToArray(), 0, writer.Position, conn), 0);
		}

		public virtual void Disconnect()
		{
			m_AsyncConnect = ConnectState.Disconnected;
			ClientScene.HandleClientDisconnect(this, m_Connection);
			if(m_Connection != null)
			{
				m_Connection.Disconnect();
				m_Connection.Dispose();
				m_Connection = null;
			}
		}

		// This client closed its connection.
		internal virtual void OnConnectionClosedLocally(NetworkConnection conn)
		{
			if(conn == m_Connection)
			{
				m_AsyncConnect = ConnectState.Disconnected;
				ClientScene.HandleClientDisconnect(this, conn);
			}
		}

		// The server closed this client's connection: the Disconnect handler hears of it.
		internal void OnConnectionClosedByPeer(NetworkConnection conn)
		{
			if(conn != m_Connection || !s_Clients.Contains(this))
			{
				return;
			}
			m_AsyncConnect = ConnectState.Disconnected;
			ClientScene.HandleClientDisconnect(this, conn);
			conn.InvokeHandlerNoData(MsgType.Disconnect);
		}

		public bool Send(short msgType, MessageBase msg)
		{
			return SendByChannel(msgType, msg, 0);
		}

		public bool SendUnreliable(short msgType, MessageBase msg)
		{
			return SendByChannel(msgType, msg, 1);
		}

		public bool SendByChannel(short msgType, MessageBase msg, int channelId)
		{
			if(m_Connection != null)
			{
				if(m_AsyncConnect != ConnectState.Connected)
				{
					Debug.LogError("NetworkClient SendByChannel when not connected to a server");
					return false;
				}
				return m_Connection.SendByChannel(msgType, msg, channelId);
			}
			Debug.LogError("NetworkClient SendByChannel with no connection");
			return false;
		}

		public void Shutdown()
		{
			if(m_Connection != null && m_Connection.m_Connected)
			{
				Disconnect();
			}
			if(m_AsyncConnect != ConnectState.None)
			{
				m_AsyncConnect = ConnectState.Disconnected;
			}
			m_HostId = -1;
			s_Clients.Remove(this);
			if(s_Clients.Count == 0)
			{
				s_IsActive = false;
			}
			ClientScene.ClientGone(this);
		}

		public static void ShutdownAll()
		{
			while(s_Clients.Count > 0)
			{
				s_Clients[0].Shutdown();
			}
			s_IsActive = false;
			ClientScene.ResetAll();
		}

		internal static void ResetAll()
		{
			s_Clients.Clear();
			s_IsActive = false;
		}

		internal void MarkConnected()
		{
			m_AsyncConnect = ConnectState.Connected;
		}

		internal static void SetActive(bool state)
		{
			s_IsActive = state;
		}

		public void RegisterHandler(short msgType, NetworkMessageDelegate handler)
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
			m_Handlers[msgType] = handler;
		}

		internal void RegisterHandlerSafe(short msgType, NetworkMessageDelegate handler)
		{
			if(!m_Handlers.ContainsKey(msgType))
			{
				m_Handlers[msgType] = handler;
			}
		}

		public void UnregisterHandler(short msgType)
		{
			m_Handlers.Remove(msgType);
		}

		// the client's objects

		internal void RegisterSystemHandlers()
		{
			// Unity registers more client system handlers, among them Rpc, SyncEvent and
			// UpdateVars. Here only these five system messages have a handler, so other system
			// messages that arrive find none.
			RegisterHandlerSafe(MsgType.ObjectSpawn, OnObjectSpawn);
			RegisterHandlerSafe(MsgType.ObjectSpawnScene, OnObjectSpawnScene);
			RegisterHandlerSafe(MsgType.ObjectDestroy, OnObjectDestroy);
			RegisterHandlerSafe(MsgType.Owner, OnOwnerMessage);
			RegisterHandlerSafe(MsgType.LocalClientAuthority, OnClientAuthority);
		}

		internal GameObject FindObject(NetworkInstanceId netId)
		{
			NetworkIdentity identity;
			if(m_Scene.objects.TryGetValue(netId, out identity) && identity != null)
			{
				return identity.gameObject;
			}
			if(isLocalClient)
			{
				return NetworkServer.FindLocalObject(netId);
			}
			return null;
		}

		private NetworkIdentity FindIdentity(NetworkInstanceId netId)
		{
			NetworkIdentity identity;
			if(m_Scene.objects.TryGetValue(netId, out identity) && identity != null)
			{
				return identity;
			}
			if(isLocalClient)
			{
				GameObject go = NetworkServer.FindLocalObject(netId);
				if(go != null)
				{
					return go.GetComponent<NetworkIdentity>();
				}
			}
			return null;
		}

		// The host's client shares the server's object.
		internal void RegisterLocalObject(NetworkIdentity identity)
		{
			m_Scene.objects[identity.netId] = identity;
			if(!identity.isClient)
			{
				identity.SetConnectionToServer(m_Connection);
				identity.OnStartClient();
			}
		}

		internal void ForgetObject(NetworkInstanceId netId)
		{
			m_Scene.objects.Remove(netId);
		}

		internal void AddLocalPlayer(PlayerController controller)
		{
			if(controller.unetView != null)
			{
				InternalAddPlayer(controller.unetView, controller.playerControllerId);
			}
		}

		private void InternalAddPlayer(NetworkIdentity identity, short playerControllerId)
		{
			while(playerControllerId >= m_Scene.localPlayers.Count)
			{
				m_Scene.localPlayers.Add(new PlayerController());
			}
			PlayerController controller = new PlayerController(identity.gameObject, playerControllerId);
			m_Scene.localPlayers[playerControllerId] = controller;
			if(m_Scene.readyConnection == null)
			{
				Debug.LogWarning("No ready connection found for setting player controller during InternalAddPlayer");
			}
			else
			{
				m_Scene.readyConnection.SetPlayerController(controller);
			}
		}

		private void OnObjectSpawn(NetworkMessage netMsg)
		{
			ObjectSpawnMessage msg = netMsg.ReadMessage<ObjectSpawnMessage>();
			if(!msg.assetId.IsValid())
			{
				Debug.LogError("OnObjSpawn netId: " + msg.netId + " has invalid asset Id");
				return;
			}
			NetworkIdentity identity = FindIdentity(msg.netId);
			if(identity != null)
			{
				// For an object it already holds, Unity also reactivates it and applies the synced
				// state carried in the spawn message; here only its position changes.
				identity.transform.position = msg.position;
				return;
			}
			GameObject prefab;
			// Before giving up, Unity also tries a spawn handler registered for the asset id; here
			// only registered prefabs are looked up.
			if(!ClientScene.prefabs.TryGetValue(msg.assetId, out prefab) || prefab == null)
			{
				Debug.LogError("Failed to spawn server object, did you forget to add it to the NetworkManager? assetId=" + msg.assetId + " netId=" + msg.netId);
				return;
			}
			GameObject copy = Object.Instantiate(prefab, msg.position, msg.rotation);
			identity = copy.GetComponent<NetworkIdentity>();
			if(identity == null)
			{
				Debug.LogError("Client object spawned for " + msg.assetId + " does not have a NetworkIdentity");
				return;
			}
			identity.MarkForReset();
			identity.ResetIfMarked();
			identity.m_CopyOwner = this;
			identity.SetDynamicAssetId(msg.assetId);
			if(!copy.activeSelf)
			{
				copy.SetActive(true);
			}
			identity.SetNetworkInstanceId(msg.netId);
			identity.SetConnectionToServer(netMsg.conn);
			m_Scene.objects[msg.netId] = identity;
			identity.OnStartClient();
			CheckForOwner(identity);
		}

		// An object of the scene: in this process the server's object itself.
		private void OnObjectSpawnScene(NetworkMessage netMsg)
		{
			ObjectSpawnSceneMessage msg = netMsg.ReadMessage<ObjectSpawnSceneMessage>();
			NetworkIdentity identity;
			if(!NetworkServer.objects.TryGetValue(msg.netId, out identity) || identity == null)
			{
				Debug.LogError("Spawn scene object not found for " + msg.netId);
				return;
			}
			m_Scene.objects[msg.netId] = identity;
			if(!identity.isClient)
			{
				identity.SetConnectionToServer(netMsg.conn);
				identity.OnStartClient();
			}
			CheckForOwner(identity);
		}

		private void OnObjectDestroy(NetworkMessage netMsg)
		{
			ObjectDestroyMessage msg = netMsg.ReadMessage<ObjectDestroyMessage>();
			NetworkIdentity identity;
			if(m_Scene.objects.TryGetValue(msg.netId, out identity))
			{
				// On a remote client Unity calls OnNetworkDestroy on scene objects too and hides
				// them. Here an object shared with the server gets neither the callback nor any
				// change, and is only removed from this client's table.
				m_Scene.objects.Remove(msg.netId);
				// a shared scene object stays the server's to remove
				if(identity != null && identity.m_CopyOwner == this)
				{
					identity.OnNetworkDestroy();
					Object.Destroy(identity.gameObject);
					identity.MarkForReset();
				}
			}
			else
			{
				Debug.LogWarning("Did not find target for destroy message for " + msg.netId);
			}
		}

		private void OnOwnerMessage(NetworkMessage netMsg)
		{
			OwnerMessage msg = netMsg.ReadMessage<OwnerMessage>();
			PlayerController old;
			if(netMsg.conn.GetPlayerController(msg.playerControllerId, out old) && old.unetView != null)
			{
				old.unetView.SetNotLocalPlayer();
			}
			NetworkIdentity identity = FindIdentity(msg.netId);
			if(identity != null)
			{
				identity.SetConnectionToServer(netMsg.conn);
				identity.SetLocalPlayer(msg.playerControllerId);
				InternalAddPlayer(identity, msg.playerControllerId);
			}
			else
			{
				m_Scene.pendingOwners.Add(msg);
			}
		}

		private void CheckForOwner(NetworkIdentity identity)
		{
			for(int i = 0; i < m_Scene.pendingOwners.Count; i++)
			{
				OwnerMessage pending = m_Scene.pendingOwners[i];
				if(pending.netId == identity.netId)
				{
					m_Scene.pendingOwners.RemoveAt(i);
					identity.SetConnectionToServer(m_Connection);
					identity.SetLocalPlayer(pending.playerControllerId);
					InternalAddPlayer(identity, pending.playerControllerId);
					return;
				}
			}
		}

		private void OnClientAuthority(NetworkMessage netMsg)
		{
			ClientAuthorityMessage msg = netMsg.ReadMessage<ClientAuthorityMessage>();
			NetworkIdentity identity = FindIdentity(msg.netId);
			if(identity != null)
			{
				identity.ForceAuthority(msg.authority);
			}
		}
	}

	// The host's own client: connected to the server of this process without a port.
	internal sealed class LocalClient : NetworkClient
	{
		internal override bool isLocalClient
		{
			get { return true; }
		}

		internal void InternalConnectLocalServer()
		{
			NetworkConnection conn = new NetworkConnection();
			conn.hostId = -1;
			conn.connectionId = 0;
			conn.address = "localServer";
			conn.m_Client = this;
			conn.m_IsLocal = true;
			conn.m_MessageHandlers = handlers;
			m_Connection = conn;
			RegisterSystemHandlers();
			SetActive(true);
			ClientScene.ClientStarted(this, true);
			// Unity's local client is marked connected regardless of these cases. Here an inactive
			// server or an existing local connection logs an error, and on the next frame the
			// connection fails with WrongOperation, which reaches the Error and Disconnect
			// handlers if this connection is still the client's.
			if(!NetworkServer.active || NetworkServer.localClientActive)
			{
				Debug.LogError(NetworkServer.active ? "Local Connection already exists" : "ConnectLocalServer: the server is not active");
				InProcessNetwork.Post(delegate
				{
					if(m_Connection == conn)
					{
						FailConnect(conn, NetworkError.WrongOperation);
					}
				});
				return;
			}
			NetworkConnection serverEnd = NetworkServer.AddLocalClient(this, conn);
			conn.m_Config = serverEnd.m_Config;
			conn.m_Connected = true;
			MarkConnected();
			InProcessNetwork.Post(delegate
			{
				if(serverEnd.m_Connected)
				{
					serverEnd.InvokeHandlerNoData(MsgType.Connect);
				}
				if(conn.m_Connected && m_Connection == conn)
				{
					conn.InvokeHandlerNoData(MsgType.Connect);
				}
			});
		}

		public override void Disconnect()
		{
			NetworkConnection conn = m_Connection;
			bool wasConnected = isConnected;
			base.Disconnect();
			if(wasConnected && conn != null)
			{
				// the host's client hears of its own disconnect on the next frame, if it is still running
				InProcessNetwork.Post(delegate
				{
					if(allClients.Contains(this))
					{
						conn.InvokeHandlerNoData(MsgType.Disconnect);
					}
				});
			}
		}

		internal override void OnConnectionClosedLocally(NetworkConnection conn)
		{
			base.OnConnectionClosedLocally(conn);
			NetworkServer.RemoveLocalClient(conn.m_Peer);
		}
	}
}
