/*
 * Evaluates a list of variable checks as a single condition and summarizes them as text.
 * CheckVariables evaluates the entries in order and returns early once the Needed setting is
 * decided: the first failure under All, or the first success under Once. ToString joins each
 * entry's summary with ", ".
 */
using System.Text;

namespace Makinom
{
    namespace Schematics
    {
        /// <summary>
        /// The variable check.
        /// </summary>
        public class SchematicVariableCondition : BaseData
        {
            /// <summary>
            /// All fails on the first failed check; Once succeeds on the first passed check.
            /// </summary>
            [EditorHelp("Needed", "Either all or just one of the variable conditions needs to be valid.", "")]
            [EditorInfo(isEnumToolbar = true, toolbarWidth = 75)]
            public Needed needed = Needed.All;

            /// <summary>
            /// Entries are evaluated in array order, so their order decides which ones run when the
            /// loop returns early.
            /// </summary>
            [EditorArray(false, "Add Variable", "Adds a new variable condition.", "", "Remove", "Removes the variable condition.", "",
                         isMove = true, isCopy = true, foldout = true, foldoutText = new [] { "Variable Condition", "Define the variable condition that must be valid.", "" })]
            public SchematicCheckVariable[] variable = new SchematicCheckVariable[0];


            //Check

            /// <summary>
            /// Checks the variable condition.
            /// </summary>
            /// <param name="schematic">The current schematic.</param>
            /// <returns>True if the variable condition given in variable hash is valid, false if not.</returns>
            public bool CheckVariables(Schematic schematic)
            {
                // With no entries the condition is valid whatever needed is set to.
                if (variable.Length > 0)
                {
                    for (int i = 0; i < variable.Length; i++)
                    {
                        // For example, with Once and results [false, true] the second entry
                        // returns true; with All, a false at any entry returns false at once.
                        if (variable[i].Check(schematic))
                        {
                            if (Needed.Once == needed)
                            {
                                return true;
                            }
                        }
                        else if (needed == Needed.All)
                        {
                            return false;
                        }
                    }

                    // Reaching here means that with All every entry passed, while under any other
                    // setting none passed.
                    if (needed == Needed.All)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // An empty list is treated as valid.
                    return true;
                }
            }

            /// <summary>
            /// Gets a string with the content of variable checks.
            /// </summary>
            /// <returns>The variable checks as string.</returns>
            public override string ToString()
            {
                // For example, two entries give "first, second"; an empty list gives "".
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
