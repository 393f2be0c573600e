/*
 * Groups simple variable checks and combines their results through the needed setting.
 * CheckVariables runs each FormulaSimpleCheckVariable in array order. Each check resolves its key
 * and first handler from the call and hands them to the inherited Check.
 */
using UnityEngine;

using Makinom;
using Makinom.Behaviours;

namespace Makinom.Formulas
{
  /// <summary>
  /// Formula check variables (simple).
  /// </summary>
  public class FormulaSimpleVariableCondition : BaseData
  {
    [EditorHelp("Needed", "Either all or just one of the variable conditions needs to be valid.", "")]
    [EditorInfo(isEnumToolbar = true, toolbarWidth = 75)]
    public Needed needed = Needed.All;

    [EditorArray(false, "Add Variable", "Adds a new variable condition.", "", "Remove", "Removes the variable condition.", "", isMove = true, isCopy = true,
      foldout = true, foldoutText = new string[] { "Variable Condition", "Define the variable condition that must be valid.", "" })]
    public FormulaSimpleCheckVariable[] variable = new FormulaSimpleCheckVariable[0];

    /// <summary>
    /// Stops early: under All at the first failing check, under One at the first passing check. An
    /// empty array always passes. Example: checks giving false, true, false return false under All
    /// after the first, and true under One after the second.
    /// </summary>
    public bool CheckVariables(FormulaCall call)
    {
      if (variable.Length > 0)
      {
        for (int index = 0; index < variable.Length; index++)
        {
          if (variable[index].Check(call))
          {
            if (Needed.One == needed) return true;
          }
          else
          {
            if (needed == Needed.All) return false;
          }
        }

        // Reached only when no early return fired, so under All every check passed and under One
        // none did.
        if (needed == Needed.All) return true;
        else return false;
      }
      else return true;
    }
  }

  /// <summary>
  /// Formula check variable (simple).
  /// </summary>
  public class FormulaSimpleCheckVariable : FormulaCheckVariableBase
  {
    public FormulaVariableGet variable = new FormulaVariableGet();

    public bool Check(FormulaCall call)
    {
      // Resolves the key from the call, then passes it, the variable settings and the first
      // handler that variable returns to the inherited Check.
      return Check(variable.key.GetValue(call), variable, variable.GetFirstHandler(call), call);
    }

    public override string ToString()
    {
      return variable + " " + base.ToString();
    }
  }
}
