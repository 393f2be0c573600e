/*
 * Mecanim weight targets: layer, IK position, IK rotation or look-at.
 */
namespace Makinom
{
	public enum MecanimWeightType
	{
		Layer = 0,
		IKPosition,
		IKRotation,
		LookAt
	}
}
