/*
 * Adds a machine component from a machine template to its game object: after the delay time, the
 * template's machine setup adds its machine component with the template's settings.
 */
using System.Collections;
using UnityEngine;

namespace Makinom.Behaviours
{
	[AddComponentMenu("Makinom/Machines/Template Machine")]
	public class TemplateMachineComponent : MonoBehaviour
	{
		/// <summary>
		/// The machine template that will be used.
		/// </summary>
		public int templateID = 0;

		/// <summary>
		/// The time in seconds before the machine component is added.
		/// </summary>
		public float delayTime = 0;

		private IEnumerator Start()
		{
			if (delayTime > 0)
			{
				yield return new WaitForSeconds(delayTime);
			}
			if (templateID >= 0 && templateID < Maki.MachineTemplates.Count)
			{
				Maki.MachineTemplates.Get(templateID).machineSetup.AddComponent(gameObject);
			}
		}
	}
}
