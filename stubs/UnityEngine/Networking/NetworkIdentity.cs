// Stand-in for Unity's NetworkIdentity (UnityEngine.Networking): the network id and roles of an object; calls the NetworkBehaviours' start and destroy callbacks as it is spawned, owned and removed.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine.Networking.NetworkSystem;

namespace UnityEngine.Networking
{
	public sealed class NetworkIdentity : MonoBehaviour
	{
		[SerializeField]
		private bool m_ServerOnly;
		[SerializeField]
		private bool m_LocalPlayerAuthority;
		[SerializeField]
		private NetworkHash128 m_AssetId;

		private NetworkInstanceId m_NetId;
		private bool m_IsServer;
		private bool m_IsClient;
		private bool m_HasAuthority;
		private bool m_IsLocalPlayer;
		private short m_PlayerId = -1;
		private bool m_Reset;
		private NetworkConnection m_ConnectionToServer;
		private NetworkConnection m_ConnectionToClient;
		private NetworkConnection m_ClientAuthorityOwner;
		private List<NetworkConnection> m_Observers;
		// the remote client that made this object as its copy of a server object
		internal NetworkClient m_CopyOwner;

		public bool isClient
		{
			get { return m_IsClient; }
		}

		public bool isServer
		{
			get { return m_IsServer; }
		}

		public bool hasAuthority
		{
			get { return m_HasAuthority; }
		}

		public NetworkInstanceId netId
		{
			get { return m_NetId; }
		}

		public bool serverOnly
		{
			get { return m_ServerOnly; }
			set { m_ServerOnly = value; }
		}

		public bool localPlayerAuthority
		{
			get { return m_LocalPlayerAuthority; }
			set { m_LocalPlayerAuthority = value; }
		}

		public NetworkConnection clientAuthorityOwner
		{
			get { return m_ClientAuthorityOwner; }
		}

		public NetworkHash128 assetId
		{
			get { return m_AssetId; }
		}

		public bool isLocalPlayer
		{
			get { return m_IsLocalPlayer; }
		}

		public short playerControllerId
		{
			get { return m_PlayerId; }
		}

		public NetworkConnection connectionToServer
		{
			get { return m_ConnectionToServer; }
		}

		public NetworkConnection connectionToClient
		{
			get { return m_ConnectionToClient; }
		}

		public ReadOnlyCollection<NetworkConnection> observers
		{
			get { return m_Observers != null ? m_Observers.AsReadOnly() : null; }
		}

		internal List<NetworkConnection> observerList
		{
			get
			{
				if(m_Observers == null)
				{
					m_Observers = new List<NetworkConnection>();
				}
				return m_Observers;
			}
		}

		internal void SetDynamicAssetId(NetworkHash128 newAssetId)
		{
			if(!m_AssetId.IsValid() || m_AssetId.Equals(newAssetId))
			{
				m_AssetId = newAssetId;
			}
			else
			{
				Debug.LogWarning("SetDynamicAssetId object already has an assetId <" + m_AssetId + ">");
			}
		}

		internal void SetNetworkInstanceId(NetworkInstanceId newNetId)
		{
			m_NetId = newNetId;
		}

		internal void MarkForReset()
		{
			m_Reset = true;
		}

		internal void ResetIfMarked()
		{
			if(!m_Reset)
			{
				return;
			}
			m_Reset = false;
			m_IsServer = false;
			m_IsClient = false;
			m_HasAuthority = false;
			m_IsLocalPlayer = false;
			m_PlayerId = -1;
			m_NetId = NetworkInstanceId.Zero;
			m_ConnectionToServer = null;
			m_ConnectionToClient = null;
			m_ClientAuthorityOwner = null;
			m_Observers = null;
			m_CopyOwner = null;
		}

		private NetworkBehaviour[] Behaviours
		{
			get { return GetComponents<NetworkBehaviour>(); }
		}

		private delegate void BehaviourCall(NetworkBehaviour behaviour);

		private void CallBehaviours(BehaviourCall call)
		{
			foreach(NetworkBehaviour behaviour in Behaviours)
			{
				try
				{
					call(behaviour);
				}
				catch(Exception exception)
				{
					Debug.LogError(exception.ToString());
				}
			}
		}

		// server side

		internal void OnStartServer()
		{
			m_IsServer = true;
			m_HasAuthority = !m_LocalPlayerAuthority;
			if(m_NetId.IsEmpty())
			{
				m_NetId = NetworkServer.GetNextNetworkId();
			}
			NetworkServer.RegisterObject(this);
			CallBehaviours(delegate(NetworkBehaviour behaviour) { behaviour.OnStartServer(); });
			NetworkClient local = NetworkServer.localClient;
			if(local != null && NetworkClient.active)
			{
				local.RegisterLocalObject(this);
			}
			if(m_HasAuthority)
			{
				CallBehaviours(delegate(NetworkBehaviour behaviour) { behaviour.OnStartAuthority(); });
			}
		}

		internal void RebuildObservers()
		{
			foreach(NetworkConnection conn in NetworkServer.connections)
			{
				if(conn != null && conn.isReady)
				{
					AddObserver(conn);
				}
			}
		}

		internal void AddObserver(NetworkConnection conn)
		{
			if(observerList.Contains(conn))
			{
				return;
			}
			observerList.Add(conn);
			conn.m_VisList.Add(this);
			if(conn.m_IsLocal)
			{
				NetworkClient local = NetworkServer.localClient;
				if(local != null)
				{
					local.RegisterLocalObject(this);
				}
			}
			else if(!m_ServerOnly)
			{
				SendSpawnMessage(conn);
			}
		}

		private void SendSpawnMessage(NetworkConnection conn)
		{
			if(m_AssetId.IsValid())
			{
				ObjectSpawnMessage msg = new ObjectSpawnMessage();
				msg.netId = m_NetId;
				msg.assetId = m_AssetId;
				msg.position = transform.position;
				msg.rotation = transform.rotation;
				conn.Send(MsgType.ObjectSpawn, msg);
			}
			else
			{
				ObjectSpawnSceneMessage msg = new ObjectSpawnSceneMessage();
				msg.netId = m_NetId;
				conn.Send(MsgType.ObjectSpawnScene, msg);
			}
		}

		internal void RemoveObserverInternal(NetworkConnection conn)
		{
			if(m_Observers != null)
			{
				m_Observers.Remove(conn);
			}
		}

		internal void ClearObservers()
		{
			if(m_Observers != null)
			{
				foreach(NetworkConnection conn in m_Observers)
				{
					conn.m_VisList.Remove(this);
				}
				m_Observers.Clear();
			}
		}

		internal void SetConnectionToClient(NetworkConnection conn, short newPlayerControllerId)
		{
			m_PlayerId = newPlayerControllerId;
			m_ConnectionToClient = conn;
		}

		internal void SetConnectionToServer(NetworkConnection conn)
		{
			m_ConnectionToServer = conn;
		}

		internal void SetClientOwner(NetworkConnection conn)
		{
			if(m_ClientAuthorityOwner != null && m_ClientAuthorityOwner != conn)
			{
				Debug.LogError("SetClientOwner m_ClientAuthorityOwner already set!");
			}
			m_ClientAuthorityOwner = conn;
			m_ClientAuthorityOwner.AddOwnedObject(this);
		}

		internal void ClearClientOwner()
		{
			m_ClientAuthorityOwner = null;
		}

		public bool AssignClientAuthority(NetworkConnection conn)
		{
			if(!m_IsServer)
			{
				Debug.LogError("AssignClientAuthority can only be call on the server for spawned objects.");
				return false;
			}
			if(!m_LocalPlayerAuthority)
			{
				Debug.LogError("AssignClientAuthority can only be used for NetworkIdentity component with LocalPlayerAuthority set.");
				return false;
			}
			if(m_ClientAuthorityOwner != null && conn != m_ClientAuthorityOwner)
			{
				Debug.LogError("AssignClientAuthority for " + gameObject + " already has an owner. Use RemoveClientAuthority() first.");
				return false;
			}
			if(conn == null)
			{
				Debug.LogError("AssignClientAuthority for " + gameObject + " owner cannot be null. Use RemoveClientAuthority() instead.");
				return false;
			}
			m_ClientAuthorityOwner = conn;
			m_ClientAuthorityOwner.AddOwnedObject(this);
			ForceAuthority(false);
			ClientAuthorityMessage msg = new ClientAuthorityMessage();
			msg.netId = m_NetId;
			msg.authority = true;
			conn.Send(MsgType.LocalClientAuthority, msg);
			return true;
		}

		public bool RemoveClientAuthority(NetworkConnection conn)
		{
			if(!m_IsServer)
			{
				Debug.LogError("RemoveClientAuthority can only be call on the server for spawned objects.");
				return false;
			}
			if(m_ConnectionToClient != null)
			{
				Debug.LogError("RemoveClientAuthority cannot remove authority for a player object");
				return false;
			}
			if(m_ClientAuthorityOwner == null)
			{
				Debug.LogError("RemoveClientAuthority for " + gameObject + " has no clientAuthority owner.");
				return false;
			}
			if(m_ClientAuthorityOwner != conn)
			{
				Debug.LogError("RemoveClientAuthority for " + gameObject + " has different owner.");
				return false;
			}
			m_ClientAuthorityOwner.RemoveOwnedObject(this);
			m_ClientAuthorityOwner = null;
			ForceAuthority(true);
			ClientAuthorityMessage msg = new ClientAuthorityMessage();
			msg.netId = m_NetId;
			msg.authority = false;
			conn.Send(MsgType.LocalClientAuthority, msg);
			return true;
		}

		// both sides

		internal void ForceAuthority(bool authority)
		{
			if(m_HasAuthority == authority)
			{
				return;
			}
			m_HasAuthority = authority;
			if(authority)
			{
				CallBehaviours(delegate(NetworkBehaviour behaviour) { behaviour.OnStartAuthority(); });
			}
			else
			{
				CallBehaviours(delegate(NetworkBehaviour behaviour) { behaviour.OnStopAuthority(); });
			}
		}

		// client side

		internal void OnStartClient()
		{
			m_IsClient = true;
			CallBehaviours(delegate(NetworkBehaviour behaviour) { behaviour.OnStartClient(); });
		}

		internal void SetLocalPlayer(short localPlayerControllerId)
		{
			m_IsLocalPlayer = true;
			m_PlayerId = localPlayerControllerId;
			bool hadAuthority = m_HasAuthority;
			if(m_LocalPlayerAuthority)
			{
				m_HasAuthority = true;
			}
			CallBehaviours(delegate(NetworkBehaviour behaviour)
			{
				behaviour.OnStartLocalPlayer();
				if(m_LocalPlayerAuthority && !hadAuthority)
				{
					behaviour.OnStartAuthority();
				}
			});
		}

		internal void SetNotLocalPlayer()
		{
			m_IsLocalPlayer = false;
			if(m_IsServer && NetworkServer.localClientActive)
			{
				// the host keeps authority over its own objects
				return;
			}
			m_HasAuthority = false;
		}

		internal void OnNetworkDestroy()
		{
			CallBehaviours(delegate(NetworkBehaviour behaviour) { behaviour.OnNetworkDestroy(); });
		}

		// A spawned object the server destroys is removed on the clients too.
		private void OnDestroy()
		{
			if(m_IsServer && NetworkServer.active)
			{
				NetworkServer.OnIdentityDestroyed(this);
			}
		}

		public override string ToString()
		{
			return gameObject != null ? gameObject.name + " (NetworkIdentity " + m_NetId + ")" : "NetworkIdentity " + m_NetId;
		}
	}
}
