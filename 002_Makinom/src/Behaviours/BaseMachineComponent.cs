/*
 * Base of every machine component: a component on a scene object that runs a schematic asset (or a
 * timeline) as a machine when its own trigger fires. The kinds derived from it decide when to start
 * (auto, tick, trigger, collision, interaction, ...) and call StartMachine with the starting object
 * and the start variables. This class keeps the schematic instances it plays, counts the runs that
 * are going on (Single and Blocking machines run once at a time, Multi machines run in parallel),
 * hands itself to the schematic as its starter (actors and resources come from here), and on the
 * end of a run sets the change after variables, tells whoever waits for the end (MachineEnded) and
 * performs the end action (disable or destroy the game object), unless DontDestroy was called. The condition settings are checked
 * by the start settings through CheckVariables, and automatically on start or enable as set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Makinom.Schematics;

namespace Makinom.Behaviours
{
	public class BaseMachineComponent : MonoBehaviour, IExecutionStarter
	{
		/// <summary>
		/// The schematic asset (or timeline) and how it is executed.
		/// </summary>
		public MachineComponentAssetSetting assetSetting = new MachineComponentAssetSetting();

		/// <summary>
		/// Variable conditions that must be valid to start the machine.
		/// </summary>
		public ComponentConditionSetting conditionSetting = new ComponentConditionSetting();

		/// <summary>
		/// Local variables handed to the schematic when starting it.
		/// </summary>
		public MachineStartVariableSetting startVariableSetting = new MachineStartVariableSetting();

		/// <summary>
		/// Variable changes done after the machine finished.
		/// </summary>
		public MachineChangeAfterSetting changeAfterSetting = new MachineChangeAfterSetting();

		/// <summary>
		/// The game objects used by the schematic's 'Game Object' actors, one entry per actor index.
		/// </summary>
		public MachineActor[] actor = new MachineActor[0];

		/// <summary>
		/// Prefabs, audio clips, sprites, etc. that replace the schematic's own resources.
		/// </summary>
		public MachineResourcesSetting resources = new MachineResourcesSetting();

		/// <summary>
		/// The instance played by Single and Blocking runs, and the first instance of Multi runs.
		/// </summary>
		protected Schematic schematic = null;

		/// <summary>
		/// Copies of the schematic made for Multi runs while the first instance is busy.
		/// </summary>
		protected List<Schematic> multiSchematics = null;

		/// <summary>
		/// Runs started and not yet ended (including runs waiting for their start delay).
		/// </summary>
		protected int runningCount = 0;

		/// <summary>
		/// Called once when a run ended, e.g. by the 'Start Tagged Machine' node waiting for it.
		/// </summary>
		protected MachineEnded notifyEnd = null;

		/// <summary>
		/// Set by DontDestroy (e.g. the running schematic changes the scene): the end action isn't
		/// performed when the run ended.
		/// </summary>
		protected bool dontDestroy = false;

		/// <summary>
		/// The machine type ID of this machine (e.g. used by interaction HUDs and checks).
		/// </summary>
		public int Type
		{
			get { return assetSetting.machineTypeID; }
		}

		/// <summary>
		/// True while at least one run of this machine is going on.
		/// </summary>
		public bool IsRunning
		{
			get { return runningCount > 0; }
		}

		/// <summary>
		/// Single and Blocking machines can't start while a run is going on, Multi machines always can;
		/// Blocking machines can't start while another blocking machine runs.
		/// </summary>
		public virtual bool CanExecute
		{
			get { return MachineExecutionType.Multi == assetSetting.executionType ||
				(runningCount <= 0 && (MachineExecutionType.Blocking != assetSetting.executionType || !Maki.MachineHandler.IsBlocked)); }
		}

		/// <summary>
		/// The input ID used for a start with the given starting object.
		/// </summary>
		public int GetInputID(GameObject startingObject)
		{
			return assetSetting.inputID != null ? assetSetting.inputID.GetInputID(gameObject, startingObject) : Maki.Control.InputID;
		}

		/// <summary>
		/// The data call of this machine for the given starting object (user is the machine object).
		/// </summary>
		public DataCall GetDataCall(GameObject startingObject)
		{
			return new DataCall(gameObject, startingObject, GetInputID(startingObject));
		}

		/// <summary>
		/// The start variables defined in the start variable settings, or null if there are none.
		/// </summary>
		public VariableHandler GetStartVariables(GameObject startingObject)
		{
			return startVariableSetting.HasStartVariables ? startVariableSetting.GetStartVariables(GetDataCall(startingObject)) : null;
		}


		/*
		============================================================================
		Unity messages (derived kinds override and call these)
		============================================================================
		*/
		protected virtual void Start()
		{
			if (ConditionAutoCheckType.Start == conditionSetting.autoCheckType)
			{
				AutoCheckConditions();
			}
		}

		protected virtual void OnEnable()
		{
			if (ConditionAutoCheckType.Enable == conditionSetting.autoCheckType)
			{
				AutoCheckConditions();
			}
		}

		protected virtual void OnDisable()
		{
		}

		protected virtual void OnDestroy()
		{
			// Multi runs are never stopped with the object; Single and Blocking ones as set.
			if (assetSetting.stopOnDestroy &&
				MachineExecutionType.Multi != assetSetting.executionType)
			{
				StopMachine();
			}
		}


		/*
		============================================================================
		Conditions
		============================================================================
		*/
		/// <summary>
		/// Checks the variable conditions of the condition settings for the given starting object.
		/// </summary>
		public virtual bool CheckVariables(GameObject startingObject)
		{
			return !conditionSetting.checkVariables ||
				conditionSetting.variableCondition == null ||
				conditionSetting.variableCondition.CheckVariables(GetDataCall(startingObject));
		}

		/// <summary>
		/// Checks if the machine could start again for the starting object, e.g. used by the auto stop
		/// of running schematics and timelines. The kinds check their start settings.
		/// </summary>
		public virtual bool CanRestart(GameObject startingObject)
		{
			return CheckVariables(startingObject);
		}

		/// <summary>
		/// Automatic condition check on start or enable: a failed check disables or destroys the game
		/// object as set. With 'Repeat Check', a disabled object is checked again after each check
		/// delay and enabled again once the conditions are valid.
		/// </summary>
		protected virtual void AutoCheckConditions()
		{
			if (conditionSetting.checkVariables && !CheckVariables(Maki.Game.Player.GameObject))
			{
				PerformAction(conditionSetting.conditionFail);
				if (MachineConditionFailType.Disable == conditionSetting.conditionFail &&
					conditionSetting.repeatCheck && !repeatCheckRunning)
				{
					// started after disabling (its loop runs while the object is inactive), and by
					// Maki, as the disabled object can't run coroutines itself
					Maki.StartCoroutine(RepeatConditionCheck());
				}
			}
		}

		private bool repeatCheckRunning = false;

		private IEnumerator RepeatConditionCheck()
		{
			repeatCheckRunning = true;
			while (this != null && !gameObject.activeSelf)
			{
				yield return new WaitForSeconds(Mathf.Max(0.01f, conditionSetting.destroyCheckDelay));
				if (this != null && !gameObject.activeSelf && CheckVariables(Maki.Game.Player.GameObject))
				{
					repeatCheckRunning = false;
					gameObject.SetActive(true);
					yield break;
				}
			}
			repeatCheckRunning = false;
		}

		/// <summary>
		/// Disables or destroys the machine's game object.
		/// </summary>
		protected virtual void PerformAction(MachineConditionFailType action)
		{
			if (MachineConditionFailType.Disable == action)
			{
				gameObject.SetActive(false);
			}
			else if (MachineConditionFailType.Destroy == action)
			{
				Destroy(gameObject);
			}
		}


		/*
		============================================================================
		Start and stop
		============================================================================
		*/
		/// <summary>
		/// Starts the machine with the given starting object and start variables (may be null).
		/// Waits the start delay first, if set. Returns false if it can't start (e.g. a Single machine
		/// that is already running, or no schematic asset/timeline is set).
		/// </summary>
		public virtual bool StartMachine(GameObject startingObject, VariableHandler startVariables)
		{
			if (!CanExecute || !HasAsset)
			{
				return false;
			}
			// counted before playing: a schematic without waits ends within PlaySchematic
			runningCount++;
			if (assetSetting.startDelayTime > 0 && isActiveAndEnabled)
			{
				StartCoroutine(StartDelayed(startingObject, startVariables));
			}
			else
			{
				Execute(startingObject, startVariables);
			}
			return true;
		}

		/// <summary>
		/// Starts the machine if the start setting allows the starting object (the kinds call this when
		/// their trigger fires), with the start variables of the start variable settings.
		/// </summary>
		protected bool TryStart(BaseMachineStartSetting setting, GameObject startingObject)
		{
			return CanExecute && HasAsset && setting.CanStart(this, startingObject) &&
				StartMachine(startingObject, GetStartVariables(startingObject));
		}

		/// <summary>
		/// Like TryStart, but ignores that the component or its game object is disabled (used for the
		/// disable and destroy starts).
		/// </summary>
		protected bool TryStartDisabled(BaseMachineStartSetting setting, GameObject startingObject)
		{
			return CanExecute && HasAsset && setting.CanStartDisabled(this, startingObject) &&
				StartMachine(startingObject, GetStartVariables(startingObject));
		}

		private IEnumerator StartDelayed(GameObject startingObject, VariableHandler startVariables)
		{
			yield return new WaitForSeconds(assetSetting.startDelayTime);
			Execute(startingObject, startVariables);
		}

		/// <summary>
		/// True if a schematic asset or a timeline is set, depending on the asset type.
		/// </summary>
		public bool HasAsset
		{
			get
			{
				return MachineAssetType.Schematic == assetSetting.assetType ?
					assetSetting.schematicAsset != null :
					assetSetting.timeline != null;
			}
		}

		/// <summary>
		/// Plays the schematic (or timeline) of this machine; the run was already counted.
		/// </summary>
		protected virtual void Execute(GameObject startingObject, VariableHandler startVariables)
		{
			TurnObjects(startingObject);

			if (MachineAssetType.Schematic == assetSetting.assetType)
			{
				Schematic target = GetSchematic();
				if (target == null)
				{
					// no asset or no free instance: nothing runs
					RunFailed();
					return;
				}
				if (startVariables != null)
				{
					target.Variables.Transfer(startVariables);
				}
				int inputID = GetInputID(startingObject);
				bool blocking = MachineExecutionType.Blocking == assetSetting.executionType;
				if (assetSetting.setPriority)
				{
					target.PlaySchematic(assetSetting.priority, this, gameObject, startingObject,
						blocking, assetSetting.updateType, inputID);
				}
				else
				{
					target.PlaySchematic(this, gameObject, startingObject,
						blocking, assetSetting.updateType, inputID);
				}
			}
			else if (assetSetting.timeline != null)
			{
				// a timeline that is already playing reports the end at once
				assetSetting.timeline.Start(gameObject, startingObject, startVariables, this);
			}
			else
			{
				RunFailed();
			}
		}

		/// <summary>
		/// A counted run that could not be played: uncounts it and tells whoever waits for its end.
		/// </summary>
		protected virtual void RunFailed()
		{
			if (runningCount > 0)
			{
				runningCount--;
			}
			if (notifyEnd != null)
			{
				MachineEnded tmp = notifyEnd;
				tmp(this);
			}
		}

		/// <summary>
		/// The schematic instance for the next run: the kept instance for Single and Blocking runs
		/// (null while it's executing), for Multi runs the first idle instance or a new copy.
		/// </summary>
		protected virtual Schematic GetSchematic()
		{
			if (schematic == null)
			{
				if (assetSetting.schematicAsset != null)
				{
					schematic = new Schematic(assetSetting.schematicAsset);
				}
				return schematic;
			}
			if (!schematic.Executing)
			{
				return schematic;
			}
			if (MachineExecutionType.Multi == assetSetting.executionType)
			{
				if (multiSchematics == null)
				{
					multiSchematics = new List<Schematic>();
				}
				for (int i = 0; i < multiSchematics.Count; i++)
				{
					if (!multiSchematics[i].Executing)
					{
						return multiSchematics[i];
					}
				}
				Schematic copy = DataSerializer.CopyInstance<Schematic>(schematic, typeof(Schematic));
				multiSchematics.Add(copy);
				return copy;
			}
			return null;
		}

		/// <summary>
		/// Turns the starting object and the machine object to face each other, as set.
		/// </summary>
		protected virtual void TurnObjects(GameObject startingObject)
		{
			if (startingObject != null && startingObject != gameObject)
			{
				if (assetSetting.turnStartingObject)
				{
					Vector3 position = transform.position;
					position.y = startingObject.transform.position.y;
					startingObject.transform.LookAt(position);
				}
				if (assetSetting.turnMachineObject)
				{
					Vector3 position = startingObject.transform.position;
					position.y = transform.position.y;
					transform.LookAt(position);
				}
			}
		}

		/// <summary>
		/// Stops the running schematics (they end through their stop slots) and timeline.
		/// </summary>
		public virtual void StopMachine()
		{
			if (schematic != null && schematic.Executing)
			{
				schematic.Stop();
			}
			if (multiSchematics != null)
			{
				for (int i = 0; i < multiSchematics.Count; i++)
				{
					if (multiSchematics[i].Executing)
					{
						multiSchematics[i].Stop();
					}
				}
			}
			if (MachineAssetType.Timeline == assetSetting.assetType &&
				assetSetting.timeline != null && assetSetting.timeline.IsPlaying)
			{
				// a stopped timeline doesn't report its end
				assetSetting.timeline.Stop();
				if (runningCount > 0)
				{
					runningCount--;
				}
			}
		}

		/// <summary>
		/// Clears the call waiting for the end of a run.
		/// </summary>
		public virtual void ClearNotifyEnd()
		{
			notifyEnd = null;
		}


		/*
		============================================================================
		IExecutionStarter
		============================================================================
		*/
		/// <summary>
		/// Called by the schematic (or timeline) when a run ended; waits the end delay, if set.
		/// </summary>
		public virtual void ExecutionEnded(GameObject startingObject)
		{
			if (this == null)
			{
				return;
			}
			if (assetSetting.endDelayTime > 0 && isActiveAndEnabled)
			{
				StartCoroutine(EndDelayed(startingObject));
			}
			else
			{
				MachineFinished(startingObject);
			}
		}

		private IEnumerator EndDelayed(GameObject startingObject)
		{
			yield return new WaitForSeconds(assetSetting.endDelayTime);
			MachineFinished(startingObject);
		}

		/// <summary>
		/// The end of a run: change after variables, the end notification and the end action.
		/// </summary>
		protected virtual void MachineFinished(GameObject startingObject)
		{
			if (runningCount > 0)
			{
				runningCount--;
			}
			if (changeAfterSetting.setVariables)
			{
				changeAfterSetting.SetVariables(GetDataCall(startingObject));
			}
			if (notifyEnd != null)
			{
				MachineEnded tmp = notifyEnd;
				tmp(this);
			}
			if (dontDestroy)
			{
				dontDestroy = false;
			}
			else
			{
				PerformAction(assetSetting.endAction);
			}
		}

		/// <summary>
		/// The running execution goes on elsewhere (e.g. in a new scene): the end action (disable or
		/// destroy the game object) isn't performed when it ended.
		/// </summary>
		public virtual void DontDestroy()
		{
			dontDestroy = true;
		}

		/// <summary>
		/// The machine's game object.
		/// </summary>
		public GameObject GameObject
		{
			get { return this != null ? gameObject : null; }
		}

		/// <summary>
		/// True if the component is enabled and its game object active.
		/// </summary>
		public bool Enabled
		{
			get { return this != null && isActiveAndEnabled; }
		}
	}
}
