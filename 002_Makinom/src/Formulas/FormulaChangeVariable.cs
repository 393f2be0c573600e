/*
 * Applies either a single configured variable change or a stored variable change template for a
 * formula call. Both paths take the caller's pooled handler list by reference, so a template can
 * use the same list as the other entries in a FormulaVariableSetter.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Formulas {
	public class FormulaChangeVariable : BaseData {
		[EditorInfo(separator = true, titleLabel = "User Object")]
		[EditorLayout(autoInit = true)]
		public FormulaObjectSelection userObject;

		[EditorInfo(titleLabel = "Target Object", separator = true)]
		[EditorLayout(endCheckGroup = true, autoInit = true)]
		public FormulaObjectSelection targetObject;

		[EditorHelp("Change Type", "Select what will be changed:\n" +
			"- Variable: A single variable will be changed.\n" +
			"- Template: A variable change template will be used.")]
		public VariableChangeType changeType = VariableChangeType.Variable;

		[EditorInfo(separator = true)]
		[EditorLayout("changeType", VariableChangeType.Variable, endCheckGroup = true, autoInit = true)]
		public FormulaChangeVariableBase variable = new FormulaChangeVariableBase();

		[EditorHelp("Template", "Select the variable change template that will be used.")]
		[EditorInfo(DataType.VariableChangeTemplate)]
		[EditorLayout("changeType", VariableChangeType.Template)]
		public int templateID = 0;

		
		public FormulaChangeVariable () : base()
		{
		}

		
		/// <summary>
		/// The template path resolves the user and target objects first. It wraps them with the
		/// call's inputID in a new DataCall, so the template runs without the formula call itself.
		/// Any other change type does nothing.
		/// </summary>
		public void Change (FormulaCall call, ref List<VariableHandler> handlers)
		{
			// variable
			if (changeType == VariableChangeType.Variable) {
				variable.Change(call, ref  handlers);
			}
			// template
			else if (VariableChangeType.Template == changeType) {
				GameObject user = userObject.GetObject(call);
				GameObject target = targetObject.GetObject(call);

				Maki.VariableChangeTemplates.Get(templateID).Change(new DataCall(user, target, call.inputID), ref handlers);
			}
		}
		
		public override string ToString ()
		{
			// variable
			if (changeType == VariableChangeType.Variable) {
				return variable.ToString();
			}
			// template
			else if (VariableChangeType.Template == changeType) {
				return Maki.VariableChangeTemplates.GetName(templateID);
			}
			return "";
		}
	}
}
