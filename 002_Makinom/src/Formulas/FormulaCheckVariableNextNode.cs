/*
 * Variable check that also holds a hidden next-node index, defaulting to -1.
 */
using UnityEngine;

using Makinom;
using Makinom.Behaviours;

namespace Makinom.Formulas
{
  public class FormulaCheckVariableNextNode : FormulaCheckVariableBase
  {
    [EditorInfo(hide = true)] public int next = -1;
  }
}
