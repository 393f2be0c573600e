// Stand-in for Unity's NetworkManager (UnityEngine.Networking): starts and stops the server, client or host of this process, handles the system messages and calls its virtual On... methods as Unity does.
using System.Collections.Generic;
using UnityEngine.Networking.NetworkSystem;
using UnityEngine.SceneManagement;

namespace UnityEngine.Networking
{
	[AddComponentMenu("Network/NetworkManager")]
	public class NetworkManager : MonoBehaviour
	{
		public static NetworkManager singleton;
		public static string networkSceneName = "";

		public string networkAddress = "localhost";
		public int networkPort = 7777;
		public int maxConnections = 4;
		public bool dontDestroyOnLoad = true;
		public bool autoCreatePlayer = true;
		public GameObject playerPrefab;
		public List<GameObject> spawnPrefabs = new List<GameObject>();
		public string onlineScene = "";
		public string offlineScene = "";
		public ConnectionConfig connectionConfig;

		public NetworkClient client;
		public bool isNetworkActive;

		private NetworkConnection m_ClientReadyConnection;

		internal static void ResetAll()
		{
			singleton = null;
			networkSceneName = "";
		}

		protected void Awake()
		{
			InitializeSingleton();
		}

		private void InitializeSingleton()
		{
			if(singleton != null && singleton == this)
			{
				return;
			}
			if(dontDestroyOnLoad)
			{
				if(singleton != null)
				{
					Debug.Log("Multiple NetworkManagers detected in the scene. Only one NetworkManager can exist at a time. The duplicate NetworkManager will not be used.");
					Destroy(gameObject);
					return;
				}
				singleton = this;
				DontDestroyOnLoad(gameObject);
			}
			else
			{
				singleton = this;
			}
		}

		private HostTopology CreateTopology()
		{
			return new HostTopology(connectionConfig ?? ConnectionConfig.CreateDefault(), Mathf.Max(1, maxConnections));
		}

		// server

		public bool StartServer()
		{
			InitializeSingleton();
			OnStartServer();
			NetworkServer.Configure(CreateTopology());
			if(!NetworkServer.Listen(networkPort))
			{
				Debug.LogError("StartServer listen failed.");
				return false;
			}
			RegisterServerMessages();
			isNetworkActive = true;
			string sceneName = SceneManager.GetActiveScene().name;
			if(!string.IsNullOrEmpty(onlineScene) && onlineScene != sceneName && onlineScene != offlineScene)
			{
				ServerChangeScene(onlineScene);
			}
			else
			{
				NetworkServer.SpawnObjects();
			}
			return true;
		}

		private void RegisterServerMessages()
		{
			NetworkServer.RegisterHandler(MsgType.Connect, OnServerConnectInternal);
			NetworkServer.RegisterHandler(MsgType.Disconnect, OnServerDisconnectInternal);
			NetworkServer.RegisterHandler(MsgType.Ready, OnServerReadyMessageInternal);
			NetworkServer.RegisterHandler(MsgType.AddPlayer, OnServerAddPlayerMessageInternal);
			NetworkServer.RegisterHandler(MsgType.RemovePlayer, OnServerRemovePlayerMessageInternal);
			NetworkServer.RegisterHandler(MsgType.Error, OnServerErrorInternal);
		}

		public void StopServer()
		{
			if(!NetworkServer.active)
			{
				return;
			}
			OnStopServer();
			NetworkServer.Shutdown();
			isNetworkActive = false;
			if(!string.IsNullOrEmpty(offlineScene))
			{
				// Unity reaches the offline scene through ServerChangeScene, which loads it
				// asynchronously. This stub loads it with SceneManager.LoadScene and sets
				// networkSceneName itself.
				SceneManager.LoadScene(offlineScene);
				networkSceneName = offlineScene;
			}
		}

		public virtual void ServerChangeScene(string newSceneName)
		{
			if(string.IsNullOrEmpty(newSceneName))
			{
				Debug.LogError("ServerChangeScene empty scene name");
				return;
			}
			NetworkServer.SetAllClientsNotReady();
			networkSceneName = newSceneName;
			// the scene loads at the start of the next frame; then the scene's objects spawn and OnServerSceneChanged follows
			AsyncOperation loading = SceneManager.LoadSceneAsync(newSceneName);
			NetworkServer.SendToAll(MsgType.Scene, new StringMessage(networkSceneName));
			if(loading != null)
			{
				string sceneName = newSceneName;
				loading.completed += delegate(AsyncOperation operation)
				{
					if(networkSceneName == sceneName)
					{
						NetworkServer.SpawnObjects();
						OnServerSceneChanged(sceneName);
					}
				};
			}
		}

		private void OnServerConnectInternal(NetworkMessage netMsg)
		{
			if(!string.IsNullOrEmpty(networkSceneName) && networkSceneName != offlineScene)
			{
				netMsg.conn.Send(MsgType.Scene, new StringMessage(networkSceneName));
			}
			OnServerConnect(netMsg.conn);
		}

		private void OnServerDisconnectInternal(NetworkMessage netMsg)
		{
			OnServerDisconnect(netMsg.conn);
		}

		private void OnServerReadyMessageInternal(NetworkMessage netMsg)
		{
			OnServerReady(netMsg.conn);
		}

		private void OnServerAddPlayerMessageInternal(NetworkMessage netMsg)
		{
			AddPlayerMessage msg = netMsg.ReadMessage<AddPlayerMessage>();
			// Unity reads any extra bytes sent with the AddPlayer message and passes them to the
			// OnServerAddPlayer overload that takes a NetworkReader. This stub always calls the
			// two-argument overload and drops those bytes.
			OnServerAddPlayer(netMsg.conn, msg.playerControllerId);
		}

		private void OnServerRemovePlayerMessageInternal(NetworkMessage netMsg)
		{
			RemovePlayerMessage msg = netMsg.ReadMessage<RemovePlayerMessage>();
			PlayerController player;
			netMsg.conn.GetPlayerController(msg.playerControllerId, out player);
			OnServerRemovePlayer(netMsg.conn, player);
			netMsg.conn.RemovePlayerController(msg.playerControllerId);
		}

		private void OnServerErrorInternal(NetworkMessage netMsg)
		{
			ErrorMessage msg = netMsg.ReadMessage<ErrorMessage>();
			OnServerError(netMsg.conn, msg.errorCode);
		}

		// client

		public NetworkClient StartClient()
		{
			InitializeSingleton();
			client = new NetworkClient();
			client.Configure(CreateTopology());
			RegisterClientMessages(client);
			client.Connect(networkAddress, networkPort);
			isNetworkActive = true;
			OnStartClient(client);
			return client;
		}

		public virtual NetworkClient StartHost()
		{
			OnStartHost();
			if(StartServer())
			{
				NetworkClient localClient = ConnectLocalClient();
				OnStartClient(localClient);
				return localClient;
			}
			return null;
		}

		private NetworkClient ConnectLocalClient()
		{
			networkAddress = "localhost";
			client = ClientScene.ConnectLocalServer();
			RegisterClientMessages(client);
			return client;
		}

		private void RegisterClientMessages(NetworkClient target)
		{
			target.RegisterHandler(MsgType.Connect, OnClientConnectInternal);
			target.RegisterHandler(MsgType.Disconnect, OnClientDisconnectInternal);
			target.RegisterHandler(MsgType.NotReady, OnClientNotReadyMessageInternal);
			target.RegisterHandler(MsgType.Error, OnClientErrorInternal);
			target.RegisterHandler(MsgType.Scene, OnClientSceneInternal);
			if(playerPrefab != null)
			{
				ClientScene.RegisterPrefab(playerPrefab);
			}
			foreach(GameObject prefab in spawnPrefabs)
			{
				if(prefab != null)
				{
					ClientScene.RegisterPrefab(prefab);
				}
			}
		}

		public void StopHost()
		{
			OnStopHost();
			StopServer();
			StopClient();
		}

		public void StopClient()
		{
			OnStopClient();
			ClientScene.DestroyAllClientObjects();
			if(client != null)
			{
				client.Disconnect();
				client.Shutdown();
				client = null;
			}
			isNetworkActive = NetworkServer.active;
			if(!string.IsNullOrEmpty(offlineScene) && !NetworkServer.active)
			{
				SceneManager.LoadScene(offlineScene);
			}
		}

		private bool IsClientConnected()
		{
			return client != null && client.isConnected;
		}

		private void OnClientConnectInternal(NetworkMessage netMsg)
		{
			string loadedSceneName = SceneManager.GetActiveScene().name;
			if(string.IsNullOrEmpty(onlineScene) || onlineScene == offlineScene || loadedSceneName == onlineScene)
			{
				OnClientConnect(netMsg.conn);
			}
			else
			{
				// the server's Scene message follows; the connect is reported once the scene is there
				m_ClientReadyConnection = netMsg.conn;
			}
		}

		private void OnClientDisconnectInternal(NetworkMessage netMsg)
		{
			if(!string.IsNullOrEmpty(offlineScene) && !NetworkServer.active)
			{
				SceneManager.LoadScene(offlineScene);
			}
			OnClientDisconnect(netMsg.conn);
		}

		private void OnClientNotReadyMessageInternal(NetworkMessage netMsg)
		{
			ClientScene.SetNotReady();
			OnClientNotReady(netMsg.conn);
		}

		private void OnClientErrorInternal(NetworkMessage netMsg)
		{
			ErrorMessage msg = netMsg.ReadMessage<ErrorMessage>();
			OnClientError(netMsg.conn, msg.errorCode);
		}

		private void OnClientSceneInternal(NetworkMessage netMsg)
		{
			string newSceneName = netMsg.reader.ReadString();
			NetworkConnection conn = netMsg.conn;
			// one scene is shared in this process: a server here loads it for every client
			if(IsClientConnected() && !NetworkServer.active && SceneManager.GetActiveScene().name != newSceneName)
			{
				AsyncOperation loading = SceneManager.LoadSceneAsync(newSceneName);
				if(loading != null)
				{
					loading.completed += delegate(AsyncOperation operation)
					{
						FinishClientScene(conn);
					};
				}
				return;
			}
			FinishClientScene(conn);
		}

		private void FinishClientScene(NetworkConnection conn)
		{
			if(m_ClientReadyConnection != null)
			{
				NetworkConnection readyConn = m_ClientReadyConnection;
				m_ClientReadyConnection = null;
				OnClientConnect(readyConn);
			}
			OnClientSceneChanged(conn);
		}

		// server callbacks

		public virtual void OnServerConnect(NetworkConnection conn)
		{
		}

		public virtual void OnServerDisconnect(NetworkConnection conn)
		{
			// Unity also logs an error here when the connection's lastError is not
			// NetworkError.Ok. This stub only destroys the connection's players.
			NetworkServer.DestroyPlayersForConnection(conn);
		}

		public virtual void OnServerReady(NetworkConnection conn)
		{
			NetworkServer.SetClientReady(conn);
		}

		public virtual void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
		{
			if(playerPrefab == null)
			{
				Debug.LogError("The PlayerPrefab is empty on the NetworkManager. Please setup a PlayerPrefab object.");
				return;
			}
			if(playerPrefab.GetComponent<NetworkIdentity>() == null)
			{
				Debug.LogError("The PlayerPrefab does not have a NetworkIdentity. Please add a NetworkIdentity to the player prefab.");
				return;
			}
			if(playerControllerId < conn.playerControllers.Count && conn.playerControllers[playerControllerId].IsValid &&
				conn.playerControllers[playerControllerId].gameObject != null)
			{
				Debug.LogError("There is already a player at that playerControllerId for this connections.");
				return;
			}
			// Unity places the player at the transform returned by GetStartPosition, chosen from
			// the registered start positions by playerSpawnMethod, and falls back to the origin
			// only when there is none. This stub always spawns at Vector3.zero with no rotation.
			GameObject player = Instantiate(playerPrefab, Vector3.zero, Quaternion.identity);
			NetworkServer.AddPlayerForConnection(conn, player, playerControllerId);
		}

		public virtual void OnServerRemovePlayer(NetworkConnection conn, PlayerController player)
		{
			if(player != null && player.gameObject != null)
			{
				NetworkServer.Destroy(player.gameObject);
			}
		}

		public virtual void OnServerError(NetworkConnection conn, int errorCode)
		{
		}

		public virtual void OnServerSceneChanged(string sceneName)
		{
		}

		// client callbacks

		public virtual void OnClientConnect(NetworkConnection conn)
		{
			if(string.IsNullOrEmpty(onlineScene) || onlineScene == offlineScene)
			{
				ClientScene.Ready(conn);
				if(autoCreatePlayer)
				{
					ClientScene.AddPlayer(0);
				}
			}
		}

		public virtual void OnClientDisconnect(NetworkConnection conn)
		{
			// Unity also logs an error here when the connection's lastError is not
			// NetworkError.Ok. This stub only stops the client.
			StopClient();
		}

		public virtual void OnClientError(NetworkConnection conn, int errorCode)
		{
		}

		public virtual void OnClientNotReady(NetworkConnection conn)
		{
		}

		public virtual void OnClientSceneChanged(NetworkConnection conn)
		{
			ClientScene.Ready(conn);
			if(!autoCreatePlayer)
			{
				return;
			}
			bool addPlayer = ClientScene.localPlayers.Count == 0;
			bool foundPlayer = false;
			foreach(PlayerController player in ClientScene.localPlayers)
			{
				if(player.gameObject != null)
				{
					foundPlayer = true;
					break;
				}
			}
			if(!foundPlayer)
			{
				addPlayer = true;
			}
			if(addPlayer)
			{
				ClientScene.AddPlayer(0);
			}
		}

		// start and stop callbacks

		public virtual void OnStartHost()
		{
		}

		public virtual void OnStartServer()
		{
		}

		public virtual void OnStartClient(NetworkClient client)
		{
		}

		public virtual void OnStopServer()
		{
		}

		public virtual void OnStopClient()
		{
		}

		public virtual void OnStopHost()
		{
		}
	}
}
