// Stand-in for Unity's ExecuteEvents (UnityEngine.EventSystems): sends an event to the enabled handler components of a GameObject or of the first one up its hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		/// <summary>
		/// Only these eight event functions are offered here; Unity's ExecuteEvents also has
		/// functions for drag, drop, scroll, move, cancel, update-selected and other events.
		/// </summary>
		private static readonly EventFunction<IPointerEnterHandler> s_PointerEnterHandler = (handler, data) => handler.OnPointerEnter(ValidateEventData<PointerEventData>(data));
		private static readonly EventFunction<IPointerExitHandler> s_PointerExitHandler = (handler, data) => handler.OnPointerExit(ValidateEventData<PointerEventData>(data));
		private static readonly EventFunction<IPointerDownHandler> s_PointerDownHandler = (handler, data) => handler.OnPointerDown(ValidateEventData<PointerEventData>(data));
		private static readonly EventFunction<IPointerUpHandler> s_PointerUpHandler = (handler, data) => handler.OnPointerUp(ValidateEventData<PointerEventData>(data));
		private static readonly EventFunction<IPointerClickHandler> s_PointerClickHandler = (handler, data) => handler.OnPointerClick(ValidateEventData<PointerEventData>(data));
		private static readonly EventFunction<ISelectHandler> s_SelectHandler = (handler, data) => handler.OnSelect(data);
		private static readonly EventFunction<IDeselectHandler> s_DeselectHandler = (handler, data) => handler.OnDeselect(data);
		private static readonly EventFunction<ISubmitHandler> s_SubmitHandler = (handler, data) => handler.OnSubmit(data);

		public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get { return s_PointerEnterHandler; } }
		public static EventFunction<IPointerExitHandler> pointerExitHandler { get { return s_PointerExitHandler; } }
		public static EventFunction<IPointerDownHandler> pointerDownHandler { get { return s_PointerDownHandler; } }
		public static EventFunction<IPointerUpHandler> pointerUpHandler { get { return s_PointerUpHandler; } }
		public static EventFunction<IPointerClickHandler> pointerClickHandler { get { return s_PointerClickHandler; } }
		public static EventFunction<ISelectHandler> selectHandler { get { return s_SelectHandler; } }
		public static EventFunction<IDeselectHandler> deselectHandler { get { return s_DeselectHandler; } }
		public static EventFunction<ISubmitHandler> submitHandler { get { return s_SubmitHandler; } }

		public static T ValidateEventData<T>(BaseEventData data) where T : class
		{
			T result = data as T;
			if(result == null)
			{
				throw new ArgumentException("Invalid type: " + (data != null ? data.GetType().Name : "null") + " passed to event expecting " + typeof(T).Name);
			}
			return result;
		}

		// the components of the GameObject that take T: enabled behaviours on an active object, or other components
		private static List<T> Handlers<T>(GameObject target) where T : IEventSystemHandler
		{
			List<T> handlers = new List<T>();
			if(target == null || !target.activeInHierarchy)
			{
				return handlers;
			}
			Component[] components = target.GetComponents<Component>();
			for(int i = 0; i < components.Length; i++)
			{
				if(!(components[i] is T))
				{
					continue;
				}
				Behaviour behaviour = components[i] as Behaviour;
				if(behaviour != null && !behaviour.isActiveAndEnabled)
				{
					continue;
				}
				handlers.Add((T)(object)components[i]);
			}
			return handlers;
		}

		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			List<T> handlers = Handlers<T>(target);
			for(int i = 0; i < handlers.Count; i++)
			{
				try
				{
					functor(handlers[i], eventData);
				}
				catch(Exception ex)
				{
					Debug.LogException(ex);
				}
			}
			return handlers.Count > 0;
		}

		// sends the event to the first GameObject from root upwards that takes it; returns that GameObject
		public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
		{
			GameObject handler = GetEventHandler<T>(root);
			if(handler != null)
			{
				Execute<T>(handler, eventData, callbackFunction);
			}
			return handler;
		}

		public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler
		{
			return Handlers<T>(go).Count > 0;
		}

		public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
		{
			if(root == null)
			{
				return null;
			}
			Transform current = root.transform;
			while(current != null)
			{
				if(CanHandleEvent<T>(current.gameObject))
				{
					return current.gameObject;
				}
				current = current.parent;
			}
			return null;
		}
	}
}
