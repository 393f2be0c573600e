// Stand-in for Unity's ClientScene (UnityEngine.Networking): the ready state, local players and objects of the client this process runs (the host's or the first connected client, or the one last made ready), and the registered prefabs.
using System.Collections.Generic;
using UnityEngine.Networking.NetworkSystem;

namespace UnityEngine.Networking
{
	// What Unity keeps in ClientScene, held per client so that several clients may run in one process.
	internal sealed class ClientSceneState
	{
		internal bool isReady;
		internal NetworkConnection readyConnection;
		internal readonly List<PlayerController> localPlayers = new List<PlayerController>();
		internal readonly Dictionary<NetworkInstanceId, NetworkIdentity> objects = new Dictionary<NetworkInstanceId, NetworkIdentity>();
		internal readonly List<OwnerMessage> pendingOwners = new List<OwnerMessage>();
	}

	public class ClientScene
	{
		private static readonly Dictionary<NetworkHash128, GameObject> s_Prefabs = new Dictionary<NetworkHash128, GameObject>();
		private static ClientSceneState s_Detached = new ClientSceneState();
		private static NetworkClient s_Current;
		private static int s_ExplicitChanges;

		private static ClientSceneState State
		{
			// Unity keeps one ready state, local player list and object table for the whole
			// process; this stub keeps one set per NetworkClient and reads the current client's
			// set, or a detached set when no client is current.
			get { return s_Current != null ? s_Current.m_Scene : s_Detached; }
		}

		public static List<PlayerController> localPlayers
		{
			get { return State.localPlayers; }
		}

		public static bool ready
		{
			get { return State.isReady; }
		}

		public static NetworkConnection readyConnection
		{
			get { return State.readyConnection; }
		}

		public static Dictionary<NetworkInstanceId, NetworkIdentity> objects
		{
			get { return State.objects; }
		}

		public static Dictionary<NetworkHash128, GameObject> prefabs
		{
			get { return s_Prefabs; }
		}

		// which client ClientScene speaks for

		internal static void ClientStarted(NetworkClient client, bool makeCurrent)
		{
			if(makeCurrent || s_Current == null || !NetworkClient.allClients.Contains(s_Current))
			{
				s_Current = client;
				s_ExplicitChanges++;
			}
		}

		internal static void ClientGone(NetworkClient client)
		{
			if(s_Current == client)
			{
				List<NetworkClient> clients = NetworkClient.allClients;
				s_Current = clients.Count > 0 ? clients[0] : null;
				s_ExplicitChanges++;
			}
		}

		private static void MakeCurrent(NetworkConnection conn)
		{
			if(conn != null && conn.m_Client != null && conn.m_Client != s_Current)
			{
				s_Current = conn.m_Client;
				s_ExplicitChanges++;
			}
		}

		// While a client runs its handlers, ClientScene speaks for it.
		internal static NetworkClient Enter(NetworkClient client)
		{
			NetworkClient previous = s_Current;
			if(client != null)
			{
				s_Current = client;
			}
			s_EnterMark = s_ExplicitChanges;
			return previous;
		}

		private static int s_EnterMark;

		internal static void Leave(NetworkClient previous)
		{
			if(s_ExplicitChanges != s_EnterMark)
			{
				return;
			}
			if(previous != null && NetworkClient.allClients.Contains(previous))
			{
				s_Current = previous;
			}
			else if(s_Current != null && !NetworkClient.allClients.Contains(s_Current))
			{
				List<NetworkClient> clients = NetworkClient.allClients;
				s_Current = clients.Count > 0 ? clients[0] : null;
			}
		}

		internal static void ResetAll()
		{
			s_Prefabs.Clear();
			s_Detached = new ClientSceneState();
			s_Current = null;
			s_ExplicitChanges = 0;
			s_EnterMark = 0;
		}

		internal static void HandleClientDisconnect(NetworkClient client, NetworkConnection conn)
		{
			ClientSceneState state = client.m_Scene;
			if(state.readyConnection == conn && state.isReady)
			{
				state.isReady = false;
				state.readyConnection = null;
			}
		}

		internal static void SetNotReady()
		{
			State.isReady = false;
		}

		// ready and players

		public static bool Ready(NetworkConnection conn)
		{
			if(conn == null)
			{
				Debug.LogError("Ready() called with invalid connection object: conn=null");
				return false;
			}
			// Unlike Unity, a connection given here first makes ClientScene speak for that
			// connection's client, so the ready check and the state set below belong to that
			// client alone.
			MakeCurrent(conn);
			ClientSceneState state = State;
			if(state.isReady)
			{
				Debug.LogError("A connection has already been set as ready. There can only be one.");
				return false;
			}
			conn.Send(MsgType.Ready, new ReadyMessage());
			state.isReady = true;
			state.readyConnection = conn;
			conn.isReady = true;
			return true;
		}

		public static bool AddPlayer(short playerControllerId)
		{
			return AddPlayer(null, playerControllerId);
		}

		public static bool AddPlayer(NetworkConnection readyConn, short playerControllerId)
		{
			if(playerControllerId < 0)
			{
				Debug.LogError("ClientScene::AddPlayer: playerControllerId of " + playerControllerId + " is negative");
				return false;
			}
			if(playerControllerId > PlayerController.MaxPlayersPerClient)
			{
				Debug.LogError("ClientScene::AddPlayer: playerControllerId of " + playerControllerId + " is too high, max is " + PlayerController.MaxPlayersPerClient);
				return false;
			}
			if(playerControllerId > PlayerController.MaxPlayersPerClient / 2)
			{
				Debug.LogWarning("ClientScene::AddPlayer: playerControllerId of " + playerControllerId + " is unusually high");
			}
			MakeCurrent(readyConn);
			ClientSceneState state = State;
			while(playerControllerId >= state.localPlayers.Count)
			{
				state.localPlayers.Add(new PlayerController());
			}
			if(readyConn == null)
			{
				if(!state.isReady)
				{
					Debug.LogError("Must call AddPlayer() with a connection the first time to become ready.");
					return false;
				}
			}
			else
			{
				state.isReady = true;
				state.readyConnection = readyConn;
			}
			PlayerController existing;
			if(state.readyConnection.GetPlayerController(playerControllerId, out existing) && existing.gameObject != null)
			{
				Debug.LogError("ClientScene::AddPlayer: playerControllerId of " + playerControllerId + " already in use.");
				return false;
			}
			AddPlayerMessage msg = new AddPlayerMessage();
			msg.playerControllerId = playerControllerId;
			state.readyConnection.Send(MsgType.AddPlayer, msg);
			return true;
		}

		public static bool RemovePlayer(short playerControllerId)
		{
			ClientSceneState state = State;
			PlayerController controller;
			if(state.readyConnection != null && state.readyConnection.GetPlayerController(playerControllerId, out controller))
			{
				RemovePlayerMessage msg = new RemovePlayerMessage();
				msg.playerControllerId = playerControllerId;
				state.readyConnection.Send(MsgType.RemovePlayer, msg);
				state.readyConnection.RemovePlayerController(playerControllerId);
				state.localPlayers[playerControllerId] = new PlayerController();
				if(controller.gameObject != null)
				{
					Object.Destroy(controller.gameObject);
				}
				return true;
			}
			Debug.LogError("Failed to find player ID " + playerControllerId);
			return false;
		}

		public static NetworkClient ConnectLocalServer()
		{
			LocalClient client = new LocalClient();
			client.InternalConnectLocalServer();
			return client;
		}

		// prefabs

		public static void RegisterPrefab(GameObject prefab)
		{
			NetworkIdentity identity = prefab != null ? prefab.GetComponent<NetworkIdentity>() : null;
			if(identity == null)
			{
				Debug.LogError("Could not register '" + (prefab != null ? prefab.name : "null") + "' since it contains no NetworkIdentity component");
				return;
			}
			if(!identity.assetId.IsValid())
			{
				// the editor gives a prefab its asset id; here it comes from the prefab's name
				identity.SetDynamicAssetId(NetworkHash128.FromName(prefab.name));
			}
			s_Prefabs[identity.assetId] = prefab;
		}

		public static void RegisterPrefab(GameObject prefab, NetworkHash128 newAssetId)
		{
			NetworkIdentity identity = prefab != null ? prefab.GetComponent<NetworkIdentity>() : null;
			if(identity == null)
			{
				Debug.LogError("Could not register '" + (prefab != null ? prefab.name : "null") + "' since it contains no NetworkIdentity component");
				return;
			}
			identity.SetDynamicAssetId(newAssetId);
			s_Prefabs[identity.assetId] = prefab;
		}

		public static void UnregisterPrefab(GameObject prefab)
		{
			NetworkIdentity identity = prefab != null ? prefab.GetComponent<NetworkIdentity>() : null;
			if(identity == null)
			{
				Debug.LogError("Could not unregister '" + (prefab != null ? prefab.name : "null") + "' since it contains no NetworkIdentity component");
				return;
			}
			s_Prefabs.Remove(identity.assetId);
		}

		// objects

		public static GameObject FindLocalObject(NetworkInstanceId netId)
		{
			if(s_Current != null)
			{
				return s_Current.FindObject(netId);
			}
			NetworkIdentity identity;
			if(s_Detached.objects.TryGetValue(netId, out identity) && identity != null)
			{
				return identity.gameObject;
			}
			return null;
		}

		public static void DestroyAllClientObjects()
		{
			ClientSceneState state = State;
			foreach(NetworkIdentity identity in new List<NetworkIdentity>(state.objects.Values))
			{
				if(identity == null || identity.gameObject == null)
				{
					continue;
				}
				// Unity first tries unspawn handlers, then destroys an object without a scene id
				// and hides one with a scene id. Here a copy that a client spawned from a prefab
				// is destroyed. An object shared with the server is destroyed or hidden only on
				// the host's client; on any other client it is just dropped from the table.
				if(identity.m_CopyOwner != null)
				{
					Object.Destroy(identity.gameObject);
				}
				else if(s_Current != null && s_Current.isLocalClient)
				{
					// the host's client removes the objects it shares with the server
					if(identity.assetId.IsValid())
					{
						Object.Destroy(identity.gameObject);
					}
					else
					{
						identity.MarkForReset();
						identity.gameObject.SetActive(false);
					}
				}
			}
			state.objects.Clear();
		}
	}
}
