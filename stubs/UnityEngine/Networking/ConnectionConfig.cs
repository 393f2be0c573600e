// Stand-in for Unity's ConnectionConfig, HostTopology, QosType and NetworkError (UnityEngine.Networking): kept values; channels decide which channel ids a send may use.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
	public enum QosType
	{
		Unreliable = 0,
		UnreliableFragmented = 1,
		UnreliableSequenced = 2,
		Reliable = 3,
		ReliableFragmented = 4,
		ReliableSequenced = 5,
		StateUpdate = 6,
		ReliableStateUpdate = 7,
		AllCostDelivery = 8,
		UnreliableFragmentedSequenced = 9,
		ReliableFragmentedSequenced = 10
	}

	public enum NetworkError
	{
		Ok = 0,
		WrongHost = 1,
		WrongConnection = 2,
		WrongChannel = 3,
		NoResources = 4,
		BadMessage = 5,
		Timeout = 6,
		MessageToLong = 7,
		WrongOperation = 8,
		VersionMismatch = 9,
		CRCMismatch = 10,
		DNSFailure = 11,
		UsageError = 12
	}

	[Serializable]
	public class ConnectionConfig
	{
		/// <summary>
		/// Unity's ConnectionConfig also carries packet size, timeouts and other transport
		/// settings; this one keeps only the list of channel kinds, indexed by channel id.
		/// </summary>
		private List<QosType> m_Channels = new List<QosType>();

		public ConnectionConfig()
		{
		}

		public byte AddChannel(QosType value)
		{
			if(m_Channels.Count > 255)
			{
				throw new ArgumentOutOfRangeException("Channels Count should be less than 256");
			}
			m_Channels.Add(value);
			return (byte)(m_Channels.Count - 1);
		}

		public QosType GetChannel(byte idx)
		{
			if(idx >= m_Channels.Count)
			{
				throw new ArgumentOutOfRangeException("requested index greater than maximum channels count");
			}
			return m_Channels[idx];
		}

		public int ChannelCount
		{
			get { return m_Channels.Count; }
		}

		// The configuration a server or client uses when none was given: reliable sequenced on 0, unreliable on 1.
		internal static ConnectionConfig CreateDefault()
		{
			ConnectionConfig config = new ConnectionConfig();
			config.AddChannel(QosType.ReliableSequenced);
			config.AddChannel(QosType.Unreliable);
			return config;
		}
	}

	[Serializable]
	public class HostTopology
	{
		private ConnectionConfig m_DefConfig;
		private int m_MaxDefConnections;

		public HostTopology(ConnectionConfig defaultConfig, int maxDefaultConnections)
		{
			if(defaultConfig == null)
			{
				throw new NullReferenceException("config is not defined");
			}
			if(maxDefaultConnections <= 0)
			{
				throw new ArgumentOutOfRangeException("maxDefaultConnections", "Number of connections should be > 0");
			}
			if(maxDefaultConnections >= 65535)
			{
				throw new ArgumentOutOfRangeException("maxDefaultConnections", "Number of connections should be < 65535");
			}
			m_DefConfig = defaultConfig;
			m_MaxDefConnections = maxDefaultConnections;
		}

		public ConnectionConfig DefaultConfig
		{
			get { return m_DefConfig; }
		}

		public int MaxDefaultConnections
		{
			get { return m_MaxDefConnections; }
		}
	}
}
