// Stand-in for Unity's RectTransformUtility (UnityEngine): screen points against rect transforms; a screen space canvas's world space is screen pixels, a world space canvas is seen through its camera.
using System;

namespace UnityEngine
{
	public sealed class RectTransformUtility
	{
		private RectTransformUtility()
		{
		}

		// the camera a world space canvas is seen through; null for screen space (world = screen pixels)
		internal static Camera ViewCamera(RectTransform rect, Camera cam)
		{
			Canvas canvas = rect.GetComponentInParent<Canvas>();
			if(canvas == null)
			{
				return null;
			}
			canvas = canvas.rootCanvas;
			if(canvas.renderMode != RenderMode.WorldSpace)
			{
				return null;
			}
			if(cam != null)
			{
				return cam;
			}
			return canvas.worldCamera != null ? canvas.worldCamera : Camera.main;
		}

		// the rect transform's area on the screen, in pixels from the bottom left
		internal static Rect ScreenRect(RectTransform rect)
		{
			return ScreenRect(rect, null);
		}

		internal static Rect ScreenRect(RectTransform rect, Camera cam)
		{
			Vector3[] corners = new Vector3[4];
			rect.GetWorldCorners(corners);
			Camera view = ViewCamera(rect, cam);
			float xMin = float.MaxValue, yMin = float.MaxValue, xMax = float.MinValue, yMax = float.MinValue;
			for(int i = 0; i < 4; i++)
			{
				Vector3 point = view != null ? view.WorldToScreenPoint(corners[i]) : corners[i];
				xMin = Math.Min(xMin, point.x);
				yMin = Math.Min(yMin, point.y);
				xMax = Math.Max(xMax, point.x);
				yMax = Math.Max(yMax, point.y);
			}
			return Rect.MinMaxRect(xMin, yMin, xMax, yMax);
		}

		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
		{
			return RectangleContainsScreenPoint(rect, screenPoint, null);
		}

		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			Vector2 local;
			if(!ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out local))
			{
				return false;
			}
			return rect.rect.Contains(local);
		}

		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = Vector2.zero;
			if(rect == null)
			{
				return false;
			}
			rect.SyncFromRoot();
			Camera view = ViewCamera(rect, cam);
			Vector3 world;
			if(view == null)
			{
				world = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
			}
			else
			{
				Ray ray = view.ScreenPointToRay(new Vector3(screenPoint.x, screenPoint.y, 0f));
				Plane plane = new Plane(rect.rotation * Vector3.back, rect.position);
				float enter;
				if(!plane.Raycast(ray, out enter))
				{
					return false;
				}
				world = ray.GetPoint(enter);
			}
			Vector3 local = rect.InverseTransformPoint(world);
			localPoint = new Vector2(local.x, local.y);
			return true;
		}

		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
		{
			if(cam == null)
			{
				return new Vector2(worldPoint.x, worldPoint.y);
			}
			Vector3 screen = cam.WorldToScreenPoint(worldPoint);
			return new Vector2(screen.x, screen.y);
		}
	}
}
