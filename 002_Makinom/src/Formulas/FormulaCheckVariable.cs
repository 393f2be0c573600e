/*
 * Checks variables for a formula call in one of three ways: a single variable check, a set of
 * conditions, or a stored condition template chosen by ID. Check branches on conditionType and
 * returns that path's result. Only the template path resolves the user and target objects.
 */
using UnityEngine;

namespace Makinom.Formulas {
	public class FormulaCheckVariable : BaseData {
		/// <summary>
		/// Used only when conditionType is Conditions, and ignored in the other modes.
		/// </summary>
		[EditorLayout("conditionType", VariableCheckType.Conditions, endCheckGroup = true, autoInit = true)]
		public FormulaSimpleVariableCondition condition;

		[EditorInfo(separator = true, titleLabel = "Formula User Object")]
		[EditorLayout(autoInit = true)]
		public FormulaObjectSelection userObject;

		[EditorInfo(titleLabel = "Formula Target Object", separator = true)]
		[EditorLayout(endCheckGroup = true, autoInit = true)]
		public FormulaObjectSelection targetObject;

		[EditorHelp("Condition Type", "Select what will be checked:\n" +
			"- Variable: A single variable will be checked.\n" +
			"- Conditions: Defined variable conditions will be checked, allows more complex conditions.\n" +
			"- Template: A variable condition template will be used.")]
		public VariableCheckType conditionType = VariableCheckType.Variable;

		[EditorInfo(separator = true)]
		[EditorLayout("conditionType", VariableCheckType.Variable, endCheckGroup = true, autoInit = true)]
		public FormulaSimpleCheckVariable checkVariable = new FormulaSimpleCheckVariable();

		[EditorHelp("Template", "Select the variable condition template that will be used.")]
		[EditorInfo(DataType.VariableConditionTemplate)]
		[EditorLayout("conditionType", VariableCheckType.Template)]
		public int templateID = 0;

		
		public FormulaCheckVariable () : base()
		{
		}

		
		/// <summary>
		/// Returns false for a conditionType outside the three handled modes. The template path
		/// resolves both objects and passes them with the call's inputID in a new DataCall, so the
		/// template sees objects rather than the formula call.
		/// </summary>
		public bool Check (FormulaCall call)
		{
			// variable
			if (conditionType == VariableCheckType.Variable) {
				return checkVariable.Check(call);
			}
			// variable conditions
			else if (VariableCheckType.Conditions == conditionType) {
				return condition.CheckVariables(call);
			}
			// template
			else if (VariableCheckType.Template == conditionType) {
				GameObject user = userObject.GetObject(call);
				GameObject target = targetObject.GetObject(call);
				return Maki.VariableConditionTemplates.Get(templateID).Check(new DataCall(user, target, call.inputID));
			}
			return false;
		}
		
		/// <summary>
		/// Conditions mode shows a fixed label instead of listing the conditions. Template mode
		/// shows the template's name.
		/// </summary>
		public override string ToString ()
		{
			// variable
			if (conditionType == VariableCheckType.Variable) {
				return checkVariable.ToString();
			}
			// variable conditions
			else if (VariableCheckType.Conditions == conditionType) {
				return "Conditions";
			}// template
			else if (VariableCheckType.Template == conditionType) {
				return Maki.VariableConditionTemplates.GetName(templateID);
			}
			return "";
		}
	}
}
