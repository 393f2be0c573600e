/*
 * Base of components that only work while their variable conditions are valid (e.g. scene
 * changers, scene objects). The conditions can be checked automatically when the object starts
 * or each time it's enabled; a failed automatic check can disable or destroy the game object, and
 * a disabled object's check can be repeated after a delay until it succeeds.
 */
using System.Collections;
using UnityEngine;
using Makinom.Schematics;

namespace Makinom.Behaviours
{
	public abstract class BaseConditionComponent : MonoBehaviour
	{
		public ComponentConditionSetting conditionSetting = new ComponentConditionSetting();

		private bool repeatRunning = false;

		/// <summary>
		/// True if the component doesn't check variables or its variable conditions are valid,
		/// using this game object for object variables.
		/// </summary>
		public virtual bool CheckConditions()
		{
			return !conditionSetting.checkVariables ||
				conditionSetting.variableCondition == null ||
				conditionSetting.variableCondition.CheckVariables(new DataCall(gameObject));
		}

		protected virtual void Start()
		{
			if (ConditionAutoCheckType.Start == conditionSetting.autoCheckType)
			{
				AutoCheck();
			}
		}

		protected virtual void OnEnable()
		{
			if (ConditionAutoCheckType.Enable == conditionSetting.autoCheckType)
			{
				AutoCheck();
			}
		}

		/// <summary>
		/// Performs the automatic condition check and the fail action.
		/// </summary>
		protected void AutoCheck()
		{
			if (conditionSetting.checkVariables && !CheckConditions())
			{
				if (MachineConditionFailType.Disable == conditionSetting.conditionFail)
				{
					gameObject.SetActive(false);
					// started after disabling, as its loop runs while the object is inactive
					if (conditionSetting.repeatCheck && !repeatRunning && Maki.Instantiated)
					{
						Maki.StartCoroutine(RepeatCheck());
					}
				}
				else if (MachineConditionFailType.Destroy == conditionSetting.conditionFail)
				{
					UnityWrapper.Destroy(gameObject);
				}
			}
		}

		/// <summary>
		/// Checks the conditions of the disabled game object after each delay and enables it again
		/// once they're valid.
		/// </summary>
		private IEnumerator RepeatCheck()
		{
			repeatRunning = true;
			while (this != null && !gameObject.activeSelf)
			{
				yield return new WaitForSeconds(Mathf.Max(0.01f, conditionSetting.destroyCheckDelay));
				if (this != null && !gameObject.activeSelf && CheckConditions())
				{
					repeatRunning = false;
					gameObject.SetActive(true);
					yield break;
				}
			}
			repeatRunning = false;
		}
	}
}
