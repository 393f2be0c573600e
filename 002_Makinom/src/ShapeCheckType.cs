/*
 * Shape check forms: 3D capsule or sphere, or 2D area, circle or point.
 */
namespace Makinom
{
	public enum ShapeCheckType
	{
		Capsule3D = 0,
		Sphere3D,
		Area2D,
		Circle2D,
		Point2D
	}
}
