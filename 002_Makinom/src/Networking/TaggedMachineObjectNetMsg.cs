/*
 * Network message linking a GameObject to a tagged request ID; the ID is written first as an
 * Int32, then the object through Unity's NetworkWriter, and both are read back in that order.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace Makinom.Networking
{
	public class TaggedMachineObjectNetMsg : MessageBase
	{
		public int taggedID = -1;
		public GameObject gameObject;
		
		public TaggedMachineObjectNetMsg()
		{
		}

		public TaggedMachineObjectNetMsg(int taggedID, GameObject gameObject)
		{
			this.taggedID = taggedID;
			this.gameObject = gameObject;
		}

		public override void Deserialize(NetworkReader reader)
		{
			taggedID = reader.ReadInt32();
			gameObject = reader.ReadGameObject();
		}

		public override void Serialize(NetworkWriter writer)
		{
			writer.Write(taggedID);
			writer.Write(gameObject);
		}
	}
}
