// Networking part of the stand-in's EngineHost: each frame delivers the in-process messages queued before it; Reset drops every server, client and queued message.
using UnityEngine.Networking;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		static partial void OnNetworkFrame()
		{
			InProcessNetwork.Frame();
		}

		static partial void ResetNetwork()
		{
			InProcessNetwork.Reset();
		}
	}
}
