/*
 * Runs one schematic asset as a machine that belongs to no scene object. Other schematics start it
 * through Call, and Tick starts it for the Auto and Key types. The schematic is loaded once and
 * cached. Multi execution plays parallel runs, while Single and Blocking play the cached instance
 * and allow one run at a time, tracked by machineStarted. For those runs the machine passes itself
 * to the schematic as its starter, so the end arrives at ExecutionEnded, which updates the flags
 * and forwards the end to the starter given to Call. Tick must be called every frame for Auto and
 * Key machines to start.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace Makinom.Schematics
{
	/// <summary>Big machines that run even while the scene changes.
	/// </summary>
	public class GlobalMachine : BaseIndexData, IExecutionStarter
	{
		[EditorInfo("Machine Execution Settings", "The global machine will execute is a schematic.\nNote that global machines don't support actors, prefabs, audio clips and other resources that would be added to the machine component in a scene.", "", expandWidth = true)]
		[EditorHelp("Name", "The name of this global machine.", "")]
		public string name = "";
		[EditorHelp("Schematic Asset", "Select the schematic asset this global machine will use.", "")]
		public AssetSource<MakinomSchematicAsset> schematicAsset = new AssetSource<MakinomSchematicAsset>();
		[EditorHelp("Execution Type", "Select how this machine will be executed:\n- Single: The machine can be executed once at the same time, i.e. it can't be executed again while it's already running.\n- Multi: The machine can be executed multiple times at the same time.\n- Blocking: The machine can be executed once at the same time, other 'Blocking' machines can't be executed while the machine is running.", "")]
		public MachineExecutionType executionType = MachineExecutionType.Single;
		[EditorHelp("Update Type", "Select in which frame update function the machine will be updated.", "")]
		public MachineUpdateType updateType = MachineUpdateType.Update;
		[EditorHelp("Set Priority", "Set a priority for this machine.", "")]
		public bool setPriority = false;
		/// <summary>
		/// Only used when setPriority is on; otherwise PlaySchematic is called without a priority.
		/// </summary>
		[EditorHelp("Priority", "The priority of this machine.\nThe priority of machines decides which machine will be performed before other machines.\nMachines are sorted descending by their priority, i.e. the highest priority number will be the first machine to execute.", "")]
		[EditorLayout("setPriority", true, endCheckGroup = true)]
		public int priority = 0;
		[EditorInfo(endFoldout = true, titleLabel = "Input ID", separator = true)]
		public InputID inputID = new InputID();
		[EditorInfo("Execution Settings", "The machine's execution and condition settings.", "", titleLabel = "Execution Settings", isEnumToolbar = true, toolbarWidth = 75)]
		[EditorHelp("Global Machine Type", "The type of the global machine decides how it will start:\n- Call: The machine has to be called by other machines/schematics to execute.\n- Auto: The machine runs automatically on certain condition. It will be checked frequently.\n- Key: The machine runs if a key is pressed (only when the player can be controlled).\n- Scene: The machine runs when changing the scene.\nNote that all machines can be called from other machines/schematics.", "")]
		public GlobalMachineType type = GlobalMachineType.Call;
		/// <summary>
		/// Only read by the Auto type in Tick; a value of 0 makes the conditions be checked on
		/// every tick.
		/// </summary>
		[EditorHelp("Check Timeout (s)", "The time in seconds between two checks of the execution conditions.", "")]
		[EditorInfo(separator = true)]
		[EditorLayout("type", GlobalMachineType.Auto, endCheckGroup = true)]
		[EditorLimit(0.0f, false)]
		public float timeout = 1.0f;
		/// <summary>
		/// Index passed to Maki.InputKeys.Get to find the key that the Key type polls in Tick.
		/// </summary>
		[EditorHelp("Call Key", "Select the key used to call this global machine.", "")]
		[EditorInfo(DataType.InputKey, separator = true)]
		[EditorLayout("type", GlobalMachineType.Key, endCheckGroup = true)]
		public int keyID = 0;
		[EditorHelp("In Old Scene", "The machine runs in the old scene.\nIf disabled, the machine will run in the new scene.", "")]
		[EditorInfo(separator = true)]
		[EditorLayout("type", GlobalMachineType.Scene)]
		public bool inOldScene = false;
		[EditorHelp("Before Fade", "The machine runs before fading, i.e. either before fading out when using 'In Old Scene' or before fading in in the new scene.", "")]
		[EditorLayout(endCheckGroup = true)]
		public bool beforeFade = false;
		/// <summary>
		/// Checked by Tick before an Auto or Key start; Call itself never checks it or the variable
		/// conditions.
		/// </summary>
		[EditorInfo(titleLabel = "Game State Condition", separator = true)]
		[EditorLayout("type", GlobalMachineType.Call, elseCheckGroup = true)]
		public GameStateCondition gameState = new GameStateCondition();
		[EditorInfo(titleLabel = "Variable Conditions", separator = true, endFoldout = true)]
		[EditorLayout(endCheckGroup = true)]
		public VariableCondition variables = new VariableCondition();

		/// <summary>
		/// Cached schematic built by LoadSchematic; it stays null while no asset is set, so loading
		/// is tried again on the next call.
		/// </summary>
		private Schematic schematic = null;
		/// <summary>
		/// Starter handed to a Single or Blocking Call, kept until ExecutionEnded forwards the end
		/// to it.
		/// </summary>
		private IExecutionStarter starter = null;

		/// <summary>
		/// Seconds accumulated by Tick toward the Auto check timeout.
		/// </summary>
		private float timer = 0.0f;
		/// <summary>
		/// True only between a Single or Blocking start and its ExecutionEnded; Multi runs never
		/// set it.
		/// </summary>
		private bool machineStarted = false;
		private bool machineFinished = false;

		// - constructor -------------------------------

		/// <summary>Constructor.
		/// </summary>
		public GlobalMachine()
		{
			// nothing to do
		}

		/// <summary>Constructor.
		/// </summary>
		/// <param name="n">The name of the machine.</param>
		public GlobalMachine(string n)
		{
			name = n;
		}

		// - public methods ----------------------------

		/// <summary>Copy all data of the given data object.
		/// </summary>
		/// <param name="data">The data object that stores all serialized fields of this class.</param>
		override public void SetData(DataObject data)
		{
			base.SetData(data);

			// The asset source reads its own entry from the same data object after the base fields
			// are copied.
			schematicAsset.Upgrade(data, "schematicAsset");
		}

		/// <summary>Name of the machine.
		/// </summary>
		override public string Name
		{
			get{ return name; }
		}

		/// <summary>Load the schematic.
		/// </summary>
		public void LoadSchematic()
		{
			if (null == schematic)
			{
				var asset = (MakinomSchematicAsset)schematicAsset;
				if (null != asset)
					schematic = new Schematic(asset);
			}
		}

		/// <summary>
		/// Returns true if this machine is a call type machine
		/// </summary>
		public bool IsCallType()
		{
			return GlobalMachineType.Call == type;
		}

		/// <summary>Returns true if this machine has an auto execution type.
		/// </summary>
		public bool IsAutoType()
		{
			return GlobalMachineType.Auto == type;
		}

		/// <summary>Returns true if this machine has a key type.
		/// </summary>
		public bool IsKeyType()
		{
			return GlobalMachineType.Key == type;
		}

		/// <summary>Returns true if this machine is executed when changing scenes.
		/// </summary>
		public bool IsSceneType()
		{
			return GlobalMachineType.Scene == type;
		}

		/// <summary>Returns true if the global machine object is not alive because the schematic was finished.
		/// </summary>
		public bool IsFinished()
		{
			// Set by ExecutionEnded and cleared again when the next Single or Blocking run starts.
			return machineFinished;
		}

		/// <summary>Tick is called in an update functions and checks if the global machine can be started.
		/// Will only be used for machines that use an auto or key setup.
		/// </summary>
		/// <param name="delta">The time in seconds since the last tick.</param>
		public void Tick(float delta)
		{
			// A running Single or Blocking machine is never restarted here, but Multi machines
			// keep this false, so Tick can start overlapping runs.
			if (!machineStarted)
			{
				if (GlobalMachineType.Auto == type)
				{
					// Example with timeout 1.0 and ticks of 0.4 s: the timer reads 0.4, 0.8, then
					// 1.2. The conditions are checked on the third tick, and the timer goes back
					// to 0, dropping the 0.2 remainder.
					timer += delta;
					if (timer >= timeout)
					{
						if (gameState.Check())
						{
							var iid = inputID.GetInputID(Maki.Game.Player.GameObject, Maki.Game.Player.GameObject);
							// An empty variable condition list passes without building a data
							// call. The player object serves as both user and target.
							if (0 == variables.variable.Length || variables.CheckVariables(new DataCall(Maki.Game.Player.GameObject, iid)))
							{
								Call(Maki.Game.Player.GameObject, Maki.Game.Player.GameObject, null, iid);
							}
						}
						// Reset whether or not the conditions passed, so a failed check also waits
						// a full timeout before the next try.
						timer = 0.0f;
					}
				}
				else if (GlobalMachineType.Key == type)
				{
					var iid = inputID.GetInputID(Maki.Game.Player.GameObject, Maki.Game.Player.GameObject);
					// Checked on every tick without a timer. The button is read first, so the game
					// state and variables are only checked while the key is pressed.
					if (Maki.InputKeys.Get(keyID).GetButton(iid) && gameState.Check() &&
						(0 == variables.variable.Length || variables.CheckVariables(new DataCall(Maki.Game.Player.GameObject, iid))))
					{
						// Started with no outer starter, so the end of the run only updates the
						// flags.
						Call(Maki.Game.Player.GameObject, Maki.Game.Player.GameObject, null, iid);
					}
				}
			}
		}

		/// <summary>Call the global machine to play its schematic.
		/// </summary>
		/// <param name="machineObject">The game object that belongs to the machine, e.g. used in trigger callbacks.</param>
		/// <param name="startingObject">The game object that started the machine, e.g. used in trigger callbacks.</param>
		/// <param name="starter">The starting object interface to inform when the execution is finished and can be destroyed.</param>
		/// <returns>Returns a schematic object if it was successfully started.</returns>
		public Schematic Call(GameObject machineObject, GameObject startingObject, IExecutionStarter starter)
		{
			// Derives the input ID from this machine's input ID settings using both objects, then
			// defers to the full overload.
			return Call(machineObject, startingObject, starter, inputID.GetInputID(machineObject, startingObject));
		}

		/// <summary>Call the global machine to play its schematic.
		/// </summary>
		/// <param name="machineObject">The game object that belongs to the machine, e.g. used in trigger callbacks.</param>
		/// <param name="startingObject">The game object that started the machine, e.g. used in trigger callbacks.</param>
		/// <param name="starter">The starting object interface to inform when the execution is finished and can be destroyed.</param>
		/// <param name="usedInputID">The input ID.</param>
		/// <returns>Returns a schematic object if it was successfully started.</returns>
		public Schematic Call(GameObject machineObject, GameObject startingObject, IExecutionStarter starter, int usedInputID)
		{
			// In Multi mode every call plays its own run. The first call loads and plays the
			// cached schematic itself. Later calls play an instance made from it by
			// DataSerializer.CopyInstance.
			if (MachineExecutionType.Multi == executionType)
			{
				Schematic copy = null;
				if (null == schematic)
				{
					LoadSchematic();
					copy = schematic;
				}
				else
				{
					copy = DataSerializer.CopyInstance<Schematic>(schematic, typeof(Schematic));
				}
				if (null != copy)
				{
					if (setPriority)
					{
						// Multi runs get the caller's starter directly and never block. The
						// machine doesn't track them, so Stop and IsFinished ignore them.
						copy.PlaySchematic(priority, starter, machineObject, startingObject, false, updateType, usedInputID);
					}
					else
					{
						copy.PlaySchematic(starter, machineObject, startingObject, false, updateType, usedInputID);
					}
					return copy;
				}
			}
			else
			{
				if (null == schematic)
				{
					LoadSchematic();
				}

				if (null != schematic)
				{
					// When a run is already active, nothing is played and control falls through to
					// the failure path below.
					if (!machineStarted)
					{
						machineFinished = false;
						machineStarted = true;
						// The caller's starter is stored and the machine itself is passed to the
						// schematic, so the end of the run reaches ExecutionEnded first.
						this.starter = starter;

						if (setPriority)
						{
							// Only the Blocking type asks the schematic to block; Single passes
							// false.
							schematic.PlaySchematic(priority, (IExecutionStarter)this, machineObject, startingObject, MachineExecutionType.Blocking == executionType, updateType, usedInputID);
						}
						else
						{
							schematic.PlaySchematic((IExecutionStarter)this, machineObject, startingObject, MachineExecutionType.Blocking == executionType, updateType, usedInputID);
						}

						return schematic;
					}
				}
			}

			// Failure path, reached when no schematic could be loaded or a Single or Blocking run
			// is already active. The starter is told at once that execution ended, so it isn't
			// left waiting, and null is returned.
			if (ComponentHelper.IsAlive(starter))
			{
				starter.ExecutionEnded(startingObject);
			}
			return null;
		}

		/// <summary>Stop the machine that is currently executed.
		/// </summary>
		public void Stop()
		{
			// Acts only on the cached schematic, and only while a Single or Blocking run is
			// active.
			if (null != schematic && machineStarted)
			{
				schematic.Stop();
			}
		}

		#region IExecutionStarter implementations

		/// <summary>Informs the game object that owns the event_machine that the execution has finished.
		/// </summary>
		/// <param name="startingObject">The game object that started the machine.</param>
		public void ExecutionEnded(GameObject startingObject)
		{
			// The flags are updated before the starter is told, so a Call made while the starter
			// handles the end is accepted.
			machineStarted = false;
			machineFinished = true;

			// Cleared before the starter is told, so a later run without a starter doesn't report
			// to the old one and a starter stored by a new Call is kept.
			IExecutionStarter endedStarter = starter;
			starter = null;
			if (ComponentHelper.IsAlive(endedStarter))
			{
				// informs the starter that the execution ended and is destroyed
				endedStarter.ExecutionEnded(startingObject);
			}
		}

		/// <summary>Informs the starter that it shouldn't inform the game object that owns the machine component when the script execution ended.
		/// </summary>
		public void DontDestroy()
		{
			if (ComponentHelper.IsAlive(starter))
				starter.DontDestroy();
		}

		/// <summary>The game object that started the machine.
		/// </summary>
		public GameObject GameObject
		{
			get
			{
				// Runs started by Tick have no starter, so no game object is reported for them.
				if (ComponentHelper.IsAlive(starter))
					return starter.GameObject;
				return null;
			}
		}

		/// <summary>Returns true if the game object that started the machine is enabled.
		/// </summary>
		public bool Enabled
		{
			get
			{
				// Without a live starter the machine counts as enabled.
				if (ComponentHelper.IsAlive(starter))
					return starter.Enabled;
					return true;
			}
		}
		#endregion
	}
}
