// Stand-in for Unity's ScrollRect (UnityEngine.UI): moves its content inside the viewport by normalized position, in step with its scrollbars (which it hides when set to AutoHide and nothing needs scrolling).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour
	{
		public enum MovementType
		{
			Unrestricted = 0,
			Elastic = 1,
			Clamped = 2
		}

		public enum ScrollbarVisibility
		{
			Permanent = 0,
			AutoHide = 1,
			AutoHideAndExpandViewport = 2
		}

		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2>
		{
		}

		private RectTransform m_Content;
		private bool m_Horizontal = true;
		private bool m_Vertical = true;
		private MovementType m_MovementType = MovementType.Elastic;
		private float m_ScrollSensitivity = 1f;
		private RectTransform m_Viewport;
		private Scrollbar m_HorizontalScrollbar;
		private Scrollbar m_VerticalScrollbar;
		private ScrollbarVisibility m_HorizontalScrollbarVisibility;
		private ScrollbarVisibility m_VerticalScrollbarVisibility;
		private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

		protected ScrollRect()
		{
		}

		public RectTransform content { get { return this.m_Content; } set { this.m_Content = value; } }
		public bool horizontal { get { return this.m_Horizontal; } set { this.m_Horizontal = value; } }
		public bool vertical { get { return this.m_Vertical; } set { this.m_Vertical = value; } }
		/// <summary>
		/// movementType and scrollSensitivity are only stored, because this stub takes no drag or
		/// scroll-wheel input, which Unity's ScrollRect uses to move the content within those
		/// limits.
		/// </summary>
		public MovementType movementType { get { return this.m_MovementType; } set { this.m_MovementType = value; } }
		public float scrollSensitivity { get { return this.m_ScrollSensitivity; } set { this.m_ScrollSensitivity = value; } }
		public RectTransform viewport { get { return this.m_Viewport; } set { this.m_Viewport = value; } }
		public ScrollbarVisibility horizontalScrollbarVisibility { get { return this.m_HorizontalScrollbarVisibility; } set { this.m_HorizontalScrollbarVisibility = value; } }
		public ScrollbarVisibility verticalScrollbarVisibility { get { return this.m_VerticalScrollbarVisibility; } set { this.m_VerticalScrollbarVisibility = value; } }
		public ScrollRectEvent onValueChanged { get { return this.m_OnValueChanged; } set { this.m_OnValueChanged = value; } }

		public Scrollbar horizontalScrollbar
		{
			get { return this.m_HorizontalScrollbar; }
			set
			{
				if(this.m_HorizontalScrollbar != null)
				{
					this.m_HorizontalScrollbar.onValueChanged.RemoveListener(this.SetHorizontalNormalizedPosition);
				}
				this.m_HorizontalScrollbar = value;
				if(this.m_HorizontalScrollbar != null)
				{
					this.m_HorizontalScrollbar.onValueChanged.AddListener(this.SetHorizontalNormalizedPosition);
				}
			}
		}

		public Scrollbar verticalScrollbar
		{
			get { return this.m_VerticalScrollbar; }
			set
			{
				if(this.m_VerticalScrollbar != null)
				{
					this.m_VerticalScrollbar.onValueChanged.RemoveListener(this.SetVerticalNormalizedPosition);
				}
				this.m_VerticalScrollbar = value;
				if(this.m_VerticalScrollbar != null)
				{
					this.m_VerticalScrollbar.onValueChanged.AddListener(this.SetVerticalNormalizedPosition);
				}
			}
		}

		private RectTransform ViewRect
		{
			get { return this.m_Viewport != null ? this.m_Viewport : this.transform as RectTransform; }
		}

		// the content's corners in the view's local space
		private Rect ContentInView(RectTransform view)
		{
			Vector3[] corners = new Vector3[4];
			this.m_Content.GetWorldCorners(corners);
			float xMin = float.MaxValue, yMin = float.MaxValue, xMax = float.MinValue, yMax = float.MinValue;
			for(int i = 0; i < 4; i++)
			{
				Vector3 local = view.InverseTransformPoint(corners[i]);
				xMin = Math.Min(xMin, local.x);
				yMin = Math.Min(yMin, local.y);
				xMax = Math.Max(xMax, local.x);
				yMax = Math.Max(yMax, local.y);
			}
			return Rect.MinMaxRect(xMin, yMin, xMax, yMax);
		}

		// 0: content at its start (left / bottom) in view, 1: at its end
		private float GetNormalizedPosition(int axis)
		{
			RectTransform view = this.ViewRect;
			if(this.m_Content == null || view == null)
			{
				return 0f;
			}
			Rect viewRect = view.rect;
			Rect contentRect = this.ContentInView(view);
			float hidden = contentRect.size[axis] - viewRect.size[axis];
			if(hidden <= 0f)
			{
				return viewRect.min[axis] > contentRect.min[axis] ? 1f : 0f;
			}
			return (viewRect.min[axis] - contentRect.min[axis]) / hidden;
		}

		private void SetNormalizedPosition(float value, int axis)
		{
			RectTransform view = this.ViewRect;
			if(this.m_Content == null || view == null)
			{
				return;
			}
			Rect viewRect = view.rect;
			Rect contentRect = this.ContentInView(view);
			float hidden = contentRect.size[axis] - viewRect.size[axis];
			float wantedMin = viewRect.min[axis] - value * hidden;
			float offset = wantedMin - contentRect.min[axis];
			if(Math.Abs(offset) > 0.01f)
			{
				Vector2 position = this.m_Content.anchoredPosition;
				position[axis] += offset;
				this.m_Content.anchoredPosition = position;
				this.UpdateScrollbars();
				// onValueChanged fires here from the setter, once per axis that moves, while Unity
				// fires it from LateUpdate whenever the content or view has changed, including
				// moves made elsewhere.
				this.m_OnValueChanged.Invoke(this.normalizedPosition);
			}
		}

		public float horizontalNormalizedPosition
		{
			get { return this.GetNormalizedPosition(0); }
			set { this.SetNormalizedPosition(value, 0); }
		}

		public float verticalNormalizedPosition
		{
			get { return this.GetNormalizedPosition(1); }
			set { this.SetNormalizedPosition(value, 1); }
		}

		public Vector2 normalizedPosition
		{
			get { return new Vector2(this.horizontalNormalizedPosition, this.verticalNormalizedPosition); }
			set
			{
				this.SetNormalizedPosition(value.x, 0);
				this.SetNormalizedPosition(value.y, 1);
			}
		}

		private void SetHorizontalNormalizedPosition(float value)
		{
			this.SetNormalizedPosition(value, 0);
		}

		private void SetVerticalNormalizedPosition(float value)
		{
			this.SetNormalizedPosition(value, 1);
		}

		// scrollbar sizes and values follow the content; AutoHide bars show only when there is something to scroll
		private void UpdateScrollbars()
		{
			RectTransform view = this.ViewRect;
			if(this.m_Content == null || view == null)
			{
				return;
			}
			Rect viewRect = view.rect;
			Rect contentRect = this.ContentInView(view);
			this.UpdateScrollbar(this.m_HorizontalScrollbar, this.m_HorizontalScrollbarVisibility, viewRect.width, contentRect.width, 0);
			this.UpdateScrollbar(this.m_VerticalScrollbar, this.m_VerticalScrollbarVisibility, viewRect.height, contentRect.height, 1);
		}

		private void UpdateScrollbar(Scrollbar bar, ScrollbarVisibility visibility, float viewSize, float contentSize, int axis)
		{
			if(bar == null)
			{
				return;
			}
			bar.size = contentSize > 0f ? Mathf.Clamp01(viewSize / contentSize) : 1f;
			bar.Set(this.GetNormalizedPosition(axis), false);
			// A Permanent bar is left as it is, while Unity shows or hides it by the horizontal or
			// vertical flag, and AutoHideAndExpandViewport acts as AutoHide here, with no resizing
			// of the viewport into the freed space.
			if(visibility != ScrollbarVisibility.Permanent)
			{
				bool needed = contentSize > viewSize + 0.01f;
				if(bar.gameObject.activeSelf != needed)
				{
					bar.gameObject.SetActive(needed);
				}
			}
		}

		protected virtual void LateUpdate()
		{
			this.UpdateScrollbars();
		}
	}
}
