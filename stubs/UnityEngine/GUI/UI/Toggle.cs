// Stand-in for Unity's Toggle (UnityEngine.UI): an on/off control; a click flips it, a change invokes onValueChanged and shows or hides its graphic.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		private bool m_IsOn;
		private Graphic m_Graphic;
		private ToggleEvent m_OnValueChanged = new ToggleEvent();

		protected Toggle()
		{
		}

		public bool isOn
		{
			get { return this.m_IsOn; }
			set { this.Set(value, true); }
		}

		// shown while on
		public Graphic graphic
		{
			get { return this.m_Graphic; }
			set
			{
				this.m_Graphic = value;
				this.ShowGraphic();
			}
		}

		public ToggleEvent onValueChanged
		{
			get { return this.m_OnValueChanged; }
			set { this.m_OnValueChanged = value; }
		}

		private void Set(bool value, bool sendCallback)
		{
			if(this.m_IsOn == value)
			{
				return;
			}
			this.m_IsOn = value;
			this.ShowGraphic();
			if(sendCallback)
			{
				this.m_OnValueChanged.Invoke(this.m_IsOn);
			}
		}

		private void ShowGraphic()
		{
			if(this.m_Graphic != null)
			{
				// The alpha is set at once, while Unity's default Fade transition cross-fades the
				// graphic to the new alpha over a short time.
				this.m_Graphic.canvasRenderer.SetAlpha(this.m_IsOn ? 1f : 0f);
			}
		}

		private void InternalToggle()
		{
			if(!this.IsActive() || !this.IsInteractable())
			{
				return;
			}
			this.isOn = !this.isOn;
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if(eventData.button != PointerEventData.InputButton.Left)
			{
				return;
			}
			this.InternalToggle();
		}

		public virtual void OnSubmit(BaseEventData eventData)
		{
			this.InternalToggle();
		}
	}
}
