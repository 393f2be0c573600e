/*
 * Component used for movement: Auto at 0, or a specific transform, controller, physics or NavMesh
 * one.
 */
namespace Makinom
{
	public enum MoveComponentType
	{
		Auto = 0,
		Transform,
		CharacterController,
		Rigidbody,
		Rigidbody2D,
		NavMeshAgent
	}
}
