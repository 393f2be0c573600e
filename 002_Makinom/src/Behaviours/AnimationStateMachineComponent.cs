/*
 * Machine on an animator state (or state machine): the animator calls its state callbacks, and on the
 * callbacks chosen in the start settings (state machine enter/exit, state enter/exit/update/move/IK)
 * it runs its schematic asset with the animator's game object as machine and starting object. Path
 * hash or layer index can be checked first, and the condition settings' variable conditions. Like the
 * machine components, it keeps the schematic instances it plays (Single and Blocking machines run once
 * at a time, Multi machines in parallel), is the schematic's starter (resources come from here), waits
 * the start and end delays and sets the change after variables when a run ended.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Makinom.Schematics;

namespace Makinom.Behaviours
{
	public class AnimationStateMachineComponent : StateMachineBehaviour, IExecutionStarter
	{
		/// <summary>
		/// On which state callbacks the machine starts.
		/// </summary>
		public AnimationStateMachineStartSetting startSetting = new AnimationStateMachineStartSetting();

		/// <summary>
		/// The schematic asset and how it is executed.
		/// </summary>
		public AnimationStateMachineAssetSetting assetSetting = new AnimationStateMachineAssetSetting();

		/// <summary>
		/// Variable conditions that must be valid to start the machine.
		/// </summary>
		public AnimationStateMachineConditionSetting conditionSetting = new AnimationStateMachineConditionSetting();

		/// <summary>
		/// Local variables handed to the schematic when starting it.
		/// </summary>
		public MachineStartVariableSetting startVariableSetting = new MachineStartVariableSetting();

		/// <summary>
		/// Variable changes done after the machine finished.
		/// </summary>
		public MachineChangeAfterSetting changeAfterSetting = new MachineChangeAfterSetting();

		/// <summary>
		/// Prefabs, audio clips, sprites, etc. that replace the schematic's own resources.
		/// </summary>
		public MachineResourcesSetting resources = new MachineResourcesSetting();

		private Schematic schematic = null;

		private List<Schematic> multiSchematics = null;

		private int runningCount = 0;

		/// <summary>
		/// The game object of the animator that started the last run.
		/// </summary>
		private GameObject machineObject = null;

		/// <summary>
		/// True while at least one run of this machine is going on.
		/// </summary>
		public bool IsRunning
		{
			get { return runningCount > 0; }
		}

		private bool CanExecute
		{
			get { return MachineExecutionType.Multi == assetSetting.executionType || runningCount <= 0; }
		}

		private int GetInputID(GameObject gameObject)
		{
			return assetSetting.inputID != null ? assetSetting.inputID.GetInputID(gameObject, gameObject) : 0;
		}

		private DataCall GetDataCall(GameObject gameObject)
		{
			return new DataCall(gameObject, gameObject, GetInputID(gameObject));
		}

		/// <summary>
		/// Checks the variable conditions for the machine object.
		/// </summary>
		public bool CheckVariables(GameObject machineObject)
		{
			return !conditionSetting.checkVariables ||
				conditionSetting.variableCondition == null ||
				conditionSetting.variableCondition.CheckVariables(GetDataCall(machineObject));
		}

		/// <summary>
		/// Checks if the machine could start again for the machine object (auto stop, schematic
		/// restart).
		/// </summary>
		public bool CanRestart(GameObject machineObject)
		{
			return startSetting.CanStart(this, machineObject);
		}


		/*
		============================================================================
		Animator state callbacks
		============================================================================
		*/
		public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
		{
			if (startSetting.isStateMachineEnter && animator != null &&
				startSetting.CheckPathHash(GetDataCall(animator.gameObject), stateMachinePathHash))
			{
				TryStart(animator.gameObject);
			}
		}

		public override void OnStateMachineExit(Animator animator, int stateMachinePathHash)
		{
			if (startSetting.isStateMachineExit && animator != null &&
				startSetting.CheckPathHash(GetDataCall(animator.gameObject), stateMachinePathHash))
			{
				TryStart(animator.gameObject);
			}
		}

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			StateCallback(startSetting.isStateEnter, animator, layerIndex);
		}

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			StateCallback(startSetting.isStateExit, animator, layerIndex);
		}

		public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			StateCallback(startSetting.isStateUpdate, animator, layerIndex);
		}

		public override void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			StateCallback(startSetting.isStateMove, animator, layerIndex);
		}

		public override void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			StateCallback(startSetting.isStateIK, animator, layerIndex);
		}

		private void StateCallback(bool startType, Animator animator, int layerIndex)
		{
			if (startType && animator != null &&
				startSetting.CheckLayer(GetDataCall(animator.gameObject), layerIndex))
			{
				TryStart(animator.gameObject);
			}
		}


		/*
		============================================================================
		Start
		============================================================================
		*/
		/// <summary>
		/// Starts the machine on the animator's game object if the conditions are valid; returns true
		/// if it was started.
		/// </summary>
		public bool TryStart(GameObject gameObject)
		{
			if (CanExecute && assetSetting.schematicAsset != null && startSetting.CanStart(this, gameObject))
			{
				runningCount++;
				VariableHandler startVariables = startVariableSetting.HasStartVariables ?
					startVariableSetting.GetStartVariables(GetDataCall(gameObject)) : null;
				if (assetSetting.startDelayTime > 0)
				{
					Maki.StartCoroutine(StartDelayed(gameObject, startVariables));
				}
				else
				{
					Execute(gameObject, startVariables);
				}
				return true;
			}
			return false;
		}

		private IEnumerator StartDelayed(GameObject gameObject, VariableHandler startVariables)
		{
			yield return new WaitForSeconds(assetSetting.startDelayTime);
			Execute(gameObject, startVariables);
		}

		private void Execute(GameObject gameObject, VariableHandler startVariables)
		{
			Schematic target = GetSchematic();
			if (target == null || gameObject == null)
			{
				if (runningCount > 0)
				{
					runningCount--;
				}
				return;
			}
			machineObject = gameObject;
			if (startVariables != null)
			{
				target.Variables.Transfer(startVariables);
			}
			bool blocking = MachineExecutionType.Blocking == assetSetting.executionType;
			if (assetSetting.setPriority)
			{
				target.PlaySchematic(assetSetting.priority, this, gameObject, gameObject,
					blocking, assetSetting.updateType, GetInputID(gameObject));
			}
			else
			{
				target.PlaySchematic(this, gameObject, gameObject,
					blocking, assetSetting.updateType, GetInputID(gameObject));
			}
		}

		/// <summary>
		/// The kept instance (null while executing) for Single and Blocking runs, for Multi runs the
		/// first idle instance or a new copy.
		/// </summary>
		private Schematic GetSchematic()
		{
			if (schematic == null)
			{
				schematic = new Schematic(assetSetting.schematicAsset);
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
		/// Stops the running schematics.
		/// </summary>
		public void StopMachine()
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
		}


		/*
		============================================================================
		IExecutionStarter
		============================================================================
		*/
		public void ExecutionEnded(GameObject startingObject)
		{
			if (assetSetting.endDelayTime > 0)
			{
				Maki.StartCoroutine(EndDelayed(startingObject));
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

		private void MachineFinished(GameObject startingObject)
		{
			if (runningCount > 0)
			{
				runningCount--;
			}
			if (changeAfterSetting.setVariables)
			{
				changeAfterSetting.SetVariables(GetDataCall(startingObject));
			}
		}

		/// <summary>
		/// The animator's object belongs to its scene; a scene change ends with it.
		/// </summary>
		public void DontDestroy()
		{
		}

		/// <summary>
		/// The game object of the animator that started the machine.
		/// </summary>
		public GameObject GameObject
		{
			get { return machineObject; }
		}

		public bool Enabled
		{
			get { return machineObject != null && machineObject.activeInHierarchy; }
		}
	}
}
