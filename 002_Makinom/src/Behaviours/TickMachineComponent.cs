/*
 * Starts its machine on the frame ticks: each Update, LateUpdate and/or FixedUpdate, as set, when the
 * start conditions are valid and the machine can execute (a Single machine starts again only after
 * its run ended). The player is the starting object.
 */
using UnityEngine;
using Makinom.Schematics;

namespace Makinom.Behaviours
{
	[AddComponentMenu("Makinom/Machines/Tick Machine")]
	public class TickMachineComponent : BaseMachineComponent
	{
		/// <summary>
		/// In which ticks the machine starts.
		/// </summary>
		public TickMachineStartSetting startSetting = new TickMachineStartSetting();

		public override bool CanRestart(GameObject startingObject)
		{
			return startSetting.CanStart(this, startingObject);
		}

		private void Update()
		{
			if (startSetting.isUpdate)
			{
				TryStart(startSetting, Maki.Game.Player.GameObject);
			}
		}

		private void LateUpdate()
		{
			if (startSetting.isLateUpdate)
			{
				TryStart(startSetting, Maki.Game.Player.GameObject);
			}
		}

		private void FixedUpdate()
		{
			if (startSetting.isFixedUpdate)
			{
				TryStart(startSetting, Maki.Game.Player.GameObject);
			}
		}
	}
}
