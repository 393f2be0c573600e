// Stand-in for Unity's MsgType (UnityEngine.Networking): the numbers of the system messages.
namespace UnityEngine.Networking
{
	/// <summary>
	/// Unity also defines Rpc, Command and others in these gaps.
	/// </summary>
	public class MsgType
	{
		public const short ObjectDestroy = 1;
		public const short ObjectSpawn = 3;
		public const short Owner = 4;
		public const short ObjectSpawnScene = 10;
		public const short LocalClientAuthority = 15;
		public const short InternalHighest = 31;

		public const short Connect = 32;
		public const short Disconnect = 33;
		public const short Error = 34;
		public const short Ready = 35;
		public const short NotReady = 36;
		public const short AddPlayer = 37;
		public const short RemovePlayer = 38;
		public const short Scene = 39;

		public const short Highest = 47;
	}
}
