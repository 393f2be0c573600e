// Stand-in for Unity's Slider (UnityEngine.UI): a value between minValue and maxValue (whole numbers if asked); changes invoke onValueChanged; a press sets the value at the pointer.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		public enum Direction
		{
			LeftToRight = 0,
			RightToLeft = 1,
			BottomToTop = 2,
			TopToBottom = 3
		}

		[Serializable]
		public class SliderEvent : UnityEvent<float>
		{
		}

		private RectTransform m_FillRect;
		private RectTransform m_HandleRect;
		private Direction m_Direction = Direction.LeftToRight;
		private float m_MinValue;
		private float m_MaxValue = 1f;
		private bool m_WholeNumbers;
		private float m_Value;
		private SliderEvent m_OnValueChanged = new SliderEvent();

		protected Slider()
		{
		}

		public RectTransform fillRect
		{
			get { return this.m_FillRect; }
			set { this.m_FillRect = value; this.UpdateVisuals(); }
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

		// setting the range clamps the value into it (invoking onValueChanged if that changes it)
		public float minValue
		{
			get { return this.m_MinValue; }
			set
			{
				if(this.m_MinValue != value)
				{
					this.m_MinValue = value;
					this.Set(this.m_Value, true);
				}
			}
		}

		public float maxValue
		{
			get { return this.m_MaxValue; }
			set
			{
				if(this.m_MaxValue != value)
				{
					this.m_MaxValue = value;
					this.Set(this.m_Value, true);
				}
			}
		}

		public bool wholeNumbers
		{
			get { return this.m_WholeNumbers; }
			set
			{
				if(this.m_WholeNumbers != value)
				{
					this.m_WholeNumbers = value;
					this.Set(this.m_Value, true);
				}
			}
		}

		public virtual float value
		{
			get { return this.m_WholeNumbers ? Mathf.Round(this.m_Value) : this.m_Value; }
			set { this.Set(value, true); }
		}

		public float normalizedValue
		{
			get
			{
				if(Mathf.Approximately(this.m_MinValue, this.m_MaxValue))
				{
					return 0f;
				}
				return Mathf.InverseLerp(this.m_MinValue, this.m_MaxValue, this.value);
			}
			set { this.value = Mathf.Lerp(this.m_MinValue, this.m_MaxValue, value); }
		}

		public SliderEvent onValueChanged
		{
			get { return this.m_OnValueChanged; }
			set { this.m_OnValueChanged = value; }
		}

		private float ClampValue(float input)
		{
			float clamped = Mathf.Clamp(input, Math.Min(this.m_MinValue, this.m_MaxValue), Math.Max(this.m_MinValue, this.m_MaxValue));
			return this.m_WholeNumbers ? Mathf.Round(clamped) : clamped;
		}

		protected virtual void Set(float input, bool sendCallback)
		{
			float newValue = this.ClampValue(input);
			if(this.m_Value == newValue)
			{
				return;
			}
			this.m_Value = newValue;
			this.UpdateVisuals();
			if(sendCallback)
			{
				this.m_OnValueChanged.Invoke(newValue);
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

		// the fill covers the part up to the value; the handle sits at it
		private void UpdateVisuals()
		{
			int axis = this.Horizontal ? 0 : 1;
			float at = this.normalizedValue;
			// The fill is always resized by its anchors here, while Unity's Slider sets fillAmount
			// instead when the fill rect holds an Image of type Filled.
			if(this.m_FillRect != null)
			{
				Vector2 anchorMin = Vector2.zero;
				Vector2 anchorMax = Vector2.one;
				if(this.Reversed)
				{
					anchorMin[axis] = 1f - at;
				}
				else
				{
					anchorMax[axis] = at;
				}
				this.m_FillRect.anchorMin = anchorMin;
				this.m_FillRect.anchorMax = anchorMax;
			}
			if(this.m_HandleRect != null)
			{
				Vector2 anchorMin = Vector2.zero;
				Vector2 anchorMax = Vector2.one;
				anchorMin[axis] = anchorMax[axis] = this.Reversed ? 1f - at : at;
				this.m_HandleRect.anchorMin = anchorMin;
				this.m_HandleRect.anchorMax = anchorMax;
			}
		}

		// a press sets the value at the pointer's place along the slider
		public override void OnPointerDown(PointerEventData eventData)
		{
			// A press here sets the value once, even on the handle, and nothing follows the
			// pointer afterwards, while Unity's Slider keeps the grab offset when the handle
			// itself is pressed and follows drags. The null camera below suits only Screen Space -
			// Overlay canvases, while Unity passes the event's press camera.
			base.OnPointerDown(eventData);
			if(eventData.button != PointerEventData.InputButton.Left || !this.IsActive() || !this.IsInteractable())
			{
				return;
			}
			RectTransform area = this.m_HandleRect != null && this.m_HandleRect.parent != null ? this.m_HandleRect.parent as RectTransform : this.rectTransformOfSlider;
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
			float size = rect.size[axis];
			if(size <= 0f)
			{
				return;
			}
			float at = Mathf.Clamp01((local[axis] - rect.min[axis]) / size);
			this.normalizedValue = this.Reversed ? 1f - at : at;
		}

		private RectTransform rectTransformOfSlider
		{
			get { return this.transform as RectTransform; }
		}
	}
}
