/*
 * Counts the entries of a string list variable found through a configurable variable source,
 * giving 0 when no usable source exists.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Makinom.Formulas
{
    /// <summary>
    /// A string list's element count.
    /// </summary>
    [EditorSettingInfo("String List Count", "The number of values in a string variable list.", "", listName = "List Count/String")]
    public class FormulaFloat_StringListCountType : FormulaFloat_BaseType
    {
        public FormulaVariable listCount = new FormulaVariable();

        public override float GetValue(FormulaCall call)
        {
            // Only the first handler is asked. A null handler, or one without lists, skips the
            // lookup and yields 0.
            var handler = listCount.GetFirstHandler(call);
            if (handler != null && handler.HasLists == true)
            {
                // The list key is resolved on every call, so the counted list can change between
                // evaluations without editing the formula.
                return handler.Lists.CountString(listCount.key.GetValue(call));
            }

            return 0;
        }

        public override string ToString()
        {
            return listCount.ToString();
        }
    }
}
