// Stand-in for Unity's Event, EventType and EventModifiers (UnityEngine): the IMGUI event of the current OnGUI pass; the host queues events with Event.Queue.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum EventType
	{
		MouseDown = 0,
		MouseUp = 1,
		MouseMove = 2,
		MouseDrag = 3,
		KeyDown = 4,
		KeyUp = 5,
		ScrollWheel = 6,
		Repaint = 7,
		Layout = 8,
		DragUpdated = 9,
		DragPerform = 10,
		Ignore = 11,
		Used = 12,
		ValidateCommand = 13,
		ExecuteCommand = 14,
		DragExited = 15,
		ContextClick = 16,
		MouseEnterWindow = 20,
		MouseLeaveWindow = 21
	}

	[Flags]
	public enum EventModifiers
	{
		None = 0,
		Shift = 1,
		Control = 2,
		Alt = 4,
		Command = 8,
		Numeric = 16,
		CapsLock = 32,
		FunctionKey = 64
	}

	public sealed class Event
	{
		private EventType m_Type = EventType.Layout;
		private EventType m_RawType = EventType.Layout;
		// in screen GUI space: pixels from the top left of the screen
		private Vector2 m_ScreenMousePosition;

		public Vector2 delta;
		public int button;
		public int clickCount;
		public KeyCode keyCode;
		public char character;
		public EventModifiers modifiers;
		public string commandName = "";

		private static Event s_Current;
		private static readonly Queue<Event> s_Queue = new Queue<Event>();

		public Event()
		{
		}

		public Event(Event other)
		{
			if(other == null)
			{
				return;
			}
			this.m_Type = other.m_Type;
			this.m_RawType = other.m_RawType;
			this.m_ScreenMousePosition = other.m_ScreenMousePosition;
			this.delta = other.delta;
			this.button = other.button;
			this.clickCount = other.clickCount;
			this.keyCode = other.keyCode;
			this.character = other.character;
			this.modifiers = other.modifiers;
			this.commandName = other.commandName;
		}

		// the event of the running OnGUI pass (a Repaint event when the host queued none); between passes the last one
		public static Event current
		{
			get
			{
				if(s_Current == null)
				{
					s_Current = Idle();
				}
				return s_Current;
			}
			set { s_Current = value ?? Idle(); }
		}

		// host: queue an event; each OnGUI pass takes the next queued event as Event.current
		public static void Queue(Event evt)
		{
			if(evt != null)
			{
				s_Queue.Enqueue(evt);
			}
		}

		internal static Event Dequeue()
		{
			return s_Queue.Count > 0 ? s_Queue.Dequeue() : null;
		}

		internal static void ClearAll()
		{
			s_Queue.Clear();
			s_Current = null;
		}

		// a Repaint event at the mouse position of Input
		internal static Event Idle()
		{
			Event evt = new Event();
			evt.type = EventType.Repaint;
			Vector3 mouse = Input.mousePosition;
			evt.m_ScreenMousePosition = new Vector2(mouse.x, Screen.height - mouse.y);
			return evt;
		}

		public EventType type
		{
			get { return this.m_Type; }
			set
			{
				this.m_Type = value;
				this.m_RawType = value;
			}
		}

		public EventType rawType
		{
			get { return this.m_RawType; }
		}

		// in the GUI space of the running control (groups, scroll views and GUI.matrix taken out), like Unity's
		public Vector2 mousePosition
		{
			get { return object.ReferenceEquals(this, s_Current) ? GUI.ScreenToLocal(this.m_ScreenMousePosition) : this.m_ScreenMousePosition; }
			set { this.m_ScreenMousePosition = object.ReferenceEquals(this, s_Current) ? GUI.LocalToScreen(value) : value; }
		}

		internal Vector2 screenMousePosition
		{
			get { return this.m_ScreenMousePosition; }
			set { this.m_ScreenMousePosition = value; }
		}

		public bool shift
		{
			get { return (this.modifiers & EventModifiers.Shift) != 0; }
			set { this.SetModifier(EventModifiers.Shift, value); }
		}

		public bool control
		{
			get { return (this.modifiers & EventModifiers.Control) != 0; }
			set { this.SetModifier(EventModifiers.Control, value); }
		}

		public bool alt
		{
			get { return (this.modifiers & EventModifiers.Alt) != 0; }
			set { this.SetModifier(EventModifiers.Alt, value); }
		}

		public bool command
		{
			get { return (this.modifiers & EventModifiers.Command) != 0; }
			set { this.SetModifier(EventModifiers.Command, value); }
		}

		public bool capsLock
		{
			get { return (this.modifiers & EventModifiers.CapsLock) != 0; }
			set { this.SetModifier(EventModifiers.CapsLock, value); }
		}

		public bool numeric
		{
			get { return (this.modifiers & EventModifiers.Numeric) != 0; }
			set { this.SetModifier(EventModifiers.Numeric, value); }
		}

		public bool functionKey
		{
			get { return (this.modifiers & EventModifiers.FunctionKey) != 0; }
		}

		private void SetModifier(EventModifiers flag, bool value)
		{
			this.modifiers = value ? (this.modifiers | flag) : (this.modifiers & ~flag);
		}

		public bool isKey
		{
			get { return this.m_Type == EventType.KeyDown || this.m_Type == EventType.KeyUp; }
		}

		public bool isMouse
		{
			get
			{
				return this.m_Type == EventType.MouseDown || this.m_Type == EventType.MouseUp || this.m_Type == EventType.MouseMove ||
					this.m_Type == EventType.MouseDrag || this.m_Type == EventType.ContextClick ||
					this.m_Type == EventType.MouseEnterWindow || this.m_Type == EventType.MouseLeaveWindow;
			}
		}

		public bool isScrollWheel
		{
			get { return this.m_Type == EventType.ScrollWheel; }
		}

		// marks the event as used; Repaint and Layout events stay as they are
		public void Use()
		{
			if(this.m_Type == EventType.Repaint || this.m_Type == EventType.Layout)
			{
				return;
			}
			this.m_Type = EventType.Used;
		}

		public override string ToString()
		{
			if(this.isKey)
			{
				return "Event:" + this.m_Type + "   Character:" + (int)this.character + "   Modifiers:" + this.modifiers + "   KeyCode:" + this.keyCode;
			}
			if(this.isMouse)
			{
				return "Event: " + this.m_Type + "   Position: " + this.m_ScreenMousePosition + " Modifiers: " + this.modifiers;
			}
			return "Event: " + this.m_Type;
		}
	}
}
