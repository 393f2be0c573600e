// The in-process transport behind the Networking stand-in: a queue of deliveries (messages, connects, disconnects) that the frame after the one that queued them carries out.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace UnityEngine.Networking
{
	internal static class InProcessNetwork
	{
		private struct Delivery
		{
			public int frame;
			public Action action;
		}

		private static readonly List<Delivery> s_Queue = new List<Delivery>();
		private static int s_NextHostId = 1;

		internal static void Post(Action action)
		{
			Delivery delivery = new Delivery();
			delivery.frame = Time.frameCount;
			delivery.action = action;
			s_Queue.Add(delivery);
		}

		// Runs what earlier frames queued, in order; what this runs queues for the next frame.
		internal static void Frame()
		{
			int frame = Time.frameCount;
			int count = 0;
			while(count < s_Queue.Count && s_Queue[count].frame < frame)
			{
				count++;
			}
			if(count == 0)
			{
				return;
			}
			List<Delivery> batch = s_Queue.GetRange(0, count);
			s_Queue.RemoveRange(0, count);
			for(int i = 0; i < batch.Count; i++)
			{
				try
				{
					batch[i].action();
				}
				catch(Exception exception)
				{
					Debug.LogError(exception.ToString());
				}
			}
		}

		internal static int NextHostId()
		{
			return s_NextHostId++;
		}

		internal static void Reset()
		{
			s_Queue.Clear();
			s_NextHostId = 1;
			NetworkManager.ResetAll();
			NetworkClient.ResetAll();
			NetworkServer.ResetAll();
			ClientScene.ResetAll();
		}

		// True for the names and addresses of this machine: localhost, the host name, loopback and the machine's own interface addresses.
		internal static bool IsLocalAddress(string address)
		{
			if(string.IsNullOrEmpty(address))
			{
				return false;
			}
			string name = address.Trim();
			if(string.Equals(name, "localhost", StringComparison.OrdinalIgnoreCase) ||
				string.Equals(name, Environment.MachineName, StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}
			try
			{
				if(string.Equals(name, Dns.GetHostName(), StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
			}
			catch(SocketException)
			{
			}
			IPAddress ip;
			if(!IPAddress.TryParse(name.Trim('[', ']'), out ip))
			{
				return false;
			}
			if(ip.IsIPv4MappedToIPv6)
			{
				ip = ip.MapToIPv4();
			}
			if(IPAddress.IsLoopback(ip))
			{
				return true;
			}
			try
			{
				foreach(NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
				{
					foreach(UnicastIPAddressInformation unicast in networkInterface.GetIPProperties().UnicastAddresses)
					{
						if(unicast.Address.Equals(ip))
						{
							return true;
						}
					}
				}
			}
			catch(NetworkInformationException)
			{
			}
			return false;
		}
	}
}
