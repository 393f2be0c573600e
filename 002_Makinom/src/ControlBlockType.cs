/*
 * What a control block affects; None is pinned to zero so it is the enum's default value.
 */
namespace Makinom
{
	public enum ControlBlockType
	{
		None = 0,
		Player,
		Camera,
		Both
	}
}
