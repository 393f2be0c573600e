/*
 * Tests whether a chance value falls inside a range given by two schematic floats, keeping a
 * hidden next value alongside.
 */
#region Using Directives

using UnityEngine;

using System;

using Makinom;
using Makinom.Schematics;

#endregion Using Directives

namespace Makinom.Schematics
{
    #region SchematicChanceNextNode

    public class SchematicChanceNextNode : BaseData
    {
        #region Values

        [EditorHelp("Minimum Range", "The lower limit of the range.")]
        public SchematicFloat minimum = new SchematicFloat();

        [EditorHelp("Maximum Range", "The upper limit of the range.")]
        [EditorInfo(separator = true)]
        public SchematicFloat maximum = new SchematicFloat();
        
        [EditorInfo(hide = true)]
        public int next = -1;

        #endregion Values

        #region Functions

        /// <summary>
        /// Both limits are inclusive and are read fresh on each call. Example: minimum 0 and
        /// maximum 50 match 0 and 50 but not 50.5; a minimum above the maximum matches nothing.
        /// </summary>
        public bool Contains(float chance, Schematic schematic)
        {
            return minimum.GetValue(schematic) <= chance && chance <= maximum.GetValue(schematic);
        }

        public override string ToString()
        {
            return minimum.ToString() + " - " + maximum.ToString();
        }

        #endregion Functions
    }

    #endregion SchematicChanceNextNode
}
