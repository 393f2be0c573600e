/*
 * Adds a CollisionCamera component set up from these settings to a camera object, or removes it,
 * and does either only while enable is set. Add copies type, layer mask, move-towards distance,
 * view size and child name onto a newly added component only.
 */
using Makinom.Behaviours;
using UnityEngine;

namespace Makinom
{
	public class CollisionCameraSetting : BaseData
	{
		[EditorHelp("Enable Collision Camera", "Enable using the collision camera.\nThe collision camera uses raycasts to determine if an object is between the player and the screen.\nIf an object is found, the camera will be placed at the collision point.\nThe 'CollisionCamera' component is added to the scene's camera automatically, unless the component is already attached (i.e. you can add the component to scene cameras to use different settings).\nThe collision camera can also be used with custom controls and with schematics/machines (i.e. even when the camera controls are blocked)", "")]
		public bool enable = false;
		[EditorHelp("Check Type", "Select the collision camera check type:\n- Center: Only the center of the screen will be checked.\n- Horizontal: Checks center, left and right.\n- Vertical: Checks center, up and down.\n- Cross: Checks center, left, right, up and down.", "")]
		[EditorLayout("enable", true)]
		public CollisionCameraType type = CollisionCameraType.Center;
		/// <summary>
		/// -1 sets every bit of the mask, so all layers are checked by default.
		/// </summary>
		[EditorHelp("Layer Mask", "Select the layers that will be checked.", "")]
		public LayerMask layerMask = -1;
		[EditorHelp("Move Towards", "Define the distance the camera will move towards the player from the collision point.\nYou can use negative values to move away from the player.\nUse this setting to avoid clipping near walls.", "")]
		public float moveTowards = 0.0f;
		/// <summary>
		/// Limited to 0 to 1 by a slider in the editor, and shown only when the type checks more
		/// than the center.
		/// </summary>
		[EditorHelp("View Size", "Define how much of the camera's view will be used when checking left/right and up/down positions", "")]
		[EditorLayout("type", CollisionCameraType.Center, elseCheckGroup = true, endCheckGroup = true)]
		[EditorLimit(0.0f, 1.0f, isSlider = true)]
		public float viewSize = 0.5f;
		[EditorHelp("Player Child Name", "You can use a child object of the player when checking for collisions.", "")]
		[EditorInfo(expandWidth = true)]
		[EditorLayout(endCheckGroup = true)]
		public string childName = "";

		public CollisionCameraSetting()
		{

		}

		/// <summary>
		/// The object must not be null while enable is set, since GetComponent is called on it
		/// directly.
		/// </summary>
		public void Add(GameObject gameObject)
		{
			// check enable
			if (enable)
			{
				// add component
				CollisionCamera cameraComponent = gameObject.GetComponent<CollisionCamera>();
				// An existing component is left untouched, so repeated calls neither stack
				// components nor overwrite settings a camera already carries.
				if (null == cameraComponent)
				{
					// add new one
					cameraComponent = gameObject.AddComponent<CollisionCamera>();
					cameraComponent.type = type;
					cameraComponent.layerMask = layerMask;
					cameraComponent.moveTowards = moveTowards;
					cameraComponent.viewSize = viewSize;
					cameraComponent.childName = childName;
				}
			}
		}

		/// <summary>
		/// Removes any CollisionCamera on the object, including one attached by hand rather than by
		/// Add.
		/// </summary>
		public void Remove(GameObject gameObject)
		{
			// check enable
			if (enable)
			{
				// remove component
				CollisionCamera cameraComponent = gameObject.GetComponent<CollisionCamera>();
				// Object.Destroy takes effect at the end of the frame, so GetComponent still
				// returns the component until then.
				if (null != cameraComponent)
				{
					// destroy it
					Object.Destroy(cameraComponent);
				}
			}
		}
	}
}
