/*
 * Base network message holding only a callback ID, sent as one Int32; subclasses call its
 * Serialize and Deserialize first, so the ID leads their payload.
 */
using UnityEngine.Networking;

namespace Makinom.Networking
{
	public class CallbackNetMsg : MessageBase
	{
		public int callbackID = -1;
		
		public CallbackNetMsg()
		{
		}

		public CallbackNetMsg(int callbackID)
		{
			this.callbackID = callbackID;
		}

		public override void Deserialize(NetworkReader reader)
		{
			callbackID = reader.ReadInt32();
		}

		public override void Serialize(NetworkWriter writer)
		{
			writer.Write(callbackID);
		}
	}
}
