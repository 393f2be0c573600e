/*
 * Starts its machine automatically: when the component starts, is enabled, disabled or destroyed,
 * when a scene was loaded, or on the UNET callbacks forwarded by MakinomNetworkForwardComponent.
 * Starts on start, enable and scene load wait the start delay before checking the start conditions.
 * With 'Repeat Execution' the machine is started again (after the repeat delay) when a run ended or
 * the start conditions failed, as long as the component is active. The player is the starting
 * object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Makinom.Schematics;

namespace Makinom.Behaviours
{
	[AddComponentMenu("Makinom/Machines/Auto Machine")]
	public class AutoMachineComponent : BaseMachineComponent
	{
		/// <summary>
		/// When the machine starts automatically.
		/// </summary>
		public AutoMachineStartSetting startSetting = new AutoMachineStartSetting();

		/// <summary>
		/// A delayed start or repeat is waiting, so no second one is scheduled.
		/// </summary>
		private bool startPending = false;

		public override bool CanRestart(GameObject startingObject)
		{
			return startSetting.CanStart(this, startingObject);
		}

		protected override void Start()
		{
			base.Start();
			if (startSetting.isStart)
			{
				AutoStart(startSetting.autoStartDelay);
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			SceneManager.sceneLoaded += SceneLoaded;
			if (startSetting.isEnable)
			{
				AutoStart(startSetting.autoStartDelay);
			}
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			SceneManager.sceneLoaded -= SceneLoaded;
			// coroutines end with the disabled object
			startPending = false;
			if (startSetting.isDisable)
			{
				TryStartDisabled(startSetting, Maki.Game.Player.GameObject);
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (startSetting.isDestroy)
			{
				TryStartDisabled(startSetting, Maki.Game.Player.GameObject);
			}
		}

		private void SceneLoaded(Scene scene, LoadSceneMode mode)
		{
			if (startSetting.isLevelWasLoaded && this != null)
			{
				AutoStart(startSetting.autoStartDelay);
			}
		}

		/// <summary>
		/// Network callbacks, forwarded from a NetworkBehaviour on the same game object.
		/// </summary>
		public void OnNetworkDestroy()
		{
			if (startSetting.isNetworkDestroy)
			{
				TryStartDisabled(startSetting, Maki.Game.Player.GameObject);
			}
		}

		public void OnStartAuthority()
		{
			if (startSetting.isStartAuthority)
			{
				TryStart(startSetting, Maki.Game.Player.GameObject);
			}
		}

		public void OnStartClient()
		{
			if (startSetting.isStartClient)
			{
				TryStart(startSetting, Maki.Game.Player.GameObject);
			}
		}

		public void OnStartLocalPlayer()
		{
			if (startSetting.isStartLocalPlayer)
			{
				TryStart(startSetting, Maki.Game.Player.GameObject);
			}
		}

		public void OnStartServer()
		{
			if (startSetting.isStartServer)
			{
				TryStart(startSetting, Maki.Game.Player.GameObject);
			}
		}

		/// <summary>
		/// Tries the start after the delay; a failed start is repeated if set.
		/// </summary>
		private void AutoStart(float delay)
		{
			if (startPending || !isActiveAndEnabled)
			{
				return;
			}
			if (delay > 0)
			{
				startPending = true;
				StartCoroutine(AutoStartDelayed(delay));
			}
			else if (!TryStart(startSetting, Maki.Game.Player.GameObject) &&
				startSetting.repeatExecution && !IsRunning)
			{
				Repeat();
			}
		}

		private IEnumerator AutoStartDelayed(float delay)
		{
			yield return new WaitForSeconds(delay);
			startPending = false;
			AutoStart(0);
		}

		/// <summary>
		/// Schedules the next try after the repeat delay (at least a frame, so a failing check doesn't
		/// loop within one frame).
		/// </summary>
		private void Repeat()
		{
			if (!startPending && isActiveAndEnabled)
			{
				startPending = true;
				StartCoroutine(RepeatDelayed());
			}
		}

		private IEnumerator RepeatDelayed()
		{
			if (startSetting.repeatDelay > 0)
			{
				yield return new WaitForSeconds(startSetting.repeatDelay);
			}
			else
			{
				yield return null;
			}
			startPending = false;
			AutoStart(0);
		}

		protected override void MachineFinished(GameObject startingObject)
		{
			base.MachineFinished(startingObject);
			if (startSetting.repeatExecution && this != null && !IsRunning)
			{
				Repeat();
			}
		}
	}
}
