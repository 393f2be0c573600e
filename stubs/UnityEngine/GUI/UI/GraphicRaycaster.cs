// Stand-in for Unity's GraphicRaycaster (UnityEngine.UI): the raycast targets of its canvas that lie under a screen position, topmost first.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>
	/// Appends this canvas's raycast-target graphics under the pointer in drawing order, bottom
	/// first, with depth as that index; Unity sorts topmost first.
	/// </summary>
	[RequireComponent(typeof(Canvas))]
	public class GraphicRaycaster : BaseRaycaster
	{
		public enum BlockingObjects
		{
			None = 0,
			TwoD = 1,
			ThreeD = 2,
			All = 3
		}

		/// <summary>
		/// Stored only: reversed graphics are not skipped, unlike Unity.
		/// </summary>
		private bool m_IgnoreReversedGraphics = true;
		/// <summary>
		/// Stored only: nothing blocks the ray here, unlike Unity.
		/// </summary>
		private BlockingObjects m_BlockingObjects = BlockingObjects.None;

		protected GraphicRaycaster()
		{
		}

		public bool ignoreReversedGraphics
		{
			get { return this.m_IgnoreReversedGraphics; }
			set { this.m_IgnoreReversedGraphics = value; }
		}

		public BlockingObjects blockingObjects
		{
			get { return this.m_BlockingObjects; }
			set { this.m_BlockingObjects = value; }
		}

		private Canvas Canvas
		{
			get { return this.GetComponent<Canvas>(); }
		}

		public override int sortOrderPriority
		{
			get
			{
				Canvas canvas = this.Canvas;
				return canvas != null && canvas.renderMode == RenderMode.ScreenSpaceOverlay ? canvas.sortingOrder : base.sortOrderPriority;
			}
		}

		// null for an overlay canvas; the canvas's camera otherwise (the main camera for a world space canvas without one)
		public override Camera eventCamera
		{
			get
			{
				Canvas canvas = this.Canvas;
				if(canvas == null || canvas.renderMode == RenderMode.ScreenSpaceOverlay)
				{
					return null;
				}
				if(canvas.renderMode == RenderMode.ScreenSpaceCamera)
				{
					return canvas.worldCamera;
				}
				return canvas.worldCamera != null ? canvas.worldCamera : Camera.main;
			}
		}

		// the enabled raycast targets of this canvas (not those under a nested raycaster) whose rect holds the point
		public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
		{
			Canvas canvas = this.Canvas;
			if(canvas == null || !canvas.isActiveAndEnabled)
			{
				return;
			}
			List<Graphic> order = new List<Graphic>();
			Graphic.CollectInDrawOrder(canvas.transform, order);
			// A screen space camera canvas is tested in screen pixels without its camera, unlike
			// Unity.
			Camera camera = canvas.renderMode == RenderMode.WorldSpace ? this.eventCamera : null;
			for(int i = 0; i < order.Count; i++)
			{
				Graphic graphic = order[i];
				if(!graphic.raycastTarget || !graphic.isActiveAndEnabled)
				{
					continue;
				}
				CanvasRenderer renderer = graphic.GetComponent<CanvasRenderer>();
				if(renderer != null && renderer.cull)
				{
					continue;
				}
				if(graphic.GetComponentInParent<GraphicRaycaster>() != this)
				{
					continue;
				}
				RectTransform rect = graphic.rectTransform;
				if(rect == null || !RectTransformUtility.RectangleContainsScreenPoint(rect, eventData.position, camera))
				{
					continue;
				}
				if(!graphic.Raycast(eventData.position, camera))
				{
					continue;
				}
				RaycastResult result = new RaycastResult();
				result.gameObject = graphic.gameObject;
				result.module = this;
				result.index = resultAppendList.Count;
				result.depth = i;
				result.sortingOrder = canvas.EffectiveSortingOrder;
				result.screenPosition = eventData.position;
				result.worldPosition = rect.position;
				if(camera != null)
				{
					result.distance = Vector3.Distance(camera.transform.position, rect.position);
				}
				resultAppendList.Add(result);
			}
		}
	}
}
