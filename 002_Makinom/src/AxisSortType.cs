/*
 * Lists all six orderings of the X, Y and Z axes.
 */
namespace Makinom 
{
	public enum AxisSortType
	{
		XYZ,
		XZY,
		YXZ,
		YZX,
		ZXY,
		ZYX
	}
}
