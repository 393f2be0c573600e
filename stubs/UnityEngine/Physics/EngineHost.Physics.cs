// Stand-in for Unity's physics loop (UnityEngine): the EngineHost hooks for the fixed physics step, the mouse messages of each frame and a reset between runs.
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
			s_MouseOver = null;
			s_MouseDown = null;
		}

		// the object under the mouse in the last frame, and the one mouse button 0 went down on
		private static GameObject s_MouseOver;
		private static GameObject s_MouseDown;

		// As Unity, to the object of the collider the main camera's ray through the mouse hits first: OnMouseDown,
		// Drag and Up with mouse button 0 (UpAsButton first if released over the object it went down on),
		// OnMouseEnter, Over and Exit as the object under the mouse changes.
		static partial void OnMouseFrame()
		{
			GameObject over = null;
			Camera camera = Camera.main;
			RaycastHit hit;
			if(camera != null)
			{
				Ray ray = camera.ScreenPointToRay(Input.mousePosition);
				if(Physics.Raycast(ray.origin, ray.direction, out hit, camera.farClipPlane, camera.cullingMask & Physics.DefaultRaycastLayers))
				{
					over = hit.collider.gameObject;
				}
			}
			if(Input.GetMouseButtonDown(0))
			{
				s_MouseDown = over;
				Messages.SendToGameObject(over, "OnMouseDown", null);
			}
			else if(Input.GetMouseButton(0))
			{
				Messages.SendToGameObject(s_MouseDown, "OnMouseDrag", null);
			}
			else if(s_MouseDown != null)
			{
				if(over == s_MouseDown)
				{
					Messages.SendToGameObject(over, "OnMouseUpAsButton", null);
				}
				Messages.SendToGameObject(s_MouseDown, "OnMouseUp", null);
				s_MouseDown = null;
			}
			if(over != s_MouseOver)
			{
				Messages.SendToGameObject(s_MouseOver, "OnMouseExit", null);
				Messages.SendToGameObject(over, "OnMouseEnter", null);
			}
			Messages.SendToGameObject(over, "OnMouseOver", null);
			s_MouseOver = over;
		}
	}
}
