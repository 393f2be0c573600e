// Stand-in for Unity's Input and Gyroscope (UnityEngine): keys, named buttons and axes, mouse, touches, acceleration and gyro hold the state the host sets through the Set* methods; a Down or Up answer is true in the one frame after the change. Written from the project's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Gyroscope
	{
		internal Quaternion m_Attitude = Quaternion.identity;
		internal Vector3 m_Gravity = new Vector3(0f, -1f, 0f);
		internal Vector3 m_RotationRate = Vector3.zero;
		internal Vector3 m_UserAcceleration = Vector3.zero;
		private bool m_Enabled;
		private float m_UpdateInterval = 0.0166667f;

		internal Gyroscope()
		{
		}

		public bool enabled
		{
			get { return this.m_Enabled; }
			set { this.m_Enabled = value; }
		}

		public float updateInterval
		{
			get { return this.m_UpdateInterval; }
			set { this.m_UpdateInterval = value; }
		}

		public Quaternion attitude
		{
			get { return this.m_Attitude; }
		}

		public Vector3 gravity
		{
			get { return this.m_Gravity; }
		}

		public Vector3 rotationRate
		{
			get { return this.m_RotationRate; }
		}

		public Vector3 rotationRateUnbiased
		{
			get { return this.m_RotationRate; }
		}

		public Vector3 userAcceleration
		{
			get { return this.m_UserAcceleration; }
		}
	}

	public static class Input
	{
		// a held state with the frames in which it went down and up
		private sealed class State
		{
			public bool held;
			public int downFrame = -1;
			public int upFrame = -1;

			public void Set(bool value)
			{
				if(value == this.held)
				{
					return;
				}
				this.held = value;
				// the change shows in the next frame the host steps
				if(value)
				{
					this.downFrame = Time.frameCount + 1;
				}
				else
				{
					this.upFrame = Time.frameCount + 1;
				}
			}

			public bool Down
			{
				get { return this.downFrame == Time.frameCount; }
			}

			public bool Up
			{
				get { return this.upFrame == Time.frameCount; }
			}
		}

		private static readonly Dictionary<KeyCode, State> s_Keys = new Dictionary<KeyCode, State>();
		private static readonly Dictionary<string, State> s_Buttons = new Dictionary<string, State>();
		private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
		private static readonly Dictionary<string, float> s_RawAxes = new Dictionary<string, float>();
		private static Vector3 s_MousePosition;
		private static Vector2 s_MouseScrollDelta;
		private static Touch[] s_Touches = new Touch[0];
		private static Vector3 s_Acceleration;
		private static Gyroscope s_Gyro = new Gyroscope();


		/*
		============================================================================
		Host-facing setters
		============================================================================
		*/
		/// <summary>Host-facing: presses (true) or releases (false) a key or mouse button (KeyCode.Mouse0..6).</summary>
		public static void SetKey(KeyCode key, bool pressed)
		{
			GetState(s_Keys, key).Set(pressed);
		}

		/// <summary>Host-facing: presses or releases a named button (as Unity's input manager names them, e.g. "Fire1").</summary>
		public static void SetButton(string buttonName, bool pressed)
		{
			GetState(s_Buttons, buttonName).Set(pressed);
		}

		/// <summary>Host-facing: sets a named axis (GetAxis and GetAxisRaw answer it).</summary>
		public static void SetAxis(string axisName, float value)
		{
			s_Axes[axisName] = value;
			s_RawAxes[axisName] = value;
		}

		/// <summary>Host-facing: presses or releases mouse button 0 (left), 1 (right) or 2 (middle).</summary>
		public static void SetMouseButton(int button, bool pressed)
		{
			SetKey(KeyCode.Mouse0 + button, pressed);
		}

		/// <summary>Host-facing: the mouse position in pixels, (0, 0) at the bottom left of the screen.</summary>
		public static void SetMousePosition(Vector3 position)
		{
			s_MousePosition = position;
		}

		/// <summary>Host-facing: the scroll wheel delta of the frames to come (until set again).</summary>
		public static void SetMouseScrollDelta(Vector2 delta)
		{
			s_MouseScrollDelta = delta;
		}

		/// <summary>Host-facing: the current touches (none when empty or null).</summary>
		public static void SetTouches(params Touch[] touches)
		{
			s_Touches = touches != null ? (Touch[])touches.Clone() : new Touch[0];
		}

		/// <summary>Host-facing: the device acceleration.</summary>
		public static void SetAcceleration(Vector3 acceleration)
		{
			s_Acceleration = acceleration;
		}

		/// <summary>Host-facing: the gyroscope readings.</summary>
		public static void SetGyro(Quaternion attitude, Vector3 gravity, Vector3 rotationRate, Vector3 userAcceleration)
		{
			s_Gyro.m_Attitude = attitude;
			s_Gyro.m_Gravity = gravity;
			s_Gyro.m_RotationRate = rotationRate;
			s_Gyro.m_UserAcceleration = userAcceleration;
		}

		private static State GetState<TKey>(Dictionary<TKey, State> states, TKey key)
		{
			State state;
			if(!states.TryGetValue(key, out state))
			{
				state = new State();
				states[key] = state;
			}
			return state;
		}

		private static State FindState<TKey>(Dictionary<TKey, State> states, TKey key)
		{
			State state;
			// after ResetInputAxes no key or button answers in that frame
			return key != null && s_ResetFrame != Time.frameCount && states.TryGetValue(key, out state) ? state : null;
		}

		// the frame in which ResetInputAxes was called
		private static int s_ResetFrame = -1;

		/// <summary>Keys, buttons and axes answer no input for the rest of this frame.</summary>
		public static void ResetInputAxes()
		{
			s_ResetFrame = Time.frameCount;
		}

		internal static void ResetState()
		{
			s_Keys.Clear();
			s_Buttons.Clear();
			s_Axes.Clear();
			s_RawAxes.Clear();
			s_MousePosition = Vector3.zero;
			s_MouseScrollDelta = Vector2.zero;
			s_Touches = new Touch[0];
			s_Acceleration = Vector3.zero;
			s_Gyro = new Gyroscope();
			s_ResetFrame = -1;
		}


		/*
		============================================================================
		Keys
		============================================================================
		*/
		public static bool GetKey(KeyCode key)
		{
			State state = FindState(s_Keys, key);
			return state != null && state.held;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			State state = FindState(s_Keys, key);
			return state != null && state.Down;
		}

		public static bool GetKeyUp(KeyCode key)
		{
			State state = FindState(s_Keys, key);
			return state != null && state.Up;
		}

		public static bool GetKey(string name)
		{
			return GetKey(KeyFromName(name));
		}

		public static bool GetKeyDown(string name)
		{
			return GetKeyDown(KeyFromName(name));
		}

		public static bool GetKeyUp(string name)
		{
			return GetKeyUp(KeyFromName(name));
		}

		public static bool anyKey
		{
			get
			{
				foreach(KeyValuePair<KeyCode, State> pair in s_Keys)
				{
					if(pair.Value.held)
					{
						return true;
					}
				}
				return false;
			}
		}

		public static bool anyKeyDown
		{
			get
			{
				foreach(KeyValuePair<KeyCode, State> pair in s_Keys)
				{
					if(pair.Value.Down)
					{
						return true;
					}
				}
				return false;
			}
		}

		// Unity's key names: "a", "1", "space", "left shift", "up", "[1]" (keypad), "f1", "mouse 0", "joystick button 0", ...
		private static KeyCode KeyFromName(string name)
		{
			if(string.IsNullOrEmpty(name))
			{
				return KeyCode.None;
			}
			string key = name.Trim().ToLowerInvariant();
			if(key.Length == 1)
			{
				char c = key[0];
				if(c >= 'a' && c <= 'z')
				{
					return KeyCode.A + (c - 'a');
				}
				if(c >= '0' && c <= '9')
				{
					return KeyCode.Alpha0 + (c - '0');
				}
			}
			if(key.Length == 3 && key[0] == '[' && key[2] == ']' && key[1] >= '0' && key[1] <= '9')
			{
				return KeyCode.Keypad0 + (key[1] - '0');
			}
			switch(key)
			{
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "enter": return KeyCode.KeypadEnter;
				case "left ctrl": return KeyCode.LeftControl;
				case "right ctrl": return KeyCode.RightControl;
				case "left cmd": return KeyCode.LeftCommand;
				case "right cmd": return KeyCode.RightCommand;
				case "page up": return KeyCode.PageUp;
				case "page down": return KeyCode.PageDown;
				case "[.]": return KeyCode.KeypadPeriod;
				case "[/]": return KeyCode.KeypadDivide;
				case "[*]": return KeyCode.KeypadMultiply;
				case "[-]": return KeyCode.KeypadMinus;
				case "[+]": return KeyCode.KeypadPlus;
				case "equals": return KeyCode.Equals;
			}
			KeyCode parsed;
			if(key.StartsWith("joystick ", StringComparison.Ordinal))
			{
				// "joystick button 3" -> JoystickButton3, "joystick 1 button 3" -> Joystick1Button3
				if(Enum.TryParse<KeyCode>(key.Replace(" ", ""), true, out parsed))
				{
					return parsed;
				}
			}
			if(Enum.TryParse<KeyCode>(key.Replace(" ", ""), true, out parsed) && !char.IsDigit(key[0]))
			{
				return parsed;
			}
			return KeyCode.None;
		}


		/*
		============================================================================
		Buttons and axes
		============================================================================
		*/
		public static bool GetButton(string buttonName)
		{
			State state = FindState(s_Buttons, buttonName);
			return state != null && state.held;
		}

		public static bool GetButtonDown(string buttonName)
		{
			State state = FindState(s_Buttons, buttonName);
			return state != null && state.Down;
		}

		public static bool GetButtonUp(string buttonName)
		{
			State state = FindState(s_Buttons, buttonName);
			return state != null && state.Up;
		}

		public static float GetAxis(string axisName)
		{
			float value;
			return axisName != null && s_ResetFrame != Time.frameCount && s_Axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		public static float GetAxisRaw(string axisName)
		{
			float value;
			return axisName != null && s_ResetFrame != Time.frameCount && s_RawAxes.TryGetValue(axisName, out value) ? value : 0f;
		}


		/*
		============================================================================
		Mouse, touch, sensors
		============================================================================
		*/
		public static bool GetMouseButton(int button)
		{
			return GetKey(KeyCode.Mouse0 + button);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return GetKeyDown(KeyCode.Mouse0 + button);
		}

		public static bool GetMouseButtonUp(int button)
		{
			return GetKeyUp(KeyCode.Mouse0 + button);
		}

		public static Vector3 mousePosition
		{
			get { return s_MousePosition; }
		}

		public static Vector2 mouseScrollDelta
		{
			get { return s_MouseScrollDelta; }
		}

		public static int touchCount
		{
			get { return s_Touches.Length; }
		}

		public static Touch[] touches
		{
			get { return (Touch[])s_Touches.Clone(); }
		}

		public static Touch GetTouch(int index)
		{
			if(index < 0 || index >= s_Touches.Length)
			{
				throw new ArgumentException("Index out of bounds.");
			}
			return s_Touches[index];
		}

		public static Vector3 acceleration
		{
			get { return s_Acceleration; }
		}

		public static Gyroscope gyro
		{
			get { return s_Gyro; }
		}
	}
}
