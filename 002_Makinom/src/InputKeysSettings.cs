/*
 * Holds the project's input keys and ticks them: Maki hooks Tick to MakiCore's Tick (each frame,
 * before the game and machines), FixedTick and LateFixedTick around the fixed updates. If the
 * project asset has no saved input keys, a few default keys are created (pause, interact and the
 * horizontal and vertical axes), so the controls always find their keys.
 */
using UnityEngine;

namespace Makinom
{
	public class InputKeysSettings : BaseLanguageSettings<InputKey>
	{
		// true between FixedTick and LateFixedTick: buttons answer the downs and ups collected
		// since the last fixed update
		private static bool inFixedUpdate = false;

		public InputKeysSettings(ProjectAsset project) : base()
		{
			LoadProject(project);
			// No loaded data? Then create some default keys.
			if(this.data.Length == 0)
			{
				this.data = new InputKey[]
				{
					new InputKey("Pause", KeyCode.Escape, KeyCode.None),
					new InputKey("Interact", KeyCode.Return, KeyCode.None),
					new InputKey("Horizontal", InputKeyType.UnityAxis, "Horizontal"),
					new InputKey("Vertical", InputKeyType.UnityAxis, "Vertical")
				};
			}
			SetRealIDs(this.data);
		}

		public override InputKey CreateNew(string name)
		{
			return new InputKey(name);
		}

		public override string Filename
		{
			get { return "inputKeys"; }
		}

		public override object Type
		{
			get { return DataType.InputKey; }
		}

		/// <summary>
		/// Whether a fixed update is running (between FixedTick and LateFixedTick).
		/// </summary>
		public static bool InFixedUpdate
		{
			get { return inFixedUpdate; }
		}


		/*
		============================================================================
		Tick functions
		============================================================================
		*/
		/// <summary>
		/// Clears the state of all keys (at game start).
		/// </summary>
		public void Init()
		{
			inFixedUpdate = false;
			for(int i = 0; i < this.data.Length; i++)
			{
				this.data[i].Init();
			}
		}

		/// <summary>
		/// Reads the input of all keys for this frame.
		/// </summary>
		public void Tick()
		{
			float delta = Time.deltaTime;
			for(int i = 0; i < this.data.Length; i++)
			{
				this.data[i].Tick(delta);
			}
		}

		/// <summary>
		/// Starts a fixed update.
		/// </summary>
		public void FixedTick()
		{
			inFixedUpdate = true;
		}

		/// <summary>
		/// Ends a fixed update: the collected downs and ups are cleared.
		/// </summary>
		public void LateFixedTick()
		{
			for(int i = 0; i < this.data.Length; i++)
			{
				this.data[i].LateFixedTick();
			}
			inFixedUpdate = false;
		}


		/*
		============================================================================
		Reset functions
		============================================================================
		*/
		/// <summary>
		/// Resets all keys (no input for the rest of this frame); with resetUnityInput also Unity's
		/// input axes.
		/// </summary>
		public void ResetInputAxes(bool resetUnityInput)
		{
			for(int i = 0; i < this.data.Length; i++)
			{
				this.data[i].Reset();
			}
			if(resetUnityInput)
			{
				Input.ResetInputAxes();
			}
		}

		/// <summary>
		/// Removes the axes set by HUDs of all keys.
		/// </summary>
		public void ResetAxisHUD()
		{
			for(int i = 0; i < this.data.Length; i++)
			{
				this.data[i].ResetAxisHUD();
			}
		}
	}
}
