/*
 * Network message carrying the settings of a tagged machine request, the same settings
 * NetworkTaggedMachine copies in its constructor. Serialize and Deserialize use the same field
 * order, with the Needed enum sent as an Int32.
 */
using UnityEngine.Networking;

namespace Makinom.Networking
{
	public class RequestTaggedMachineNetMsg : MessageBase
	{
		public bool all = false;
		public float timeBetween = 0f;
		public bool wait = false;
		public bool singleExecution = false;
		public bool useSameObject = false;
		public Needed needed = Needed.One;
		/// <summary>
		/// Neither constructor sets this, so it stays -1 unless assigned before sending.
		/// </summary>
		public int callbackID = -1;

		public RequestTaggedMachineNetMsg()
		{
		}

		public RequestTaggedMachineNetMsg(bool all, float timeBetween, bool wait, bool singleExecution, bool useSameObject, Needed needed)
		{
			this.all = all;
			this.timeBetween = timeBetween;
			this.wait = wait;
			this.singleExecution = singleExecution;
			this.useSameObject = useSameObject;
			this.needed = needed;
		}

		public override void Deserialize(NetworkReader reader)
		{
			all = reader.ReadBoolean();
			timeBetween = reader.ReadSingle();
			wait = reader.ReadBoolean();
			singleExecution = reader.ReadBoolean();
			useSameObject = reader.ReadBoolean();
			needed = (Needed)reader.ReadInt32();
			callbackID = reader.ReadInt32();
		}

		public override void Serialize(NetworkWriter writer)
		{
			writer.Write(all);
			writer.Write(timeBetween);
			writer.Write(wait);
			writer.Write(singleExecution);
			writer.Write(useSameObject);
			writer.Write(System.Convert.ToInt32(needed));
			writer.Write(callbackID);
		}
	}
}
