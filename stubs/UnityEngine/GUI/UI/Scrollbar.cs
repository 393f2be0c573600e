// Stand-in for Unity's Scrollbar (UnityEngine.UI): a value from 0 to 1 (in steps if numberOfSteps > 1) with a handle size; changes invoke onValueChanged.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Scrollbar : Selectable
	{
		public enum Direction
		{
			LeftToRight = 0,
			RightToLeft = 1,
			BottomToTop = 2,
			TopToBottom = 3
		}

		[Serializable]
		public class ScrollEvent : UnityEvent<float>
		{
		}

		private RectTransform m_HandleRect;
		private Direction m_Direction = Direction.LeftToRight;
		private float m_Value;
		private float m_Size = 0.2f;
		private int m_NumberOfSteps;
		private ScrollEvent m_OnValueChanged = new ScrollEvent();

		protected Scrollbar()
		{
		}

		public RectTransform handleRect
		{
			get { return this.m_HandleRect; }
			set { this.m_HandleRect = value; this.UpdateVisuals(); }
		}

		public Direction direction
		{
			get { return this.m_Direction; }
			set { this.m_Direction = value; this.UpdateVisuals(); }
		}

		public float value
		{
			get
			{
				float stepped = this.m_Value;
				if(this.m_NumberOfSteps > 1)
				{
					stepped = Mathf.Round(stepped * (this.m_NumberOfSteps - 1)) / (this.m_NumberOfSteps - 1);
				}
				return stepped;
			}
			set { this.Set(value, true); }
		}

		public float size
		{
			get { return this.m_Size; }
			set
			{
				this.m_Size = Mathf.Clamp01(value);
				this.UpdateVisuals();
			}
		}

		public int numberOfSteps
		{
			get { return this.m_NumberOfSteps; }
			set
			{
				this.m_NumberOfSteps = value;
				this.Set(this.m_Value, true);
			}
		}

		public ScrollEvent onValueChanged
		{
			get { return this.m_OnValueChanged; }
			set { this.m_OnValueChanged = value; }
		}

		internal void Set(float input, bool sendCallback)
		{
			float before = this.value;
			this.m_Value = Mathf.Clamp01(input);
			if(before == this.value)
			{
				return;
			}
			this.UpdateVisuals();
			if(sendCallback)
			{
				this.m_OnValueChanged.Invoke(this.value);
			}
		}

		private bool Horizontal
		{
			get { return this.m_Direction == Direction.LeftToRight || this.m_Direction == Direction.RightToLeft; }
		}

		private bool Reversed
		{
			get { return this.m_Direction == Direction.RightToLeft || this.m_Direction == Direction.TopToBottom; }
		}

		// the handle covers size of the bar, placed after the value
		private void UpdateVisuals()
		{
			if(this.m_HandleRect == null)
			{
				return;
			}
			int axis = this.Horizontal ? 0 : 1;
			float movement = this.value * (1f - this.m_Size);
			Vector2 anchorMin = Vector2.zero;
			Vector2 anchorMax = Vector2.one;
			if(this.Reversed)
			{
				anchorMin[axis] = 1f - movement - this.m_Size;
				anchorMax[axis] = 1f - movement;
			}
			else
			{
				anchorMin[axis] = movement;
				anchorMax[axis] = movement + this.m_Size;
			}
			this.m_HandleRect.anchorMin = anchorMin;
			this.m_HandleRect.anchorMax = anchorMax;
		}

		// a press moves the handle's middle to the pointer
		public override void OnPointerDown(PointerEventData eventData)
		{
			// A press here jumps the handle's middle to the pointer once and nothing follows
			// drags, while Unity's Scrollbar pages the value by size toward the pointer while held
			// and drags when the handle is grabbed. The null camera below suits only Screen Space
			// - Overlay canvases, while Unity uses the event's press camera.
			base.OnPointerDown(eventData);
			if(eventData.button != PointerEventData.InputButton.Left || !this.IsActive() || !this.IsInteractable())
			{
				return;
			}
			RectTransform area = this.m_HandleRect != null && this.m_HandleRect.parent != null ? this.m_HandleRect.parent as RectTransform : this.transform as RectTransform;
			if(area == null)
			{
				return;
			}
			Vector2 local;
			if(!RectTransformUtility.ScreenPointToLocalPointInRectangle(area, eventData.position, null, out local))
			{
				return;
			}
			Rect rect = area.rect;
			int axis = this.Horizontal ? 0 : 1;
			float length = rect.size[axis];
			if(length <= 0f || this.m_Size >= 1f)
			{
				return;
			}
			float at = (local[axis] - rect.min[axis]) / length;
			float start = Mathf.Clamp01((at - this.m_Size * 0.5f) / (1f - this.m_Size));
			this.value = this.Reversed ? 1f - start : start;
		}
	}
}
