/*
 * Chooses between the X and Y axes for two-dimensional settings.
 */
namespace Makinom
{
	public enum Axis2Type
	{
		X,
		Y
	}
}
