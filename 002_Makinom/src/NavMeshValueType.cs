/*
 * NavMesh agent values, numbered from Acceleration at 0 to AreaMask at 8.
 */
namespace Makinom
{
	public enum NavMeshValueType
	{
		Acceleration = 0,
		AngularSpeed,
		AvoidancePriority,
		BaseOffset,
		Height,
		Radius,
		Speed,
		StoppingDistance,
		AreaMask
	}
}
