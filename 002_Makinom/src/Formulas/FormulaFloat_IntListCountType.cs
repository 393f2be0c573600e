/*
 * Counts the entries of an int list variable found through a configurable variable source, giving
 * 0 when no usable source exists.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Makinom.Formulas
{
    /// <summary>
    /// An int list's element count.
    /// </summary>
    [EditorSettingInfo("Int List Count", "The number of values in an int variable list.", "", listName = "List Count/Int")]
    public class FormulaFloat_IntListCountType : FormulaFloat_BaseType
    {
        public FormulaVariable listCount = new FormulaVariable();

        public override float GetValue(FormulaCall call)
        {
            // Only the first handler is asked. A null handler, or one without lists, skips the
            // lookup and yields 0.
            var handler = listCount.GetFirstHandler(call);
            if (handler != null && handler.HasLists == true)
            {
                // The list key is resolved per call, and the int count widens to float implicitly.
                return handler.Lists.CountInt(listCount.key.GetValue(call));
            }

            return 0;
        }

        public override string ToString()
        {
            return listCount.ToString();
        }
    }
}
