/*
 * Selects a single axis, X, Y or Z, for one-axis settings.
 */
namespace Makinom
{
	public enum AxisType
	{
		X,
		Y,
		Z
	}
}
