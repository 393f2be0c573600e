// Stand-in for Unity's physics loop (UnityEngine): the EngineHost hooks for the fixed physics step and for a reset between runs.
namespace UnityEngine
{
	public static partial class EngineHost
	{
		// Moves the rigidbodies by their velocity (and gravity), then sends the trigger and collision messages (3D and 2D).
		static partial void OnPhysicsStep(float fixedDeltaTime)
		{
			PhysicsWorld.Step(fixedDeltaTime);
		}

		// Forgets the touching pairs, ignored pairs and layers, and restores the default gravity.
		static partial void ResetPhysics()
		{
			PhysicsWorld.Reset();
		}
	}
}
