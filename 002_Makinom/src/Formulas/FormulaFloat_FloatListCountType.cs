/*
 * Counts the entries of a float list variable found through a configurable variable source, giving
 * 0 when no usable source exists.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Makinom.Formulas
{
    /// <summary>
    /// A float list's element count.
    /// </summary>
    [EditorSettingInfo("Float List Count", "The number of values in a float variable list.", "", listName = "List Count/Float")]
    public class FormulaFloat_FloatListCountType : FormulaFloat_BaseType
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
                // evaluations.
                return handler.Lists.CountFloat(listCount.key.GetValue(call));
            }

            return 0;
        }

        public override string ToString()
        {
            return listCount.ToString();
        }
    }
}
