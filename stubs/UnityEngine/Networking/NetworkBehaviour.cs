// Stand-in for Unity's NetworkBehaviour (UnityEngine.Networking): a MonoBehaviour that reads its roles from the NetworkIdentity on its object and gets the network start callbacks.
namespace UnityEngine.Networking
{
	public class NetworkBehaviour : MonoBehaviour
	{
		private NetworkIdentity Identity
		{
			// Unity caches this lookup, logs an error when the object has no NetworkIdentity and
			// then fails in its role properties. Here the lookup is repeated on every access, and
			// without an identity each property gives false, zero, -1 or null.
			get { return GetComponent<NetworkIdentity>(); }
		}

		public bool localPlayerAuthority
		{
			get { NetworkIdentity identity = Identity; return identity != null && identity.localPlayerAuthority; }
		}

		public bool isServer
		{
			get { NetworkIdentity identity = Identity; return identity != null && identity.isServer; }
		}

		public bool isClient
		{
			get { NetworkIdentity identity = Identity; return identity != null && identity.isClient; }
		}

		public bool isLocalPlayer
		{
			get { NetworkIdentity identity = Identity; return identity != null && identity.isLocalPlayer; }
		}

		public bool hasAuthority
		{
			get { NetworkIdentity identity = Identity; return identity != null && identity.hasAuthority; }
		}

		public NetworkInstanceId netId
		{
			get { NetworkIdentity identity = Identity; return identity != null ? identity.netId : NetworkInstanceId.Zero; }
		}

		public NetworkConnection connectionToServer
		{
			get { NetworkIdentity identity = Identity; return identity != null ? identity.connectionToServer : null; }
		}

		public NetworkConnection connectionToClient
		{
			get { NetworkIdentity identity = Identity; return identity != null ? identity.connectionToClient : null; }
		}

		public short playerControllerId
		{
			get { NetworkIdentity identity = Identity; return identity != null ? identity.playerControllerId : (short)-1; }
		}

		public NetworkIdentity netIdentity
		{
			get { return Identity; }
		}

		public virtual void OnNetworkDestroy()
		{
		}

		public virtual void OnStartServer()
		{
		}

		public virtual void OnStartClient()
		{
		}

		public virtual void OnStartLocalPlayer()
		{
		}

		public virtual void OnStartAuthority()
		{
		}

		public virtual void OnStopAuthority()
		{
		}
	}
}
