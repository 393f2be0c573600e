// Stand-in for Unity's input modules (UnityEngine.EventSystems): BaseInputModule, PointerInputModule and StandaloneInputModule, which turns the host's mouse Input into pointer events.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	[RequireComponent(typeof(EventSystem))]
	public abstract class BaseInputModule : UIBehaviour
	{
		[System.NonSerialized]
		protected List<RaycastResult> m_RaycastResultCache = new List<RaycastResult>();

		protected BaseInputModule()
		{
		}

		protected EventSystem eventSystem
		{
			get { return this.GetComponent<EventSystem>(); }
		}

		public abstract void Process();

		public virtual bool IsModuleSupported()
		{
			return true;
		}

		public virtual bool ShouldActivateModule()
		{
			return this.enabled && this.gameObject.activeInHierarchy;
		}

		public virtual void ActivateModule()
		{
		}

		public virtual void DeactivateModule()
		{
		}

		public virtual void UpdateModule()
		{
		}

		public virtual bool IsPointerOverGameObject(int pointerId)
		{
			return false;
		}

		protected static RaycastResult FindFirstRaycast(List<RaycastResult> candidates)
		{
			for(int i = 0; i < candidates.Count; i++)
			{
				if(candidates[i].gameObject != null)
				{
					return candidates[i];
				}
			}
			return new RaycastResult();
		}
	}

	public abstract class PointerInputModule : BaseInputModule
	{
		public const int kMouseLeftId = -1;
		public const int kMouseRightId = -2;
		public const int kMouseMiddleId = -3;

		protected PointerInputModule()
		{
		}
	}

	// each frame: the object under Input.mousePosition gets OnPointerEnter/Exit; a mouse button going down
	// presses it, going up releases (and clicks when still over the pressed object)
	public class StandaloneInputModule : PointerInputModule
	{
		/// <summary>
		/// These four names and forceModuleActive are only stored: Process reads none of them and
		/// ShouldActivateModule is not overridden, whereas Unity's module uses them for move,
		/// submit and cancel events and to force activation.
		/// </summary>
		private string m_HorizontalAxis = "Horizontal";
		private string m_VerticalAxis = "Vertical";
		private string m_SubmitButton = "Submit";
		private string m_CancelButton = "Cancel";
		private bool m_ForceModuleActive;
		[System.NonSerialized]
		private GameObject m_Hovered;
		[System.NonSerialized]
		private readonly PointerEventData[] m_Buttons = new PointerEventData[3];

		protected StandaloneInputModule()
		{
		}

		public string horizontalAxis { get { return this.m_HorizontalAxis; } set { this.m_HorizontalAxis = value; } }
		public string verticalAxis { get { return this.m_VerticalAxis; } set { this.m_VerticalAxis = value; } }
		public string submitButton { get { return this.m_SubmitButton; } set { this.m_SubmitButton = value; } }
		public string cancelButton { get { return this.m_CancelButton; } set { this.m_CancelButton = value; } }
		public bool forceModuleActive { get { return this.m_ForceModuleActive; } set { this.m_ForceModuleActive = value; } }

		/// <summary>
		/// pointerId is ignored, so any hovered object gives true for every id, unlike Unity, which
		/// checks the last pointer data of that id.
		/// </summary>
		public override bool IsPointerOverGameObject(int pointerId)
		{
			return this.m_Hovered != null;
		}

		public override void Process()
		{
			EventSystem system = this.eventSystem;
			if(system == null)
			{
				return;
			}
			Vector3 mouse = Input.mousePosition;
			Vector2 position = new Vector2(mouse.x, mouse.y);
			RaycastResult hit;
			GameObject target = system.RaycastTop(position, out hit);

			if(target != this.m_Hovered)
			{
				PointerEventData hover = system.NewPointerData(position, PointerEventData.InputButton.Left);
				if(this.m_Hovered != null)
				{
					ExecuteEvents.ExecuteHierarchy(this.m_Hovered, hover, ExecuteEvents.pointerExitHandler);
				}
				hover.pointerEnter = target;
				if(target != null)
				{
					ExecuteEvents.ExecuteHierarchy(target, hover, ExecuteEvents.pointerEnterHandler);
				}
				this.m_Hovered = target;
			}

			for(int i = 0; i < 3; i++)
			{
				if(Input.GetMouseButtonDown(i))
				{
					PointerEventData data = system.NewPointerData(position, (PointerEventData.InputButton)i);
					data.pointerEnter = target;
					system.Press(data, target, hit);
					this.m_Buttons[i] = data;
				}
				if(Input.GetMouseButtonUp(i) && this.m_Buttons[i] != null)
				{
					PointerEventData data = this.m_Buttons[i];
					data.delta = position - data.position;
					data.position = position;
					data.pointerCurrentRaycast = hit;
					system.Release(data, target);
					this.m_Buttons[i] = null;
				}
			}
		}
	}
}
