// Stand-in for Unity's legacy networking types (UnityEngine): NetworkPlayer, NetworkMessageInfo and the legacy event enums, kept values only (the legacy transport is not part of this stand-in).
namespace UnityEngine
{
	public enum NetworkDisconnection
	{
		LostConnection = 20,
		Disconnected = 19
	}

	public enum NetworkConnectionError
	{
		InternalDirectConnectFailed = -5,
		EmptyConnectTarget = -4,
		IncorrectParameters = -3,
		CreateSocketOrThreadFailure = -2,
		AlreadyConnectedToAnotherServer = -1,
		NoError = 0,
		ConnectionFailed = 15,
		TooManyConnectedPlayers = 18,
		RSAPublicKeyMismatch = 21,
		ConnectionBanned = 22,
		InvalidPassword = 23,
		NATTargetNotConnected = 69,
		NATTargetConnectionLost = 71,
		NATPunchthroughFailed = 73
	}

	public enum MasterServerEvent
	{
		RegistrationFailedGameName = 0,
		RegistrationFailedGameType = 1,
		RegistrationFailedNoServer = 2,
		RegistrationSucceeded = 3,
		HostListReceived = 4
	}

	public struct NetworkPlayer
	{
		private string m_IP;
		private int m_Port;
		private string m_ExternalIP;
		private int m_ExternalPort;
		private string m_Guid;

		public NetworkPlayer(string ip, int port)
		{
			m_IP = ip;
			m_Port = port;
			m_ExternalIP = ip;
			m_ExternalPort = port;
			m_Guid = "";
		}

		public string ipAddress
		{
			get { return m_IP ?? ""; }
		}

		public int port
		{
			get { return m_Port; }
		}

		public string externalIP
		{
			get { return m_ExternalIP ?? ""; }
		}

		public int externalPort
		{
			get { return m_ExternalPort; }
		}

		public string guid
		{
			get { return m_Guid ?? ""; }
		}

		public override string ToString()
		{
			return ipAddress + ":" + m_Port;
		}
	}

	public struct NetworkMessageInfo
	{
		/// <summary>
		/// No member sets these fields. Timestamp is therefore always 0 and the sender has an empty
		/// address and port 0, where Unity fills both in for each received call.
		/// </summary>
		private double m_TimeStamp;
		private NetworkPlayer m_Sender;

		public double timestamp
		{
			get { return m_TimeStamp; }
		}

		public NetworkPlayer sender
		{
			get { return m_Sender; }
		}
	}
}
