/*
 * Vector3 list sorting by each of the six axis orders or by square magnitude.
 */
namespace Makinom
{
	public enum Vector3ListSortType
	{
		XYZ = 0,
		XZY,
		YXZ,
		YZX,
		ZXY,
		ZYX,
		SquareMagnitude
	}
}
