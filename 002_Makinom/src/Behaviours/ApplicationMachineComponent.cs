/*
 * Starts its machine on application events: gaining or losing focus (OnApplicationFocus), pausing
 * or unpausing (OnApplicationPause) and quitting (OnApplicationQuit). The player is the starting
 * object.
 */
using UnityEngine;
using Makinom.Schematics;

namespace Makinom.Behaviours
{
	[AddComponentMenu("Makinom/Machines/Application Machine")]
	public class ApplicationMachineComponent : BaseMachineComponent
	{
		/// <summary>
		/// On which application events the machine starts.
		/// </summary>
		public ApplicationMachineStartSetting startSetting = new ApplicationMachineStartSetting();

		public override bool CanRestart(GameObject startingObject)
		{
			return startSetting.CanStart(this, startingObject);
		}

		private void OnApplicationFocus(bool focus)
		{
			if ((focus && startSetting.isFocusGained) ||
				(!focus && startSetting.isFocusLost))
			{
				TryStart(startSetting, Maki.Game.Player.GameObject);
			}
		}

		private void OnApplicationPause(bool pause)
		{
			if ((pause && startSetting.isPaused) ||
				(!pause && startSetting.isUnpaused))
			{
				TryStart(startSetting, Maki.Game.Player.GameObject);
			}
		}

		private void OnApplicationQuit()
		{
			if (startSetting.isQuit)
			{
				TryStart(startSetting, Maki.Game.Player.GameObject);
			}
		}
	}
}
