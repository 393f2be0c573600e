/*
 * Response when a machine's conditions fail: none, disable or destroy.
 */
namespace Makinom
{
	public enum MachineConditionFailType
	{
		None = 0,
		Disable,
		Destroy
	}
}
