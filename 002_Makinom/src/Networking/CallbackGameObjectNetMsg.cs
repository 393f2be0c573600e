/*
 * Network message that carries a GameObject along with the inherited callback ID; the base ID is
 * written first, so reading calls the base before reading the object.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace Makinom.Networking
{
	public class CallbackGameObjectNetMsg : CallbackNetMsg
	{
		public GameObject gameObject;
		
		public CallbackGameObjectNetMsg()
		{
		}

		public CallbackGameObjectNetMsg(GameObject gameObject, int callbackID)
		{
			this.gameObject = gameObject;
			this.callbackID = callbackID;
		}

		public override void Deserialize(NetworkReader reader)
		{
			base.Deserialize(reader);
			gameObject = reader.ReadGameObject();
		}

		public override void Serialize(NetworkWriter writer)
		{
			base.Serialize(writer);
			writer.Write(gameObject);
		}
	}
}
