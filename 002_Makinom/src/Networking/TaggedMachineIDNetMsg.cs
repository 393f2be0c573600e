/*
 * Network message pairing a tagged request ID with a callback ID; its layout, two Int32 values in
 * that order, matches StartTaggedMachineNetMsg.
 */
using UnityEngine.Networking;

namespace Makinom.Networking
{
	public class TaggedMachineIDNetMsg : MessageBase
	{
		public int taggedID = -1;
		public int callbackID = -1;

		public TaggedMachineIDNetMsg()
		{
		}

		public TaggedMachineIDNetMsg(int taggedID, int callbackID)
		{
			this.taggedID = taggedID;
			this.callbackID = callbackID;
		}

		public override void Deserialize(NetworkReader reader)
		{
			taggedID = reader.ReadInt32();
			callbackID = reader.ReadInt32();
		}

		public override void Serialize(NetworkWriter writer)
		{
			writer.Write(taggedID);
			writer.Write(callbackID);
		}
	}
}
