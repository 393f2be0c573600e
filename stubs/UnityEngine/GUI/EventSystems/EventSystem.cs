// Stand-in for Unity's EventSystem (UnityEngine.EventSystems): selection, raycasts over the scene's raycasters, the input module's frame, and host clicks (Click) sent as pointer events.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		private static readonly List<EventSystem> s_Systems = new List<EventSystem>();

		private GameObject m_FirstSelected;
		private GameObject m_CurrentSelected;
		private bool m_SendNavigationEvents = true;
		private int m_DragThreshold = 10;
		[NonSerialized]
		private bool m_SelectionGuard;
		[NonSerialized]
		private BaseInputModule m_CurrentInputModule;

		protected EventSystem()
		{
		}

		// the first enabled event system
		public static EventSystem current
		{
			get
			{
				for(int i = s_Systems.Count - 1; i >= 0; i--)
				{
					if(s_Systems[i] == null)
					{
						s_Systems.RemoveAt(i);
					}
				}
				return s_Systems.Count > 0 ? s_Systems[0] : null;
			}
			set
			{
				int index = s_Systems.IndexOf(value);
				if(index >= 0)
				{
					s_Systems.RemoveAt(index);
					s_Systems.Insert(0, value);
				}
			}
		}

		internal static void ResetAll()
		{
			s_Systems.Clear();
		}

		public bool sendNavigationEvents
		{
			get { return this.m_SendNavigationEvents; }
			set { this.m_SendNavigationEvents = value; }
		}

		public int pixelDragThreshold
		{
			get { return this.m_DragThreshold; }
			set { this.m_DragThreshold = value; }
		}

		public GameObject firstSelectedGameObject
		{
			get { return this.m_FirstSelected; }
			set { this.m_FirstSelected = value; }
		}

		public GameObject currentSelectedGameObject
		{
			get { return this.m_CurrentSelected; }
		}

		public BaseInputModule currentInputModule
		{
			get { return this.m_CurrentInputModule; }
		}

		public bool alreadySelecting
		{
			get { return this.m_SelectionGuard; }
		}

		public bool isFocused
		{
			get { return true; }
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			if(!s_Systems.Contains(this))
			{
				s_Systems.Add(this);
			}
		}

		protected override void OnDisable()
		{
			if(this.m_CurrentInputModule != null)
			{
				this.m_CurrentInputModule.DeactivateModule();
				this.m_CurrentInputModule = null;
			}
			s_Systems.Remove(this);
			base.OnDisable();
		}


		/*
		============================================================================
		Selection
		============================================================================
		*/
		public void SetSelectedGameObject(GameObject selected)
		{
			this.SetSelectedGameObject(selected, new BaseEventData(this));
		}

		// sends OnDeselect to the old selection and OnSelect to the new one
		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
		{
			if(this.m_SelectionGuard)
			{
				Debug.LogError("Attempting to select " + selected + "while already selecting an object.");
				return;
			}
			this.m_SelectionGuard = true;
			try
			{
				if(selected == this.m_CurrentSelected)
				{
					return;
				}
				ExecuteEvents.Execute(this.m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
				this.m_CurrentSelected = selected;
				ExecuteEvents.Execute(selected, pointer, ExecuteEvents.selectHandler);
			}
			finally
			{
				this.m_SelectionGuard = false;
			}
		}


		/*
		============================================================================
		Raycasts
		============================================================================
		*/
		// what lies under eventData.position over all active raycasters, topmost first
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			BaseRaycaster[] raycasters = Object.FindObjectsOfType<BaseRaycaster>();
			for(int i = 0; i < raycasters.Length; i++)
			{
				if(raycasters[i] != null && raycasters[i].IsActive())
				{
					raycasters[i].Raycast(eventData, raycastResults);
				}
			}
			raycastResults.Sort(CompareResults);
		}

		private static int CompareResults(RaycastResult a, RaycastResult b)
		{
			if(a.sortingOrder != b.sortingOrder)
			{
				return b.sortingOrder.CompareTo(a.sortingOrder);
			}
			if(a.depth != b.depth)
			{
				return b.depth.CompareTo(a.depth);
			}
			if(a.distance != b.distance)
			{
				return a.distance.CompareTo(b.distance);
			}
			return a.index.CompareTo(b.index);
		}

		internal GameObject RaycastTop(Vector2 screenPosition, out RaycastResult hit)
		{
			PointerEventData data = new PointerEventData(this);
			data.position = screenPosition;
			List<RaycastResult> results = new List<RaycastResult>();
			this.RaycastAll(data, results);
			hit = results.Count > 0 ? results[0] : new RaycastResult();
			return results.Count > 0 ? results[0].gameObject : null;
		}

		// whether a UI element that takes raycasts lies under the mouse (Input.mousePosition)
		public bool IsPointerOverGameObject()
		{
			return this.IsPointerOverGameObject(-1);
		}

		public bool IsPointerOverGameObject(int pointerId)
		{
			RaycastResult hit;
			Vector3 mouse = Input.mousePosition;
			return this.RaycastTop(new Vector2(mouse.x, mouse.y), out hit) != null;
		}


		/*
		============================================================================
		Frame
		============================================================================
		*/
		// the current event system lets its first active input module process the frame
		protected virtual void Update()
		{
			if(current != this)
			{
				return;
			}
			BaseInputModule[] modules = this.GetComponents<BaseInputModule>();
			BaseInputModule active = null;
			for(int i = 0; i < modules.Length; i++)
			{
				if(modules[i].IsActive() && modules[i].IsModuleSupported() && modules[i].ShouldActivateModule())
				{
					active = modules[i];
					break;
				}
			}
			if(active != this.m_CurrentInputModule)
			{
				if(this.m_CurrentInputModule != null)
				{
					this.m_CurrentInputModule.DeactivateModule();
				}
				this.m_CurrentInputModule = active;
				if(active != null)
				{
					active.ActivateModule();
				}
			}
			if(active != null)
			{
				active.Process();
			}
		}


		/*
		============================================================================
		Pointer presses (input modules and host clicks)
		============================================================================
		*/
		internal PointerEventData NewPointerData(Vector2 screenPosition, PointerEventData.InputButton button)
		{
			PointerEventData data = new PointerEventData(this);
			data.button = button;
			data.pointerId = -1 - (int)button;
			data.position = screenPosition;
			data.pressPosition = screenPosition;
			return data;
		}

		// pointer down on target: OnPointerDown up its hierarchy, the selection follows
		internal void Press(PointerEventData data, GameObject target, RaycastResult hit)
		{
			data.eligibleForClick = true;
			data.delta = Vector2.zero;
			data.pressPosition = data.position;
			data.pointerPressRaycast = hit;
			data.pointerCurrentRaycast = hit;
			GameObject selectHandler = ExecuteEvents.GetEventHandler<ISelectHandler>(target);
			if(selectHandler != this.m_CurrentSelected && !this.m_SelectionGuard)
			{
				this.SetSelectedGameObject(null, data);
			}
			GameObject pressed = target != null ? ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler) : null;
			if(pressed == null)
			{
				pressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
			}
			float time = Time.unscaledTime;
			if(pressed != null && pressed == data.lastPress && time - data.clickTime < 0.3f)
			{
				data.clickCount++;
			}
			else
			{
				data.clickCount = 1;
			}
			data.clickTime = time;
			data.pointerPress = pressed;
			data.rawPointerPress = target;
		}

		// pointer up over target: OnPointerUp to the pressed object, OnPointerClick when it is the click handler under the pointer
		internal void Release(PointerEventData data, GameObject target)
		{
			if(data.pointerPress != null)
			{
				ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
			}
			GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
			if(data.pointerPress != null && data.pointerPress == clickHandler && data.eligibleForClick)
			{
				ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerClickHandler);
			}
			data.eligibleForClick = false;
			data.pointerPress = null;
			data.rawPointerPress = null;
		}

		/// <summary>
		/// Host: a left click on target: OnPointerDown, OnPointerUp and OnPointerClick go to the
		/// handlers up its hierarchy (Button.onClick, Toggle, UIClickComponent, ...), and the
		/// selection follows as in Unity.
		/// </summary>
		public void Click(GameObject target)
		{
			this.Click(target, PointerEventData.InputButton.Left);
		}

		public void Click(GameObject target, PointerEventData.InputButton button)
		{
			if(target == null)
			{
				return;
			}
			Vector2 position = Vector2.zero;
			RectTransform rectTransform = target.transform as RectTransform;
			if(rectTransform != null)
			{
				position = RectTransformUtility.ScreenRect(rectTransform).center;
			}
			RaycastResult hit = new RaycastResult();
			hit.gameObject = target;
			hit.screenPosition = position;
			PointerEventData data = this.NewPointerData(position, button);
			this.Press(data, target, hit);
			this.Release(data, target);
		}

		/// <summary>
		/// Host: a left click at a screen position (pixels from the bottom left, as Input.mousePosition):
		/// the topmost raycast target there (UI graphics through GraphicRaycaster) gets it as in
		/// Click(GameObject). Returns whether anything was hit; a miss clears the selection.
		/// </summary>
		public bool Click(Vector2 screenPosition)
		{
			return this.Click(screenPosition, PointerEventData.InputButton.Left);
		}

		public bool Click(Vector2 screenPosition, PointerEventData.InputButton button)
		{
			RaycastResult hit;
			GameObject target = this.RaycastTop(screenPosition, out hit);
			PointerEventData data = this.NewPointerData(screenPosition, button);
			this.Press(data, target, hit);
			this.Release(data, target);
			return target != null;
		}
	}
}
