/*
 * Combines several variable checks under an All or One rule for a formula call. CheckVariables
 * stops at the first result that decides the outcome, so later checks are never evaluated.
 * ToString joins the entries with commas.
 */
using System.Text;

namespace Makinom.Formulas {
	public class FormulaVariableCondition : BaseData {
		[EditorHelp("Needed", "Either all or just one of the variable conditions needs to be true.")]
		[EditorInfo(isEnumToolbar = true, toolbarWidth = 75)]
		public Needed needed = Needed.All;

		[EditorArray(false, "Add Variable", "Adds a new variable condition.", "",
		             "Remove", "Removes the variable condition.", "", isMove  = true, isCopy = true,
		             foldout = true, foldoutText = new string[] { "Variable Condition", "Define the variable condition that must be valid.", ""})]
		public FormulaCheckVariable[] variable = new FormulaCheckVariable[0];

		
		public FormulaVariableCondition () : base()
		{
		}

		
		/// <summary>
		/// An empty list always passes. With One, checks that fail and pass return true at the
		/// second check, so a third check never runs. With All, the first failing check returns
		/// false, and reaching the end means every check passed.
		/// </summary>
		public bool CheckVariables (FormulaCall call)
		{
			if (variable.Length > 0) {
				// check all variable checks
				for (int index = 0; index < variable.Length; index++) {
					// if the check is valid
					if (variable[index].Check(call)) {
						// if at least one check has to be valid return success
						if (Needed.One == needed) {
							return true;
						}
					}
					// if the check is invalid
					else {
						// if all checks have to be valid return failed
						if (needed == Needed.All) {
							return false;
						}
					}
				}
				// if all checks have to be valid, return success
				if (needed == Needed.All) {
					return true;
				}
				// check failed
				else {
					return false;
				}
			} else {
				return true;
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
