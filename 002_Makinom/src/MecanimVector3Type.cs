/*
 * Seven Mecanim Vector3 values that can be set, covering body, root, IK and look-at.
 */
namespace Makinom
{
	public enum MecanimVector3Type
	{
		BodyPosition = 0,
		BodyRotation,
		RootPosition,
		RootRotation,
		IKPosition,
		IKRotation,
		LookAtPosition
	}
}
