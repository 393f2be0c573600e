/*
 * Shape cast forms: 3D capsule, 3D sphere, 2D box or 2D circle.
 */
namespace Makinom
{
	public enum ShapeCastType
	{
		Capsule3D = 0,
		Sphere3D,
		Box2D,
		Circle2D
	}
}
