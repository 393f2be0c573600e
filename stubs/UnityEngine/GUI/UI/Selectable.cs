// Stand-in for Unity's Selectable (UnityEngine.UI): a UI control that can be interactable, pointed at and selected through the EventSystem.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
	{
		private bool m_Interactable = true;
		private Graphic m_TargetGraphic;

		protected Selectable()
		{
		}

		public bool interactable
		{
			get { return this.m_Interactable; }
			set
			{
				this.m_Interactable = value;
				if(!value && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == this.gameObject && !EventSystem.current.alreadySelecting)
				{
					EventSystem.current.SetSelectedGameObject(null);
				}
			}
		}

		/// <summary>
		/// targetGraphic is only stored, while Unity's Selectable tints or swaps it through color,
		/// sprite or animation transitions as the control is pressed, hovered, selected or
		/// disabled.
		/// </summary>
		public Graphic targetGraphic
		{
			get { return this.m_TargetGraphic; }
			set { this.m_TargetGraphic = value; }
		}

		protected bool isPointerInside { get; set; }
		protected bool isPointerDown { get; set; }
		protected bool hasSelection { get; set; }

		// interactable, and no canvas group above forbids interaction
		public virtual bool IsInteractable()
		{
			return this.m_Interactable && CanvasGroup.AllowsInteraction(this.transform);
		}

		public virtual void Select()
		{
			if(EventSystem.current == null || EventSystem.current.alreadySelecting)
			{
				return;
			}
			EventSystem.current.SetSelectedGameObject(this.gameObject);
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if(eventData.button != PointerEventData.InputButton.Left)
			{
				return;
			}
			if(this.IsInteractable() && EventSystem.current != null && !EventSystem.current.alreadySelecting)
			{
				EventSystem.current.SetSelectedGameObject(this.gameObject, eventData);
			}
			this.isPointerDown = true;
		}

		public virtual void OnPointerUp(PointerEventData eventData)
		{
			if(eventData.button != PointerEventData.InputButton.Left)
			{
				return;
			}
			this.isPointerDown = false;
		}

		public virtual void OnPointerEnter(PointerEventData eventData)
		{
			this.isPointerInside = true;
		}

		public virtual void OnPointerExit(PointerEventData eventData)
		{
			this.isPointerInside = false;
		}

		public virtual void OnSelect(BaseEventData eventData)
		{
			this.hasSelection = true;
		}

		public virtual void OnDeselect(BaseEventData eventData)
		{
			this.hasSelection = false;
		}
	}
}
