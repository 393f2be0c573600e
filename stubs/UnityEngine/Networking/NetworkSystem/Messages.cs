// Stand-in for Unity's NetworkSystem messages (UnityEngine.Networking.NetworkSystem): the system messages the transport and the project exchange.
namespace UnityEngine.Networking.NetworkSystem
{
	public class EmptyMessage : MessageBase
	{
		public override void Deserialize(NetworkReader reader)
		{
		}

		public override void Serialize(NetworkWriter writer)
		{
		}
	}

	public class ErrorMessage : MessageBase
	{
		public int errorCode;

		public override void Deserialize(NetworkReader reader)
		{
			errorCode = reader.ReadUInt16();
		}

		public override void Serialize(NetworkWriter writer)
		{
			writer.Write((ushort)errorCode);
		}
	}

	public class StringMessage : MessageBase
	{
		public string value;

		public StringMessage()
		{
		}

		public StringMessage(string v)
		{
			value = v;
		}

		public override void Deserialize(NetworkReader reader)
		{
			value = reader.ReadString();
		}

		public override void Serialize(NetworkWriter writer)
		{
			writer.Write(value);
		}
	}

	public class AddPlayerMessage : MessageBase
	{
		public short playerControllerId;
		public int msgSize;
		public byte[] msgData;

		public override void Deserialize(NetworkReader reader)
		{
			playerControllerId = (short)reader.ReadUInt16();
			msgData = reader.ReadBytesAndSize();
			msgSize = msgData == null ? 0 : msgData.Length;
		}

		public override void Serialize(NetworkWriter writer)
		{
			writer.Write((ushort)playerControllerId);
			writer.WriteBytesAndSize(msgData, msgSize);
		}
	}

	public class RemovePlayerMessage : MessageBase
	{
		public short playerControllerId;

		public override void Deserialize(NetworkReader reader)
		{
			playerControllerId = (short)reader.ReadUInt16();
		}

		public override void Serialize(NetworkWriter writer)
		{
			writer.Write((ushort)playerControllerId);
		}
	}

	public class ReadyMessage : EmptyMessage
	{
	}

	public class NotReadyMessage : EmptyMessage
	{
	}

	// Server to client: create the object netId from the prefab assetId (MsgType.ObjectSpawn).
	internal class ObjectSpawnMessage : MessageBase
	{
		public NetworkInstanceId netId;
		public NetworkHash128 assetId;
		public Vector3 position;
		public Quaternion rotation;

		public override void Deserialize(NetworkReader reader)
		{
			netId = reader.ReadNetworkId();
			assetId = reader.ReadNetworkHash128();
			position = reader.ReadVector3();
			rotation = reader.ReadQuaternion();
		}

		/// <summary>
		/// Unlike Unity's ObjectSpawnMessage, which writes a payload byte array (WriteBytesAndSize)
		/// between position and rotation, this stub writes no payload, so its bytes do not match
		/// Unity's layout for this message.
		/// </summary>
		public override void Serialize(NetworkWriter writer)
		{
			writer.Write(netId);
			writer.Write(assetId);
			writer.Write(position);
			writer.Write(rotation);
		}
	}

	// Server to client: a spawned object without a prefab, already in the shared scene (MsgType.ObjectSpawnScene).
	internal class ObjectSpawnSceneMessage : MessageBase
	{
		public NetworkInstanceId netId;

		public override void Deserialize(NetworkReader reader)
		{
			netId = reader.ReadNetworkId();
		}

		/// <summary>
		/// Unity's ObjectSpawnSceneMessage also writes a scene id, a position and a payload after
		/// netId, while this stub writes netId alone.
		/// </summary>
		public override void Serialize(NetworkWriter writer)
		{
			writer.Write(netId);
		}
	}

	// Server to client: the object netId is gone (MsgType.ObjectDestroy).
	internal class ObjectDestroyMessage : MessageBase
	{
		public NetworkInstanceId netId;

		public override void Deserialize(NetworkReader reader)
		{
			netId = reader.ReadNetworkId();
		}

		public override void Serialize(NetworkWriter writer)
		{
			writer.Write(netId);
		}
	}

	// Server to client: the object netId is this client's player playerControllerId (MsgType.Owner).
	internal class OwnerMessage : MessageBase
	{
		public NetworkInstanceId netId;
		public short playerControllerId;

		public override void Deserialize(NetworkReader reader)
		{
			netId = reader.ReadNetworkId();
			playerControllerId = (short)reader.ReadPackedUInt32();
		}

		public override void Serialize(NetworkWriter writer)
		{
			writer.Write(netId);
			writer.WritePackedUInt32((uint)playerControllerId);
		}
	}

	// Server to client: this client gains or loses authority over netId (MsgType.LocalClientAuthority).
	internal class ClientAuthorityMessage : MessageBase
	{
		public NetworkInstanceId netId;
		public bool authority;

		public override void Deserialize(NetworkReader reader)
		{
			netId = reader.ReadNetworkId();
			authority = reader.ReadBoolean();
		}

		public override void Serialize(NetworkWriter writer)
		{
			writer.Write(netId);
			writer.Write(authority);
		}
	}
}
