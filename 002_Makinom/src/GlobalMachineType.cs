/*
 * Ways a global machine starts: call, auto, key or scene.
 */
namespace Makinom
{
	public enum GlobalMachineType
	{
		Call = 0,
		Auto,
		Key,
		Scene
	}
}
