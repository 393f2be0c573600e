/*
 * Decides if a renderer is visible: by the renderer's own visibility (seen by any camera), by the
 * camera viewport (the center of the renderer's bounds is within the camera's view) or by the
 * camera's frustum (any part of the renderer's bounds is within the view, between the near and far
 * clip planes). The viewport and frustum checks use the game's camera (Maki.Game.Camera) or the
 * main camera, and can also require the renderer to be within a distance to the camera. A
 * disabled renderer is never visible.
 */
using UnityEngine;

namespace Makinom
{
	public class VisibilityCheck : BaseData
	{
		[EditorHelp("Check Type", "Select how the visibility will be checked:\n- Renderer Is Visible: The renderer is visible to any camera (renderer.isVisible).\n- Camera Viewport: The center of the renderer's bounds is within the camera's viewport.\n- Frustum Planes: A part of the renderer's bounds is within the camera's view frustum.", "")]
		public VisibilityCheckType type = VisibilityCheckType.RendererIsVisible;

		[EditorHelp("Check Distance", "The renderer must also be within a defined distance to the camera.", "")]
		[EditorLayout("type", VisibilityCheckType.RendererIsVisible, elseCheckGroup = true)]
		public bool checkDistance = false;

		[EditorHelp("Distance", "The maximum distance in world units between the camera and the renderer's bounds center.", "")]
		[EditorLimit(0.0f, false)]
		[EditorLayout("checkDistance", true, endCheckGroup = true, endGroups = 2)]
		public float distance = 100.0f;

		public VisibilityCheck()
		{
		}

		/// <summary>
		/// True if the renderer is visible according to the check type.
		/// </summary>
		public bool CheckVisibility(Renderer renderer)
		{
			if (renderer == null || !renderer.enabled || !renderer.gameObject.activeInHierarchy)
			{
				return false;
			}
			if (VisibilityCheckType.RendererIsVisible == type)
			{
				return renderer.isVisible;
			}

			Camera camera = Maki.Game.Camera;
			if (camera == null)
			{
				camera = Camera.main;
			}
			if (camera == null)
			{
				return false;
			}

			Bounds bounds = renderer.bounds;
			if (checkDistance && Vector3.Distance(camera.transform.position, bounds.center) > distance)
			{
				return false;
			}

			if (VisibilityCheckType.CameraViewport == type)
			{
				Vector3 point = camera.WorldToViewportPoint(bounds.center);
				return point.z > 0 && point.x >= 0 && point.x <= 1 && point.y >= 0 && point.y <= 1;
			}
			else if (VisibilityCheckType.FrustumPlanes == type)
			{
				return InFrustum(camera, bounds);
			}
			return false;
		}

		/// <summary>
		/// The bounds are outside the frustum only when all 8 corners are outside of the same
		/// side (left, right, bottom, top, near or far).
		/// </summary>
		private bool InFrustum(Camera camera, Bounds bounds)
		{
			Vector3 min = bounds.min;
			Vector3 max = bounds.max;
			int left = 0, right = 0, bottom = 0, top = 0, near = 0, far = 0;
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = new Vector3(
					(i & 1) == 0 ? min.x : max.x,
					(i & 2) == 0 ? min.y : max.y,
					(i & 4) == 0 ? min.z : max.z);
				Vector3 point = camera.WorldToViewportPoint(corner);
				if (point.z < camera.nearClipPlane)
				{
					near++;
				}
				else
				{
					if (point.x < 0) left++;
					if (point.x > 1) right++;
					if (point.y < 0) bottom++;
					if (point.y > 1) top++;
				}
				if (point.z > camera.farClipPlane)
				{
					far++;
				}
			}
			return near < 8 && far < 8 && left < 8 && right < 8 && bottom < 8 && top < 8;
		}
	}
}
