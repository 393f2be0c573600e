/*
 * Machine started by tag: the 'Start Tagged Machine' node (and timeline events, HUD click actions and
 * network messages) find tagged machines whose start tags match the given tags and start them with
 * StartTag, passing the starting object, start variables and a call to notify when the run ended.
 */
using System.Collections.Generic;
using UnityEngine;
using Makinom.Schematics;

namespace Makinom.Behaviours
{
	[AddComponentMenu("Makinom/Machines/Tagged Machine")]
	public class TaggedMachineComponent : BaseMachineComponent
	{
		/// <summary>
		/// The tags that start this machine and the start conditions.
		/// </summary>
		public TaggedMachineStartSetting startSetting = new TaggedMachineStartSetting();

		public override bool CanRestart(GameObject startingObject)
		{
			return startSetting.CanStart(this, startingObject);
		}

		/// <summary>
		/// Starts the machine if the tags match (as needed: at least one or all) and the start
		/// conditions are valid. The given variables are added to the start variables; notify is
		/// called when the run ended. Returns true if the machine was started.
		/// </summary>
		public bool StartTag(GameObject startingObject, string[] tags, Needed needed, VariableHandler variables, MachineEnded notify)
		{
			return tags != null && startSetting.CheckTags(tags, needed) &&
				StartTagged(startingObject, variables, notify);
		}

		public bool StartTag(GameObject startingObject, List<string> tags, Needed needed, VariableHandler variables, MachineEnded notify)
		{
			return tags != null && startSetting.CheckTags(tags, needed) &&
				StartTagged(startingObject, variables, notify);
		}

		private bool StartTagged(GameObject startingObject, VariableHandler variables, MachineEnded notify)
		{
			if (CanExecute && HasAsset && startSetting.CanStart(this, startingObject))
			{
				VariableHandler startVariables = GetStartVariables(startingObject);
				if (variables != null)
				{
					if (startVariables == null)
					{
						startVariables = variables;
					}
					else
					{
						startVariables.Transfer(variables);
					}
				}
				notifyEnd = notify;
				if (StartMachine(startingObject, startVariables))
				{
					return true;
				}
				notifyEnd = null;
			}
			return false;
		}
	}
}
