/*
 * Combines a list of simple variable checks into one result. Needed decides between all checks
 * having to pass and one passing check being enough. Evaluation stops at the first result that
 * settles the outcome, and an empty list counts as valid.
 */
namespace Makinom
{
    namespace Schematics
    {
        /// <summary>
        /// The variable condition.
        /// </summary>
        public class SchematicSimpleVariableCondition : BaseData
        {
            /// <summary>
            /// All fails on the first failed check; Once succeeds on the first passed check.
            /// </summary>
            [EditorHelp("Needed", "Either all or just one of the variable conditions needs to be valid.", "")]
            [EditorInfo(isEnumToolbar = true, toolbarWidth = 75)]
            public Needed needed = Needed.All;

            /// <summary>
            /// Each entry resolves its own key and first handler when checked.
            /// </summary>
            [EditorArray(false, "Add Variable", "Adds a new variable condition.", "", "Remove", "Removes the variable condition.", "",
                         isMove = true, isCopy = true, foldout = true, foldoutText = new [] { "Variable Condition", "Define the variable condition that must be valid.", "" })]
            public SchematicSimpleCheckVariable[] variable = new SchematicSimpleCheckVariable[0];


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
                        // For example, with Once and results [false, true, false] this returns
                        // true at the second entry and the third is never evaluated.
                        if (variable[i].Check(schematic))
                        {
                            if (Needed.Once == needed)
                            {
                                return true;
                            }
                        }
                        else if (needed == Needed.All)
                        {
                            // With All, a single failed entry ends the loop; for example, [true,
                            // false] returns false at the second entry.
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
        }
    }
}
