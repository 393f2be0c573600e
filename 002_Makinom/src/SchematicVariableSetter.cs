/*
 * Applies a list of variable changes in array order, handing one shared handler list to every
 * change, and can list them as text.
 */
using System.Collections.Generic;
using System.Text;

namespace Makinom
{
    namespace Schematics
    {
        /// <summary>
        /// The variable(s).
        /// </summary>
        public class SchematicVariableSetter : BaseData
        {
            /// <summary>
            /// Each entry describes one variable change, and entries are applied in array order.
            /// </summary>
            [EditorArray(false, "Add Variable", "Adds a variable to the list.", "", "Remove", "Removes the variable from the list.", "",
                         isMove = true, isCopy = true, foldout = true, foldoutText = new [] { "Change Variable", "Define the variable that will be changed.", "" })]
            public SchematicChangeVariable[] variable = new SchematicChangeVariable[0];


            //Change variables

            /// <summary>
            /// Sets the variable(s).
            /// </summary>
            /// <param name="schematic">The current schematic.</param>
            public void SetVariables(Schematic schematic)
            {
                // An empty array does nothing and touches no pool.
                if (variable.Length > 0)
                {
                    // Starts null and is passed by reference, so every Change call shares whatever
                    // list the calls leave here.
                    List<VariableHandler> temp = null;

                    //Change variables
                    for (int i = 0; i < variable.Length; i++)
                    {
                        // Entries run in order, so a later change sees the result of an earlier
                        // one on the same variable.
                        variable[i].Change(schematic, ref temp);
                    }

                    // The shared list is handed to the variable handler pool once after all
                    // changes, not after each one.
                    Maki.Pooling.VariableHandlerLists.Add(temp);
                }
            }

            /// <summary>
            /// Gets a string with the content of change variables.
            /// </summary>
            /// <returns>The change variables as string.</returns>
            public override string ToString()
            {
                // Entries are joined with ", "; an empty array gives an empty string.
                StringBuilder builder = new StringBuilder();

                for (int i = 0; i < variable.Length; i++)
                {
                    if (i > 0)
                    {
                        builder.Append(", ");
                    }

                    builder.Append(variable[i].ToString());
                }

                return builder.ToString();
            }
        }
    }
}
