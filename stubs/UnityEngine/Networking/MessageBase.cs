// Stand-in for Unity's MessageBase, NetworkMessage and NetworkMessageDelegate (UnityEngine.Networking): a message serializes itself; a received one carries its type, connection and reader.
namespace UnityEngine.Networking
{
	public abstract class MessageBase
	{
		public virtual void Deserialize(NetworkReader reader)
		{
		}

		public virtual void Serialize(NetworkWriter writer)
		{
		}
	}

	public delegate void NetworkMessageDelegate(NetworkMessage netMsg);

	public class NetworkMessage
	{
		public const int MaxMessageSize = (64 * 1024) - 1;

		public short msgType;
		public NetworkConnection conn;
		public NetworkReader reader;
		public int channelId;

		public TMsg ReadMessage<TMsg>() where TMsg : MessageBase, new()
		{
			TMsg msg = new TMsg();
			msg.Deserialize(reader);
			return msg;
		}

		public void ReadMessage<TMsg>(TMsg msg) where TMsg : MessageBase
		{
			msg.Deserialize(reader);
		}
	}
}
