/*
 * Pairs a variable key with a variable origin. ToString shows the key followed by the origin's own
 * text in parentheses.
 */
using UnityEngine;
using Makinom;
using Makinom.Behaviours;
using Makinom.Schematics;

namespace Makinom.Formulas
{
    // Variable

    public class FormulaVariable : FormulaVariableOrigin
    {
        [EditorHelp("Variable Key", "Define the key of the variable.")]
        public FormulaString key = new FormulaString();

        public FormulaVariable()
        {
        }

        public override string ToString()
        {
            return key + "(" + base.ToString() + ")";
        }
    }
}
