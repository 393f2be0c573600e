/*
 * Applies a list of variable changes one after another for a formula call. All entries share one
 * pooled handler list. An entry takes the list from the pool the first time it needs more than one
 * handler, and later entries clear it and reuse it. ToString joins the entries with commas.
 */
using System.Collections.Generic;
using System.Text;

namespace Makinom.Formulas {
	public class FormulaVariableSetter : BaseData {
		[EditorArray(false, "Add Variable", "Adds a variable to the list.", "",
		             "Remove", "Removes the variable from the list.", "", isMove  = true, isCopy = true,
		             foldout = true, foldoutText = new string[] { "Change Variable", "Define the variable that will be changed.", ""})]
		public FormulaChangeVariable[] variable = new FormulaChangeVariable[0];

		
		public FormulaVariableSetter () : base()
		{
		}

		
		/// <summary>
		/// An empty array does nothing and touches no pool. Otherwise handlers starts as null, and
		/// after the loop it goes back to the pool whether or not any change filled it.
		/// </summary>
		public void SetVariables (FormulaCall call)
		{
			if (variable.Length > 0) {
				List<VariableHandler> handlers = null;
				for (int index = 0; index < variable.Length; index++) {
					variable[index].Change(call, ref handlers);
				}
				Maki.Pooling.VariableHandlerLists.Add(handlers);
			}
		}
		
		public override string ToString ()
		{
			StringBuilder sb = new StringBuilder();
			for (int index = 0; index < variable.Length; index++) {
				if (index > 0)
					sb.Append(", ");
				sb.Append(variable[index]);
			}
			return sb.ToString();
		}
	}
}
