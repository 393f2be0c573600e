/*
 * Checks a variable condition in one of three ways chosen by conditionType: a single variable
 * check, a set of variable conditions, or a variable condition template picked by templateID.
 * Check, ToString and GetUsedHandlers all dispatch on this same field.
 */
using System.Collections.Generic;

namespace Makinom
{
	public class CheckVariable : BaseData
	{
		[EditorHelpAttribute("Condition Type", "Select what will be checked:\n- Variable: A single variable will be checked.\n- Conditions: Defined variable conditions will be checked, allows more complex conditions.\n- Template: A variable condition template will be used.")]
		public VariableCheckType conditionType = VariableCheckType.Variable;
		[EditorInfoAttribute(separator = true)]
		[EditorLayoutAttribute("conditionType", VariableCheckType.Variable, endCheckGroup = true, autoInit = true)]
		public CheckVariableBase checkVariable = new CheckVariableBase();
		[EditorInfoAttribute(DataType.Variable_Condition_Template)]
		[EditorHelpAttribute("Template", "Select the variable condition template that will be used.")]
		[EditorLayoutAttribute("conditionType", VariableCheckType.Template, endCheckGroup = true)]
		public int templateID = 0;
		[EditorLayoutAttribute("conditionType", VariableCheckType.Conditions, endCheckGroup = true, autoInit = true)]
		public SimpleVariableCondition condition;

		/// <summary>
		/// Returns false for any condition type not handled here; the Template case looks the
		/// template up by templateID on every call.
		/// </summary>
		public bool Check(DataCall call)
		{
			if(conditionType == VariableCheckType.Variable)
			{
				return checkVariable.Check(call);
			}
			else if(VariableCheckType.Conditions == conditionType)
			{
				return condition.CheckVariables(call);
			}
			else if(VariableCheckType.Template == conditionType)
			{
				return Maki.VariableConditionTemplates.Get(templateID).Check(call);
			}
			
			return false;
		}

		public override string ToString()
		{
			if(conditionType == VariableCheckType.Variable)
			{
				return checkVariable.ToString();
			}
			else if(VariableCheckType.Conditions == conditionType)
			{
				return "Conditions";
			}
			else if(VariableCheckType.Template == conditionType)
			{
				return Maki.VariableConditionTemplates.GetName(templateID);
			}
			
			return "";
		}

		/// <summary>
		/// Appends the handlers the active check reads from to list without clearing it; for a
		/// single variable these are that variable's origin handlers.
		/// </summary>
		public void GetUsedHandlers(ref List<VariableHandler> list, DataCall call)
		{
			if(conditionType == VariableCheckType.Variable)
			{
				checkVariable.variable.GetHandlers(ref list, call);
			}
			else if(VariableCheckType.Conditions == conditionType)
			{
				condition.GetUsedHandlers(ref list, call);
			}
			else if(VariableCheckType.Template == conditionType)
			{
				Maki.VariableConditionTemplates.Get(templateID).GetUsedHandlers(ref list, call);
			}
		}
	}
}
