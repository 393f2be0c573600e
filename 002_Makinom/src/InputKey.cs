/*
 * An input key: one named input that schematics, HUDs, global machines and the controls read
 * through Maki.InputKeys.Get(id). It reads Unity's Input (key codes, a named button or a named
 * axis) once per tick (InputKeysSettings.Tick) and keeps held/down/up from the change between
 * ticks, so every reader in a frame gets the same answer. Schematics (Set Input Key node) and
 * HUDs can set the key's axis for an input ID; a blocked key, a key that was reset this frame, or
 * a key whose combined keys (e.g. 'Shift', or negated: not 'Shift') don't hold, answers no input.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Makinom
{
	public class InputKey : BaseLanguageData
	{
		[EditorHelp("Input Origin", "Select where the input comes from:\n" +
			"- Key Code: Keyboard, mouse or joystick buttons, defined by their key codes.\n" +
			"- Unity Button: A button of the Unity input manager.\n" +
			"- Unity Axis: An axis of the Unity input manager.", "")]
		[EditorInfo("Input Settings", "Define where the input of this key comes from.", "")]
		public InputKeyType type = InputKeyType.KeyCode;

		[EditorHelp("Positive Key", "The key that gives a positive axis (1) and presses the button.", "")]
		[EditorLayout("type", InputKeyType.KeyCode)]
		public KeyCode positiveKey = KeyCode.None;

		[EditorHelp("Negative Key", "The key that gives a negative axis (-1) and presses the button.", "")]
		[EditorLayout(endCheckGroup = true)]
		public KeyCode negativeKey = KeyCode.None;

		[EditorHelp("Unity Input Name", "The name of the button or axis in the Unity input manager.", "")]
		[EditorInfo(expandWidth = true)]
		[EditorLayout("type", InputKeyType.KeyCode, elseCheckGroup = true)]
		public string unityName = "";

		[EditorHelp("Button Threshold", "The axis value (positive or negative) at which the axis counts as a pressed button.", "")]
		[EditorLimit(0.0f, 1.0f, isSlider = true)]
		[EditorLayout("type", InputKeyType.UnityAxis, endCheckGroup = true, endGroups = 2)]
		public float buttonThreshold = 0.5f;

		[EditorHelp("Input Handling", "Select when the button counts as pressed:\n" +
			"- Down: When the key is pressed down (once).\n" +
			"- Hold: While the key is held down.\n" +
			"- Up: When the key is released (once).\n" +
			"- Any: When the key is pressed, held or released.", "")]
		[EditorInfo(separator = true)]
		public InputHandling handling = InputHandling.Down;

		[EditorHelp("All Input IDs", "The Unity input is used for all input IDs.\n" +
			"If disabled, the Unity input is only used for the defined input ID.", "")]
		public bool allInputIDs = true;

		[EditorHelp("Input ID", "The input ID that uses the Unity input.", "")]
		[EditorLayout("allInputIDs", false, endCheckGroup = true)]
		public int inputID = 0;

		[EditorArray(false, "Add Combined Key", "Adds an input key that must give input (or, negated, must not) for this key to give input.", "",
			"Remove", "Removes this input key.", "", isCopy = true, isMove = true, foldout = true,
			foldoutText = new string[] { "Combined Key", "The input key that is combined with this key (e.g. 'Shift').", "" })]
		[EditorInfo(separator = true, endFoldout = true)]
		public NegateInputKey[] combinedKey = new NegateInputKey[0];


		// the state read from Unity's input
		private KeyState unity = new KeyState();

		// axes set by schematics and HUDs, per input ID
		private Dictionary<int, KeyState> virtualInput = new Dictionary<int, KeyState>();

		private bool blocked = false;

		// the frame in which the key was reset (no input in that frame)
		private int resetFrame = -1;

		public InputKey() : base()
		{
		}

		public InputKey(string name) : base(name)
		{
		}

		public InputKey(string name, KeyCode positiveKey, KeyCode negativeKey) : base(name)
		{
			this.type = InputKeyType.KeyCode;
			this.positiveKey = positiveKey;
			this.negativeKey = negativeKey;
		}

		public InputKey(string name, InputKeyType type, string unityName) : base(name)
		{
			this.type = type;
			this.unityName = unityName;
		}


		/*
		============================================================================
		State
		============================================================================
		*/
		/// <summary>
		/// A blocked key answers no input (buttons false, axes 0).
		/// </summary>
		public bool Blocked
		{
			get { return this.blocked; }
			set { this.blocked = value; }
		}

		/// <summary>
		/// Clears the input state and the axes set by schematics and HUDs (at game start).
		/// </summary>
		public void Init()
		{
			this.unity = new KeyState();
			this.virtualInput.Clear();
			this.resetFrame = -1;
		}

		/// <summary>
		/// Resets the key: it answers no input for the rest of this frame, and axes set by
		/// schematics and HUDs are removed.
		/// </summary>
		public void Reset()
		{
			this.resetFrame = Time.frameCount;
			this.virtualInput.Clear();
		}

		/// <summary>
		/// Sets the axis of the key for an input ID; the button counts as held while the axis isn't
		/// 0. With a time of 0 or more the axis goes back to 0 after that time (in seconds), with a
		/// negative time it stays until it's set again or the key is reset.
		/// </summary>
		public void SetAxisSchematic(int inputID, float value, float time)
		{
			KeyState state = this.GetVirtual(inputID);
			state.schematicSet = true;
			state.schematicValue = value;
			state.timeout = time;
		}

		/// <summary>
		/// Sets the axis of the key for an input ID from a HUD; it's removed again with the next
		/// ResetAxisHUD (i.e. a HUD has to set it each frame it's used).
		/// </summary>
		public void SetAxisHUD(int inputID, float value)
		{
			KeyState state = this.GetVirtual(inputID);
			state.hudSet = true;
			state.hudValue = value;
		}

		/// <summary>
		/// Removes the axes set by HUDs (called each GUI tick before the HUDs are ticked).
		/// </summary>
		public void ResetAxisHUD()
		{
			foreach(KeyValuePair<int, KeyState> pair in this.virtualInput)
			{
				pair.Value.hudSet = false;
				pair.Value.hudValue = 0;
			}
		}

		private KeyState GetVirtual(int inputID)
		{
			KeyState state;
			if(!this.virtualInput.TryGetValue(inputID, out state))
			{
				state = new KeyState();
				this.virtualInput.Add(inputID, state);
			}
			return state;
		}


		/*
		============================================================================
		Tick functions
		============================================================================
		*/
		/// <summary>
		/// Reads Unity's input and updates the held/down/up state of the Unity input and of the
		/// schematic/HUD axes; schematic axes with a time run down by delta.
		/// </summary>
		public void Tick(float delta)
		{
			float axis = 0;
			bool held = false;
			if(InputKeyType.KeyCode == this.type)
			{
				bool positive = this.positiveKey != KeyCode.None && Input.GetKey(this.positiveKey);
				bool negative = this.negativeKey != KeyCode.None && Input.GetKey(this.negativeKey);
				axis = (positive ? 1 : 0) - (negative ? 1 : 0);
				held = positive || negative;
			}
			else if(InputKeyType.UnityButton == this.type)
			{
				held = !string.IsNullOrEmpty(this.unityName) && Input.GetButton(this.unityName);
				axis = held ? 1 : 0;
			}
			else if(InputKeyType.UnityAxis == this.type)
			{
				axis = string.IsNullOrEmpty(this.unityName) ? 0 : Input.GetAxis(this.unityName);
				held = axis != 0 && Mathf.Abs(axis) >= this.buttonThreshold;
			}
			this.unity.Update(held, axis);

			foreach(KeyValuePair<int, KeyState> pair in this.virtualInput)
			{
				KeyState state = pair.Value;
				float value = state.Value;
				state.Update(value != 0, value);
				// an axis with a time is used in at least one tick, then runs down
				if(state.schematicSet && state.timeout >= 0)
				{
					state.timeout -= delta;
					if(state.timeout <= 0)
					{
						state.schematicSet = false;
						state.schematicValue = 0;
					}
				}
			}
		}

		/// <summary>
		/// Ends a fixed update: the downs and ups collected since the last fixed update are used.
		/// </summary>
		public void LateFixedTick()
		{
			this.unity.ClearFixed();
			foreach(KeyValuePair<int, KeyState> pair in this.virtualInput)
			{
				pair.Value.ClearFixed();
			}
		}


		/*
		============================================================================
		Input functions
		============================================================================
		*/
		private bool UsesUnityInput(int inputID)
		{
			return this.allInputIDs || this.inputID == inputID;
		}

		private bool NoInput
		{
			get { return this.blocked || this.resetFrame == Time.frameCount; }
		}

		// the combined keys' input (a negated key: no input) for the input ID
		private bool Combined(int inputID)
		{
			for(int i = 0; i < this.combinedKey.Length; i++)
			{
				if(!this.combinedKey[i].CheckInput(inputID))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Whether the button is pressed for the input ID, as the key's input handling defines it
		/// (down, hold, up or any). In a fixed update, downs and ups since the last fixed update
		/// count.
		/// </summary>
		public bool GetButton(int inputID)
		{
			if(this.NoInput || !this.Combined(inputID))
			{
				return false;
			}
			bool isFixed = InputKeysSettings.InFixedUpdate;
			if(this.UsesUnityInput(inputID) &&
				this.unity.Check(this.handling, isFixed))
			{
				return true;
			}
			KeyState state;
			return this.virtualInput.TryGetValue(inputID, out state) &&
				state.Check(this.handling, isFixed);
		}

		/// <summary>
		/// The axis of the key for the input ID (-1 to 1 for keys and buttons); an axis set by a
		/// schematic or HUD is used instead of Unity's input.
		/// </summary>
		public float GetAxis(int inputID)
		{
			if(this.NoInput || !this.Combined(inputID))
			{
				return 0;
			}
			KeyState state;
			if(this.virtualInput.TryGetValue(inputID, out state) &&
				(state.hudSet || state.schematicSet))
			{
				return state.Value;
			}
			if(this.UsesUnityInput(inputID))
			{
				return this.unity.axis;
			}
			return 0;
		}


		/*
		============================================================================
		Key state
		============================================================================
		*/
		/// <summary>
		/// Held and axis of the last tick, down/up of the last tick's change and the downs/ups
		/// collected for the next fixed update.
		/// </summary>
		private class KeyState
		{
			public bool held = false;
			public float axis = 0;
			public bool down = false;
			public bool up = false;
			public bool fixedDown = false;
			public bool fixedUp = false;

			// schematic and HUD axes
			public bool schematicSet = false;
			public float schematicValue = 0;
			public float timeout = -1;
			public bool hudSet = false;
			public float hudValue = 0;

			/// <summary>
			/// The axis set by a HUD, else by a schematic, else 0.
			/// </summary>
			public float Value
			{
				get { return this.hudSet ? this.hudValue : (this.schematicSet ? this.schematicValue : 0); }
			}

			public void Update(bool held, float axis)
			{
				this.down = held && !this.held;
				this.up = !held && this.held;
				this.held = held;
				this.axis = axis;
				if(this.down)
				{
					this.fixedDown = true;
				}
				if(this.up)
				{
					this.fixedUp = true;
				}
			}

			public void ClearFixed()
			{
				this.fixedDown = false;
				this.fixedUp = false;
			}

			public bool Check(InputHandling handling, bool isFixed)
			{
				bool isDown = isFixed ? this.fixedDown : this.down;
				bool isUp = isFixed ? this.fixedUp : this.up;
				if(InputHandling.Down == handling)
				{
					return isDown;
				}
				else if(InputHandling.Hold == handling)
				{
					return this.held;
				}
				else if(InputHandling.Up == handling)
				{
					return isUp;
				}
				return isDown || this.held || isUp;
			}
		}
	}
}
