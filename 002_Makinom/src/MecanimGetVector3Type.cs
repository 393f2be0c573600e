/*
 * Eleven Mecanim Vector3 values that can be read, numbered from BodyPosition at 0 to IKRotation at
 * 10.
 */
namespace Makinom
{
	public enum MecanimGetVector3Type
	{
		BodyPosition = 0,
		BodyRotation,
		RootPosition,
		RootRotation,
		DeltaPosition,
		DeltaRotation,
		PivotPosition,
		TargetPosition,
		TargetRotation,
		IKPosition,
		IKRotation
	}
}
