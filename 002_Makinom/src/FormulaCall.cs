/*
 * Bundles what a formula evaluation works with: the acting and targeted objects, the local
 * variable and selected-data handlers, the input ID, and a running float result.
 */
using UnityEngine;

namespace Makinom
{
    /// <summary>
    /// Defines all data that is need to call a formula.
    /// </summary>
    public class FormulaCall
    {
        public GameObject user = null;
        public GameObject target = null;
        public VariableHandler localVariables = null;
        public SelectedDataHandler localSelectedData = null;
        public float result = 0f;
        public int inputID = 0;

        public FormulaCall(float initialValue, GameObject user, GameObject target, VariableHandler localVariables, SelectedDataHandler localSelectedData, int inputID)
        {
            // The result is seeded with the caller's initial value, so the formula starts from
            // that number rather than from zero.
            this.result = initialValue;
            this.user = user;
            this.target = target;
            this.localVariables = localVariables;
            this.localSelectedData = localSelectedData;
            this.inputID = inputID;
        }
    }
}
