/*
 * Gravity setting: none, 3D physics or 2D physics.
 */
namespace Makinom
{
	public enum GravityType
	{
		None = 0,
		Physics,
		Physics2D
	}
}
