/*
 * Network message wrapping one variable change for a tagged request: the request ID, the short
 * message type and the nested variable message. The type is written before the nested message so
 * that Deserialize can choose which concrete message class to read.
 */
using UnityEngine.Networking;

namespace Makinom.Networking
{
	public class TaggedMachineVariableNetMsg : MessageBase
	{
		public int taggedID = -1;
		public short messageType = -1;
		public BaseVariableNetMsg message;

		public TaggedMachineVariableNetMsg()
		{
		}

		public TaggedMachineVariableNetMsg(int taggedID, short messageType, BaseVariableNetMsg message)
		{
			this.taggedID = taggedID;
			this.messageType = messageType;
			this.message = message;
		}

		public override void Deserialize(NetworkReader reader)
		{
			taggedID = reader.ReadInt32();
			messageType = reader.ReadInt16();
			
			// Only the ten set and list-set types are recognised; any other type, including the
			// remove messages, leaves message null after reading.
			if (messageType == (short)NetMsgType.StringVariable)
				message = reader.ReadMessage<StringVariableNetMsg>();
			else if (messageType == NetMsgType.BoolVariable)
				message = reader.ReadMessage<BoolVariableNetMsg>();
			else if (messageType == NetMsgType.IntVariable)
				message = reader.ReadMessage<IntVariableNetMsg>();
			else if (messageType == NetMsgType.FloatVariable)
				message = reader.ReadMessage<FloatVariableNetMsg>();
			else if (messageType == NetMsgType.Vector3Variable)
				message = reader.ReadMessage<Vector3VariableNetMsg>();

			else if (messageType == NetMsgType.StringVariableList)
				message = reader.ReadMessage<StringVariableListNetMsg>();
			else if (messageType == NetMsgType.BoolVariableList)
				message = reader.ReadMessage<BoolVariableListNetMsg>();
			else if (messageType == NetMsgType.IntVariableList)
				message = reader.ReadMessage<IntVariableListNetMsg>();
			else if (messageType == NetMsgType.FloatVariableList)
				message = reader.ReadMessage<FloatVariableListNetMsg>();
			else if (messageType == NetMsgType.Vector3VariableList)
				message = reader.ReadMessage<Vector3VariableListNetMsg>();
		}

		/// <summary>
		/// messageType must match the class of message, since Deserialize chooses the reader from
		/// the type alone.
		/// </summary>
		public override void Serialize(NetworkWriter writer)
		{
			writer.Write(taggedID);
			writer.Write(messageType);
			writer.Write(message);
		}
	}
}
