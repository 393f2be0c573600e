/*
 * Compares a number against one or two float formulas using the chosen ValueCheckType. value is
 * the check value, or the lower limit for ranges. value2 is only used as the upper limit for the
 * two range types. Check evaluates the formulas for the call and passes the comparison to
 * ValueHelper.CheckValue, in an int and a float variant. UpgradeFormulaFloat reads settings stored
 * in an older layout into these fields.
 */
using System;
using UnityEngine;

namespace Makinom.Formulas
{
    /// <summary>
    /// Makes simple value checks. Can check if a value is within a defined range, approximately similar etc.
    /// </summary>
    public class FormulaValueCheck : BaseData, ICustomVisualization
    {
        [EditorHelp("Check Value 2", "The value used for the check (upper limit).")]
        [EditorLayout(new string[] { "type", "type" }, new object[] { ValueCheckType.RangeInclusive, ValueCheckType.RangeExclusive }, needed = Needed.One, endCheckGroup = true, autoInit = true)]
        public FormulaFloat value2;
        [EditorHelp("Check Type", "Checks if the value is equal, not equal, less or greater than the defined value.\nRange inclusive checks if the value is between two defined values, including the values.\nRange exclusive checks if the value is between two defined values, excluding the values.\nApproximately checks if the value is similar to the defined value.")]
        [EditorInfo(hide = true)]
        public ValueCheckType type = ValueCheckType.IsEqual;
        [EditorHelp("Check Value", "The value used for the check.\nIn range inclusive/exclusive checks, this is the lower limit.")]
        public FormulaFloat value = new FormulaFloat();

        public FormulaValueCheck() { }
        /// <summary>
        /// Wraps a fixed number as the check value, leaving type at IsEqual.
        /// </summary>
        public FormulaValueCheck(float value)
        {
            this.value = new FormulaFloat(value);
        }

        /// <summary>
        /// Checks if the formula check is correct (true/false).
        /// </summary>
        public bool Check(int checkValue, FormulaCall call)
        {
            // Formula results are cast to int, which truncates toward zero: 2.9 becomes 2 and -1.5
            // becomes -1, so an IsEqual check of 2 against a formula giving 2.9 compares 2 with 2.
            return ValueHelper.CheckValue(checkValue, (int)value.GetValue(call), (value2 != null) ? (int)value2.GetValue(call) : 0, type);
        }
        /// <summary>
        /// Checks if the formula check is correct (true/false).
        /// </summary>
        public bool Check(float checkValue, FormulaCall call)
        {
            // The float variant keeps fractions; a missing value2 is passed as 0.
            return ValueHelper.CheckValue(checkValue, value.GetValue(call), (value2 != null) ? value2.GetValue(call) : 0f, type);
        }

        public override string ToString()
        {
            return type.ToString() + " " + value.ToString() + ((ValueCheckType.RangeInclusive == type || ValueCheckType.RangeExclusive == type) ? " ~ " + value2.ToString() : "");
        }

        public void UpgradeFormulaFloat(DataObject data, string typeName, string valueName, string value2Name)
        {
            // Old data is only read when the type key is stored as an int; otherwise all fields
            // keep their current values.
            if (data.Contains<int>(typeName))
            {
                data.Get<ValueCheckType>(typeName, ref type);
                value.SetData(data.GetFile(valueName));
                // Only range types get a new value2 read from the old data; for other types value2
                // is left as it was.
                if (ValueCheckType.RangeInclusive == type || ValueCheckType.RangeExclusive == type)
                {
                    value2 = new FormulaFloat();
                    value2.SetData(data.GetFile(value2Name));
                }
            }
        }
    }
}
