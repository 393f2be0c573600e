/*
 * Counts the entries of a Vector3 list variable found through a configurable variable source,
 * giving 0 when no usable source exists.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Makinom.Formulas
{
    /// <summary>
    /// A Vector3 list's element count.
    /// </summary>
    [EditorSettingInfo("Vector3 List Count", "The number of values in a Vector3 variable list.", "", listName = "List Count/Vector 3")]
    public class FormulaFloat_Vector3ListCountType : FormulaFloat_BaseType
    {
        public FormulaVariable listCount = new FormulaVariable();

        public override float GetValue(FormulaCall call)
        {
            // Only the first handler is asked. A null handler, or one without lists, skips the
            // lookup and yields 0.
            var handler = listCount.GetFirstHandler(call);
            if (handler != null && handler.HasLists == true)
            {
                // The list key is resolved per call, so the counted list can change between
                // evaluations.
                return handler.Lists.CountVector3(listCount.key.GetValue(call));
            }

            return 0;
        }

        public override string ToString()
        {
            return listCount.ToString();
        }
    }
}
