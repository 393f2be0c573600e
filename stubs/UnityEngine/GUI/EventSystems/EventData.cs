// Stand-in for Unity's event data (UnityEngine.EventSystems): AbstractEventData, BaseEventData, PointerEventData and RaycastResult.
namespace UnityEngine.EventSystems
{
	public abstract class AbstractEventData
	{
		protected bool m_Used;

		public virtual void Reset()
		{
			this.m_Used = false;
		}

		public virtual void Use()
		{
			this.m_Used = true;
		}

		public virtual bool used
		{
			get { return this.m_Used; }
		}
	}

	public class BaseEventData : AbstractEventData
	{
		private readonly EventSystem m_EventSystem;

		public BaseEventData(EventSystem eventSystem)
		{
			this.m_EventSystem = eventSystem;
		}

		public BaseInputModule currentInputModule
		{
			// With no event system this gives null, and the setter below does nothing, where
			// Unity's dereferences it and throws.
			get { return (object)this.m_EventSystem != null ? this.m_EventSystem.currentInputModule : null; }
		}

		public GameObject selectedObject
		{
			get { return (object)this.m_EventSystem != null ? this.m_EventSystem.currentSelectedGameObject : null; }
			set
			{
				if((object)this.m_EventSystem != null)
				{
					this.m_EventSystem.SetSelectedGameObject(value, this);
				}
			}
		}
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
		public BaseRaycaster module;
		public float distance;
		public float index;
		public int depth;
		public int sortingOrder;
		public Vector3 worldPosition;
		public Vector2 screenPosition;

		public bool isValid
		{
			// The object casts skip Unity's destroyed-object check, so a destroyed GameObject or
			// raycaster still counts as valid here, unlike Unity.
			get { return (object)this.module != null && (object)this.gameObject != null; }
		}

		public void Clear()
		{
			this = new RaycastResult();
		}

		public override string ToString()
		{
			return this.isValid ? "Name: " + this.gameObject.name + ", depth: " + this.depth + ", sortingOrder: " + this.sortingOrder : "";
		}
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton
		{
			Left = 0,
			Right = 1,
			Middle = 2
		}

		public GameObject pointerEnter;
		public GameObject lastPress;
		public GameObject rawPointerPress;
		public RaycastResult pointerCurrentRaycast;
		public RaycastResult pointerPressRaycast;
		public bool eligibleForClick;
		public int pointerId = -1;
		public Vector2 position;
		public Vector2 delta;
		public Vector2 pressPosition;
		public float clickTime;
		public int clickCount;
		public InputButton button;

		private GameObject m_PointerPress;

		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}

		public GameObject pointerPress
		{
			get { return this.m_PointerPress; }
			set
			{
				if(this.m_PointerPress != value)
				{
					this.lastPress = this.m_PointerPress;
					this.m_PointerPress = value;
				}
			}
		}
	}
}
