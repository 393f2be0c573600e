/*
 * Network message pairing a string with the inherited callback ID; the ID is written before the
 * string, and Deserialize reads them back in that order.
 */
using UnityEngine.Networking;

namespace Makinom.Networking
{
	public class CallbackStringNetMsg : CallbackNetMsg
	{
		public string sceneName = "";
		
		public CallbackStringNetMsg()
		{
		}

		public CallbackStringNetMsg(string sceneName, int callbackID)
		{
			this.sceneName = sceneName;
			this.callbackID = callbackID;
		}

		public override void Deserialize(NetworkReader reader)
		{
			base.Deserialize(reader);
			sceneName = reader.ReadString();
		}

		public override void Serialize(NetworkWriter writer)
		{
			base.Serialize(writer);
			writer.Write(sceneName);
		}
	}
}
