/*
 * Runs another configured formula as a nested calculation and returns its result. The nested call
 * gets its own start value and user and target objects, and shares the outer call's local data.
 */
using System;
using UnityEngine;

namespace Makinom.Formulas
{
    /// <summary>
    /// The result of a formula.
    /// </summary>
    [EditorSettingInfo("Formula", "The result of a formula.", "", listName = "Value/Formula")]
    public class FormulaFloat_FormulaType : FormulaFloat_BaseType
    {
        [EditorHelp("Formula", "Select the formula used for calculation.", "")]
        [EditorInfo(DataType.Formula, noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150f)]
        public int formulaID = 0;

        [EditorHelp("Initial Value", "The initial value passed to the formula.\nThe formula will use the initial value as it's base and start the calculation with that value.", "")]
        public float initialValue = 0;

        [EditorInfo(titleLabel="Formula User Object")]
        public FormulaObjectSelection userObject = new FormulaObjectSelection();
        [EditorInfo(titleLabel = "Formula Target Object")]
        public FormulaObjectSelection targetObject = new FormulaObjectSelection();

        public override float GetValue(FormulaCall call)
        {
            GameObject user = userObject.GetObject(call);
            GameObject target = targetObject.GetObject(call);

            // Both objects must resolve. If either is null, 0 is returned and the nested formula
            // never runs.
            if (user != null && target != null)
            {
                // The outer call's local variables, selected data and input ID are passed through,
                // so variable changes made inside are visible to the outer formula. For example,
                // an initial value of 10 with a formula that adds 5 returns 15.
                return Maki.Formulas.Get(formulaID).Calculate(new FormulaCall(initialValue, user, target, call.localVariables, call.localSelectedData, call.inputID));
            }

            return 0;
        }

        public override string ToString()
        {
            return Maki.Formulas.GetName(formulaID);
        }
    }
}
