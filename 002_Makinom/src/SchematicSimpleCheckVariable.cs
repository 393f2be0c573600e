using System;

namespace Makinom
{
    namespace Schematics
    {
        /// <summary>
        /// The variable checker.
        /// </summary>
        public class SchematicSimpleCheckVariable : SchematicCheckVariableBase
        {
            /// <summary>
            /// The key of the variable.
            /// </summary>
            public SchematicVariableGet variable = new SchematicVariableGet();


            /// <summary>
            /// Checks the variable.
            /// </summary>
            /// <param name="schematic">The current schematic.</param>
            /// <returns>True if the variable check was valid, otherwise false.</returns>
            public bool Check(Schematic schematic)
            {
                return Check(variable.key.GetValue(schematic), variable, variable.GetFirstHandler(schematic), schematic);
            }


            //To String

            /// <summary>
            /// Gets the settings as string.
            /// </summary>
            /// <returns>The settings as string.</returns>
            public override string ToString()
            {
                return variable + " " + base.ToString();
            }
        }
    }
}
