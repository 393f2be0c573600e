// Stand-in for Unity's NetworkConnection (UnityEngine.Networking): one end of an in-process connection; sends serialized messages to its peer end through the queue the frame delivers.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
	public class NetworkConnection : IDisposable
	{
		public int hostId = -1;
		public int connectionId = -1;
		public bool isReady;
		public string address;
		public float lastMessageTime;

		private List<PlayerController> m_PlayerControllers = new List<PlayerController>();
		private HashSet<NetworkInstanceId> m_ClientOwnedObjects;
		internal List<NetworkIdentity> m_VisList = new List<NetworkIdentity>();
		internal Dictionary<short, NetworkMessageDelegate> m_MessageHandlers = new Dictionary<short, NetworkMessageDelegate>();

		// the other end of this connection
		internal NetworkConnection m_Peer;
		// the client this end belongs to, or null on the server's ends
		internal NetworkClient m_Client;
		// an end of the host's local client connection
		internal bool m_IsLocal;
		internal bool m_Connected;
		internal ConnectionConfig m_Config;
		private bool m_Disposed;

		public NetworkConnection()
		{
		}

		public List<PlayerController> playerControllers
		{
			get { return m_PlayerControllers; }
		}

		public HashSet<NetworkInstanceId> clientOwnedObjects
		{
			get { return m_ClientOwnedObjects; }
		}

		public bool isConnected
		{
			get { return m_Connected; }
		}

		public NetworkError lastError { get; internal set; }

		public void Disconnect()
		{
			if(!m_Connected)
			{
				return;
			}
			m_Connected = false;
			NetworkConnection peer = m_Peer;
			if(m_Client != null)
			{
				m_Client.OnConnectionClosedLocally(this);
			}
			else
			{
				NetworkServer.OnConnectionClosedLocally(this);
			}
			if(peer != null && peer.m_Connected)
			{
				InProcessNetwork.Post(delegate
				{
					peer.TransportDisconnected();
				});
			}
		}

		// The peer closed this connection: the owning side learns of it as Unity's transport reports it.
		internal void TransportDisconnected()
		{
			if(!m_Connected)
			{
				return;
			}
			m_Connected = false;
			if(m_Client != null)
			{
				m_Client.OnConnectionClosedByPeer(this);
			}
			else
			{
				NetworkServer.OnConnectionClosedByPeer(this);
			}
		}

		public void RegisterHandler(short msgType, NetworkMessageDelegate handler)
		{
			m_MessageHandlers[msgType] = handler;
		}

		public void UnregisterHandler(short msgType)
		{
			m_MessageHandlers.Remove(msgType);
		}

		public bool CheckHandler(short msgType)
		{
			return m_MessageHandlers.ContainsKey(msgType);
		}

		public bool InvokeHandlerNoData(short msgType)
		{
			return InvokeHandler(msgType, null, 0);
		}

		public bool InvokeHandler(short msgType, NetworkReader reader, int channelId)
		{
			NetworkMessageDelegate handler;
			if(m_MessageHandlers.TryGetValue(msgType, out handler) && handler != null)
			{
				NetworkMessage netMsg = new NetworkMessage();
				netMsg.msgType = msgType;
				netMsg.conn = this;
				netMsg.reader = reader;
				netMsg.channelId = channelId;
				NetworkClient previous = ClientScene.Enter(m_Client);
				try
				{
					handler(netMsg);
				}
				finally
				{
					ClientScene.Leave(previous);
				}
				return true;
			}
			return false;
		}

		public bool InvokeHandler(NetworkMessage netMsg)
		{
			return InvokeHandler(netMsg.msgType, netMsg.reader, netMsg.channelId);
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
			NetworkWriter writer = new NetworkWriter();
			writer.StartMessage(msgType);
			msg.Serialize(writer);
			writer.FinishMessage();
			return SendWriter(writer, channelId);
		}

		public bool SendWriter(NetworkWriter writer, int channelId)
		{
			return SendBytes(writer.AsArray(), writer.Position, channelId);
		}

		public bool SendBytes(byte[] bytes, int numBytes, int channelId)
		{
			ConnectionConfig config = m_Config ?? ConnectionConfig.CreateDefault();
			if(channelId < 0 || channelId >= config.ChannelCount)
			{
				Debug.LogError("Invalid channel when sending buffered data, '" + channelId + "'. Current channel count is " + config.ChannelCount);
				return false;
			}
			if(numBytes <= 0)
			{
				Debug.LogError("NetworkConnection SendBytes cannot send zero bytes");
				return false;
			}
			if(numBytes > ushort.MaxValue)
			{
				Debug.LogError("NetworkConnection SendBytes cannot send packet larger than " + ushort.MaxValue + " bytes");
				return false;
			}
			if(!m_Connected || m_Peer == null)
			{
				return false;
			}
			byte[] data = new byte[numBytes];
			Array.Copy(bytes, data, numBytes);
			NetworkConnection peer = m_Peer;
			InProcessNetwork.Post(delegate
			{
				peer.TransportReceive(data, numBytes, channelId);
			});
			return true;
		}

		public virtual void TransportReceive(byte[] bytes, int numBytes, int channelId)
		{
			if(!m_Connected)
			{
				return;
			}
			lastMessageTime = Time.time;
			int position = 0;
			while(position + 4 <= numBytes && m_Connected)
			{
				int size = bytes[position] | (bytes[position + 1] << 8);
				short msgType = (short)(bytes[position + 2] | (bytes[position + 3] << 8));
				if(position + 4 + size > numBytes)
				{
					Debug.LogError("NetworkConnection: message of type " + msgType + " is cut short (" + size + " bytes announced)");
					return;
				}
				NetworkReader reader = new NetworkReader(bytes, position + 4, size, this);
				if(!InvokeHandler(msgType, reader, channelId))
				{
					Debug.LogError("Unknown message ID " + msgType + " connId:" + connectionId);
				}
				position += 4 + size;
			}
		}

		internal bool GetPlayerController(short playerControllerId, out PlayerController playerController)
		{
			playerController = null;
			if(playerControllerId >= 0 && playerControllerId < m_PlayerControllers.Count &&
				m_PlayerControllers[playerControllerId] != null && m_PlayerControllers[playerControllerId].IsValid)
			{
				playerController = m_PlayerControllers[playerControllerId];
				return true;
			}
			return false;
		}

		internal void SetPlayerController(PlayerController player)
		{
			while(player.playerControllerId >= m_PlayerControllers.Count)
			{
				m_PlayerControllers.Add(new PlayerController());
			}
			m_PlayerControllers[player.playerControllerId] = player;
		}

		internal void RemovePlayerController(short playerControllerId)
		{
			for(int i = 0; i < m_PlayerControllers.Count; i++)
			{
				if(m_PlayerControllers[i] != null && m_PlayerControllers[i].IsValid && m_PlayerControllers[i].playerControllerId == playerControllerId)
				{
					m_PlayerControllers[i] = new PlayerController();
					return;
				}
			}
			Debug.LogError("RemovePlayer player at playerControllerId " + playerControllerId + " not found");
		}

		internal void AddOwnedObject(NetworkIdentity obj)
		{
			if(m_ClientOwnedObjects == null)
			{
				m_ClientOwnedObjects = new HashSet<NetworkInstanceId>();
			}
			m_ClientOwnedObjects.Add(obj.netId);
		}

		internal void RemoveOwnedObject(NetworkIdentity obj)
		{
			if(m_ClientOwnedObjects != null)
			{
				m_ClientOwnedObjects.Remove(obj.netId);
			}
		}

		internal void RemoveObservers()
		{
			foreach(NetworkIdentity identity in m_VisList.ToArray())
			{
				if(identity != null)
				{
					identity.RemoveObserverInternal(this);
				}
			}
			m_VisList.Clear();
		}

		public void Dispose()
		{
			if(!m_Disposed)
			{
				m_Disposed = true;
				if(m_ClientOwnedObjects != null)
				{
					m_ClientOwnedObjects.Clear();
				}
			}
		}

		public override string ToString()
		{
			return string.Format("hostId: {0} connectionId: {1} isReady: {2} channel count: {3}", hostId, connectionId, isReady,
				(m_Config ?? ConnectionConfig.CreateDefault()).ChannelCount);
		}
	}
}
