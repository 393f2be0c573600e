// Stand-in for Unity's PlayerController (UnityEngine.Networking): a player object of a connection, by controller id.
namespace UnityEngine.Networking
{
	public class PlayerController
	{
		public const int MaxPlayersPerClient = 32;

		public short playerControllerId = -1;
		public NetworkIdentity unetView;
		public GameObject gameObject;

		public PlayerController()
		{
		}

		internal PlayerController(GameObject go, short playerControllerId)
		{
			gameObject = go;
			unetView = go != null ? go.GetComponent<NetworkIdentity>() : null;
			this.playerControllerId = playerControllerId;
		}

		public bool IsValid
		{
			get { return playerControllerId != -1; }
		}

		public override string ToString()
		{
			return string.Format("ID={0} NetworkIdentity NetID={1} Player={2}", playerControllerId,
				(unetView != null ? unetView.netId.ToString() : "null"),
				(gameObject != null ? gameObject.name : "null"));
		}
	}
}
