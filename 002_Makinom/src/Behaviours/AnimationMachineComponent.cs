/*
 * Starts its machine on animation callbacks: Animator IK and move (OnAnimatorIK, OnAnimatorMove), a
 * joint breaking (OnJointBreak), and animation events or UnityEvents of UI components calling one of
 * the public start methods below (without parameter, with an int, float or string parameter, or with
 * a game object that becomes the starting object). Layer index, break force and event parameters can
 * be checked first. Otherwise the player is the starting object.
 */
using UnityEngine;
using Makinom.Schematics;

namespace Makinom.Behaviours
{
	[AddComponentMenu("Makinom/Machines/Animation Machine")]
	public class AnimationMachineComponent : BaseMachineComponent
	{
		/// <summary>
		/// On which animation callbacks the machine starts.
		/// </summary>
		public AnimationMachineStartSetting startSetting = new AnimationMachineStartSetting();

		public override bool CanRestart(GameObject startingObject)
		{
			return startSetting.CanStart(this, startingObject);
		}

		private void OnAnimatorIK(int layerIndex)
		{
			if (startSetting.isAnimatorIK &&
				startSetting.CheckLayer(GetDataCall(Maki.Game.Player.GameObject), layerIndex))
			{
				TryStart(startSetting, Maki.Game.Player.GameObject);
			}
		}

		private void OnAnimatorMove()
		{
			if (startSetting.isAnimatorMove)
			{
				TryStart(startSetting, Maki.Game.Player.GameObject);
			}
		}

		private void OnJointBreak(float breakForce)
		{
			if (startSetting.isJointBreak &&
				startSetting.CheckBreakForce(GetDataCall(Maki.Game.Player.GameObject), breakForce))
			{
				TryStart(startSetting, Maki.Game.Player.GameObject);
			}
		}

		/// <summary>
		/// Animation event (or UnityEvent) without parameter.
		/// </summary>
		public void StartAnimationEvent()
		{
			if (startSetting.isAnimationEvent)
			{
				TryStart(startSetting, Maki.Game.Player.GameObject);
			}
		}

		/// <summary>
		/// Animation event (or UnityEvent) with an int parameter.
		/// </summary>
		public void StartAnimationEvent(int parameter)
		{
			if (startSetting.isAnimationEventInt &&
				startSetting.CheckIntParameter(GetDataCall(Maki.Game.Player.GameObject), parameter))
			{
				TryStart(startSetting, Maki.Game.Player.GameObject);
			}
		}

		/// <summary>
		/// Animation event (or UnityEvent) with a float parameter.
		/// </summary>
		public void StartAnimationEvent(float parameter)
		{
			if (startSetting.isAnimationEventFloat &&
				startSetting.CheckFloatParameter(GetDataCall(Maki.Game.Player.GameObject), parameter))
			{
				TryStart(startSetting, Maki.Game.Player.GameObject);
			}
		}

		/// <summary>
		/// Animation event (or UnityEvent) with a string parameter.
		/// </summary>
		public void StartAnimationEvent(string parameter)
		{
			if (startSetting.isAnimationEventString &&
				startSetting.CheckStringParameter(GetDataCall(Maki.Game.Player.GameObject), parameter))
			{
				TryStart(startSetting, Maki.Game.Player.GameObject);
			}
		}

		/// <summary>
		/// UnityEvent of a UI component with a game object, which is used as starting object.
		/// </summary>
		public void StartUIGameObject(GameObject startingObject)
		{
			if (startSetting.isUIGameObject)
			{
				TryStart(startSetting, startingObject);
			}
		}
	}
}
