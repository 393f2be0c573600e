/*
 * Component used for rotation: auto, transform or rigidbody.
 */
namespace Makinom
{
	public enum RotationComponentType
	{
		Auto = 0,
		Transform,
		Rigidbody
	}
}
