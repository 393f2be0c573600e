/*
 * Checks one variable against configured values, dispatching on the variable type. Check picks the
 * matching SchematicVariableGet check method and passes it the exists and isValid flags, plus
 * values evaluated against the current schematic. String checks use stringValue and stringCheck,
 * Bool checks need no value, and number and Vector3 checks use the SchematicValueCheck in check.
 * Subclasses such as SchematicSimpleCheckVariable supply the key and handler. SetData converts
 * older float and Vector3 check data into the check field, and ToString builds a short readable
 * summary.
 */
using System;

namespace Makinom
{
    namespace Schematics
    {
        /// <summary>
        /// The base class of a variable checker.
        /// </summary>
        public class SchematicCheckVariableBase : BaseData
        {
            /// <summary>
            /// Shared by the Int, Float, Axis Vector3 and Vector3 types. value2 may be null, and
            /// Check then passes 0 as the second value.
            /// </summary>
            [EditorHelp("Check Type", "The check is valid if the current value is equal, not equal, less or greater than the defined value." +
                                      "\nRange inclusive checks if the current value is between two defined values, including the values." +
                                      "\nRange exclusive checks if the current value is between two defined values, excluding the values." +
                                      "\nApproximately checks if the current value is similar to the defined value." +
                                      "\nVector3 uses the distance between the current Vector3 value and the defined Vector3 value.", "")]
            [EditorLayout(new string[] { "type", "type", "type", "type" },
                          new object[] { VariableType.Int, VariableType.Float, VariableType.AxisVector3, VariableType.Vector3 },
                          needed = Needed.Once, endCheckGroup = true, autoInit = true)]
            public SchematicValueCheck check;


            //Vector3 Value

            [EditorInfo(titleLabel = "Vector3 Value")]
            [EditorLayout("type", VariableType.Vector3, endCheckGroup = true, autoInit = true)]
            public SchematicVector3 vector3Value;


            //Settings

            [EditorHelp("Is Valid", "The check must be valid." +
                                    "\nIf disabled, the check must be invalid.", "")]
            [EditorInfo(separator = true)]
            public bool isValid = true;
            /// <summary>
            /// Passed to every check call alongside isValid.
            /// </summary>
            [EditorHelp("Exists", "The variable must exist for the check to be valid." +
                                  "\nI.e. the variable has to already be set." +
                                  "\nIf disabled, also non-existing variables can result in a valid check, e.g. a not set float variable will be 0 and a not set bool variable will be false.", "")]
            public bool exists = true;
            /// <summary>
            /// Selects the branch in Check and ToString, and decides which legacy keys SetData
            /// upgrades.
            /// </summary>
            [EditorHelp("Type", "Select the type of the variable:" +
                                "\n- String: A string variable." +
                                "\n- Bool: A bool variable." +
                                "\n- Int: An int variable." +
                                "\n- Float: A float variable." +
                                "\n- Vector3: A Vector3 variable." +
                                "\n- Axis Vector3: A single axis of a Vector3 variable.", "")]
            public VariableType type = VariableType.String;
            /// <summary>
            /// Used only by the Axis Vector3 branch to pick one component of the stored vector.
            /// </summary>
            [EditorHelp("Axis", "Select the axis of the Vector3 variable that will be used.", "")]
            [EditorLayout("type", VariableType.AxisVector3, endCheckGroup = true)]
            public AxisType axisType = AxisType.X;

            /// <summary>
            /// Only used for String variables, and sent to CheckString together with stringValue.
            /// </summary>
            [EditorHelp("Check Type", "The check is valid if:" +
                                      "\n- Is Equal: The current value equals the defined value." +
                                      "\n- Starts With: The current value starts with the defined value." +
                                      "\n- Ends With: The current value ends with the defined value." +
                                      "\n- Contains: The current value contains the defined value.", "")]
            [EditorLayout("type", VariableType.String)]
            public StringValueCheck stringCheck = StringValueCheck.IsEqual;
            /// <summary>
            /// Evaluated against the schematic on each Check call, not cached.
            /// </summary>
            [EditorHelp("String Value", "Define the value the variable will be checked with.", "")]
            [EditorLayout(endCheckGroup = true, autoInit = true)]
            public SchematicString stringValue = new SchematicString();


            //Data

            /// <summary>
            /// Loads the data from the data object.
            /// </summary>
            /// <param name="data">The data object the data will be loaded from.</param>
            public override void SetData(DataObject data)
            {
                // The base load has to run first so that type already holds the loaded value when
                // the upgrade branches test it.
                base.SetData(data);

                // Only data still holding the legacy "floatCheck" int key is converted; newer data
                // leaves check exactly as the base load set it.
                if ((VariableType.Int == type || VariableType.Float == type || VariableType.AxisVector3 == type) && data.Contains<int>("floatCheck"))
                {
                    check = new SchematicValueCheck();
                    // The legacy check type and its two values are read from these three keys.
                    check.UpgradeSchematicFloat(data, "floatCheck", "floatValue", "floatValue2");
                }
                else if (VariableType.Vector3 == type && data.Contains<int>("vector3Check"))
                {
                    check = new SchematicValueCheck();
                    // Vector3 data stored its check and its two distances under separate legacy
                    // keys.
                    check.UpgradeSchematicFloat(data, "vector3Check", "vector3Distance", "vector3Distance2");
                }
            }


            //Check

            /// <summary>
            /// Check the key of the handler with settings from this class.
            /// </summary>
            /// <param name="key">The variable key of the selected variable.</param>
            /// <param name="variable">The variable getter with the name and type of the selected variable getter.</param>
            /// <param name="handler">The handler the variable is stored in.</param>
            /// <param name="schematic">The current schematic.</param>
            /// <returns>True if the value is valid, false if not.</returns>
            public bool Check(string key, SchematicVariableGet variable, VariableHandler handler, Schematic schematic)
            {
                // A null handler gives false whatever isValid says, so "must be invalid" checks
                // also fail without a handler.
                if (handler != null)
                {
                    if (type == VariableType.String)
                    {
                        return variable.CheckString(schematic, handler, exists, isValid, key, stringValue.GetValue(schematic), stringCheck);
                    }
                    else if (VariableType.Bool == type)
                    {
                        return variable.CheckBool(schematic, handler, exists, isValid, key);
                    }
                    else if (VariableType.Int == type)
                    {
                        // The float values are cast to int, which truncates toward zero, so a
                        // configured 2.9 compares as 2 and -2.9 as -2.
                        return variable.CheckInt(schematic, handler, exists, isValid, key,
                                                (int)check.value.GetValue(schematic), check.value2 != null ? (int)check.value2.GetValue(schematic) : 0, check.type);
                    }
                    else if (VariableType.Float == type)
                    {
                        return variable.CheckFloat(schematic, handler, exists, isValid, key,
                                                   check.value.GetValue(schematic), check.value2 != null ? check.value2.GetValue(schematic) : 0, check.type);
                    }
                    else if (VariableType.Vector3 == type)
                    {
                        // The distance values stay floats; only the vector to compare against
                        // comes from vector3Value.
                        return variable.CheckVector3(schematic, handler, exists, isValid, key, vector3Value.GetValue(schematic),
                                                    check.value.GetValue(schematic), check.value2 != null ? check.value2.GetValue(schematic) : 0, check.type);
                    }
                    else if (VariableType.AxisVector3 == type)
                    {
                        return variable.CheckAxisVector3(schematic, handler, exists, isValid, axisType, key,
                                                        check.value.GetValue(schematic), check.value2 != null ? check.value2.GetValue(schematic) : 0, check.type);
                    }
                }

                // Reached when the handler is null or when type matches none of the branches
                // above.
                return false;
            }


            //To String

            /// <summary>
            /// Gets the settings as values string.
            /// </summary>
            /// <returns>The settings as string.</returns>
            public override string ToString()
            {
                if (type == VariableType.String)
                {
                    // Uses the enum name of stringCheck; for example, isValid false with
                    // StartsWith gives "is not StartsWith " followed by the string value's text.
                    return (isValid ? "is " : "is not ") + stringCheck + " " + stringValue;
                }
                else if (VariableType.Bool == type)
                {
                    // Bool checks have no value, so isValid alone decides between "is true" and
                    // "is false".
                    return isValid ? "is true" : "is false";
                }
                else if (VariableType.Int == type)
                {
                    return (isValid ? "is " : "is not ") + check;
                }
                else if (VariableType.Float == type)
                {
                    return (isValid ? "is " : "is not ") + check;
                }
                else if (VariableType.Vector3 == type)
                {
                    // Unlike the other branches, this one starts with " - " and shows the compared
                    // vector before "is" or "is not".
                    return " - " + vector3Value + (isValid ? " is " : " is not ") + check;
                }
                else if (VariableType.AxisVector3 == type)
                {
                    return (isValid ? "is " : "is not ") + axisType + " " + check;
                }

                // Returned for any type not handled above.
                return "";
            }
        }
    }
}
