/*
 * Adds a hidden next value, -1 by default, to the variable check it inherits from
 * SchematicCheckVariableBase.
 */
#region Using Directives

using UnityEngine;


using Makinom;
using Makinom.Schematics;

#endregion Using Directives

namespace Makinom.Schematics
{
    #region SchematicCheckVariableNextNode

    public class SchematicCheckVariableNextNode : SchematicCheckVariableBase
    {
        #region Values
        
        [EditorInfo(hide = true)]
        public int next = -1;

        #endregion Values
    }

    #endregion SchematicCheckVariableNextNode
}
