/*
 * Network message carrying one tag string for a tagged request ID; the ID precedes the tag on the
 * wire and is read first.
 */
using UnityEngine.Networking;

namespace Makinom.Networking
{
	public class TaggedMachineTagNetMsg : MessageBase
	{
		public int taggedID = -1;
		public string tag = "";

		public TaggedMachineTagNetMsg()
		{
		}

		public TaggedMachineTagNetMsg(int taggedID, string tag)
		{
			this.taggedID = taggedID;
			this.tag = tag;
		}

		public override void Deserialize(NetworkReader reader)
		{
			taggedID = reader.ReadInt32();
			tag = reader.ReadString();
		}

		public override void Serialize(NetworkWriter writer)
		{
			writer.Write(taggedID);
			writer.Write(tag);
		}
	}
}
