/*
 * Grid animation setting: none, interpolation or a machine.
 */
namespace Makinom
{
	public enum GridAnimateType
	{
		None = 0,
		Interpolate,
		Machine
	}
}
