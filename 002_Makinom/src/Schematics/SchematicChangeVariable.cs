/*
 * Applies one configured change to variables: either a removal or a typed update with an operator,
 * or a run of a variable change template chosen by ID. The base class asks its variable set for
 * the handlers to act on and dispatches each handler by type to the set's matching change method.
 * It evaluates the key and the value again for every handler. When more than one handler is
 * involved, a caller-supplied list is reused or taken from a pool, cleared, filled and left filled
 * for the caller. The outer class picks between this direct change and a template, which gets the
 * resolved user and target objects along with the schematic's input ID.
 */
using System.Collections.Generic;

namespace Makinom.Schematics
{
    /// <summary>
    /// Describes a single variable change: the target variable set, the value type, the operator
    /// and the value fields. Only the fields matching type, or remove, are used when applying it.
    /// </summary>
    public class SchematicChangeVariableBase : BaseData
    {
        [EditorInfo(separator = true)]
        [EditorLayout("type", VariableType.String, autoInit = true)]
        [EditorHelp("String Value", "Define the text that will be used to change the variable.")]
        public SchematicString stringValue;
        /// <summary>
        /// Second string value, used as the replacement text for the Replace and Replace All
        /// operators. It is only laid out for those two operators.
        /// </summary>
        [EditorLayout(new string[] { "stringOperator", "stringOperator" }, new object[] { StringOperator.Replace, StringOperator.ReplaceAll }, needed = Needed.IfOne, endCheckGroup = true, endGroups = 2, autoInit = true)]
        [EditorHelp("Replace Value", "Define the text the 'String Value' text will be replaced with.")]
        public SchematicString stringValue2;
        [EditorInfo(separator = true, titleLabel = "Bool Value")]
        [EditorLayout("type", VariableType.Bool, endCheckGroup = true, autoInit = true)]
        public SchematicBool boolValue;

        /// <summary>
        /// One float value is shared by the Int, Float and Axis Vector3 types. For Int it is
        /// truncated when applied.
        /// </summary>
        [EditorHelp("Float Value", "The value that will be used to change the variable.")]
        [EditorLayout(endCheckGroup = true, autoInit = true)]
        public SchematicFloat floatValue;
        [EditorInfo(separator = true, titleLabel = "Vector3 Value")]
        [EditorLayout(endCheckGroup = true, autoInit = true)]
        public SchematicVector3 vector3Value;

        /// <summary>
        /// Supplies the key, the handlers to change and the per-type change and remove operations.
        /// </summary>
        public SchematicVariableSet variable = new SchematicVariableSet();

        /// <summary>
        /// When set, remove takes precedence over type, and no value or operator is used.
        /// </summary>
        [EditorInfo(separator = true)]
        [EditorHelp("Remove", "The variable will be removed.\nWhen removing from a list, the list change type 'Add' will remove the whole list instead of a single index.\nWhen removing from a list, the list change type 'Insert' will remove the defined index.")]
        public bool remove = false;
        [EditorLayout("remove", true)]
        [EditorHelp("Type", "Select the type of the variable that will be removed:\n- All: All types will be removed.\n- String: A string variable will be removed.\n- Bool: A bool variable will be removed.\n- Int: An int variable will be removed.\n- Float: A float variable will be removed.\n- Vector3: A Vector3 variable will be removed.")]
        public VariableRemoveType removeType = VariableRemoveType.All;

        [EditorLayout(elseCheckGroup = true)]
        [EditorHelp("Type", "Select the type of the variable:\n- String: A string variable.\n- Bool: A bool variable.\n- Int: An int variable.\n- Float: A float variable.\n- Vector3: A Vector3 variable.\n- Axis Vector3: A single axis of a Vector3 variable.")]
        public VariableType type = VariableType.String;
        /// <summary>
        /// Only read for Axis Vector3, where it picks the component that floatOperator changes.
        /// </summary>
        [EditorLayout("type", VariableType.AxisVector3, endCheckGroup = true)]
        [EditorHelp("Axis", "Select the axis of the Vector3 variable that will be used.")]
        public AxisType axisType = AxisType.X;

        [EditorHelp("Operator", "Defines how the variable will be changed:\n- Set: Uses the text as new value.\n- Append Front: Adds the text in front of the current value.\n- Append Back: Adds the text at the end of the current value.\n- Replace: Replaces the first occurance of the text in the current value with another text.\n- Replace All: Replaces all occurances of the text in the current value with another text.")]
        public StringOperator stringOperator = StringOperator.Set;
        /// <summary>
        /// Shared by the Int, Float and Axis Vector3 types, matching the shared floatValue.
        /// </summary>
        [EditorInfo(separator = true)]
        [EditorLayout(new string[] { "type", "type", "type" }, new object[] { VariableType.Int, VariableType.Float, VariableType.AxisVector3 }, needed = Needed.IfOne)]
        [EditorHelp("Operator", "Defines how the variable will be changed:\n- Add: Adds the value to the current value of the variable.\n- Sub: Subtracts the value from the current value of the variable.\n- Multiply: Multiplies the current value of the variable with the value.\n- Divide: Divides the current value of the variable by the value.\n- Modulo: Uses the modulo operator, current value of the variable % the value.\n- Power Of: The current variable value to the power of the value.\n- Log: The current variable value is used in a logarithmic calculation with the value as base.\n- Set: Sets the current variable value to the value.")]
        public FloatOperator floatOperator = FloatOperator.Set;
        [EditorInfo(separator = true)]
        [EditorLayout("type", VariableType.Vector3)]
        [EditorHelp("Operator", "Defines how the variable will be changed:\n- Add: Adds the value to the current value of the variable.\n- Sub: Subtracts the value from the current value of the variable.\n- Set: Sets the current variable value to the value.\n- Cross: The cross product of the current value (left hand side) and the defined value (right hand side).\n- Min: A new vector created of the smallest values of the current value and the defined value.\n- Max: A new vector created of the largest values of the current value and the defined value.\n- Scale: Multiplies each component of the current value by the same component of the defined value.\n- Project: Projects the current value using the defined value as 'onNormal'.\n- Reflect: Reflects the current value using the defined value as 'inNormal.\nMore information on Vector3 operations can be found in the Unity documentation.")]
        public Vector3Operator vector3Operator = Vector3Operator.Set;

        /// <summary>
        /// Only passed on for the Vector3 type.
        /// </summary>
        [EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.")]
        public bool normalize = false;

        /// <summary>
        /// With a single handler, the list is never touched, so handlers may stay null. Otherwise
        /// the list is created from the pool when null, or cleared when it holds leftovers, so
        /// handlers from an earlier call are not changed again. It then stays filled with this
        /// call's handlers for the caller.
        /// </summary>
        public void Change(Schematic schematic, ref List<VariableHandler> handlers)
        {
            if (variable.IsSingleHandler)
            {
                Change(variable.GetFirstHandler(schematic), schematic);
            }
            else
            {
                if (handlers == null)
                {
                    handlers = Maki.Pooling.VariableHandlerLists.Get();
                }
                else if (handlers.Count > 0)
                {
                    handlers.Clear();
                }
                variable.GetHandlers(schematic, handlers);
                for (int n = 0; n < handlers.Count; n++)
                {
                    Change(handlers[n], schematic);
                }
            }
        }

        /// <summary>
        /// Applies the change to one handler. A null handler is skipped silently.
        /// </summary>
        void Change(VariableHandler handler, Schematic schematic)
        {
            if (handler != null)
            {
                if (remove)
                {
                    // The key is evaluated per handler, so it can differ between handlers if its
                    // value depends on schematic state.
                    variable.Remove(schematic, handler, variable.key.GetValue(schematic), removeType);
                }
                else if (type == VariableType.String)
                {
                    // A missing replacement value becomes an empty string, so Replace with no
                    // second value deletes the matched text.
                    variable.ChangeString(schematic, handler, variable.key.GetValue(schematic), stringValue.GetValue(schematic), stringOperator, stringValue2 != null ? stringValue2.GetValue(schematic) : "");
                }
                else if (type == VariableType.Bool)
                {
                    variable.ChangeBool(schematic, handler, variable.key.GetValue(schematic), boolValue.GetValue(schematic));
                }
                else if (type == VariableType.Int)
                {
                    // The cast truncates toward zero: 2.7 becomes 2 and -2.7 becomes -2 before the
                    // operator is applied.
                    variable.ChangeInt(schematic, handler, variable.key.GetValue(schematic), (int)floatValue.GetValue(schematic), floatOperator);
                }
                else if (type == VariableType.Float)
                {
                    variable.ChangeFloat(schematic, handler, variable.key.GetValue(schematic), floatValue.GetValue(schematic), floatOperator);
                }
                else if (type == VariableType.Vector3)
                {
                    variable.ChangeVector3(schematic, handler, variable.key.GetValue(schematic), vector3Value.GetValue(schematic), vector3Operator, normalize);
                }
                else if (type == VariableType.AxisVector3)
                {
                    // Example: with axis Y, operator Add and value 1.5, only the Y component of
                    // the Vector3 variable is raised by 1.5.
                    variable.ChangeAxisVector3(schematic, handler, axisType, variable.key.GetValue(schematic), floatValue.GetValue(schematic), floatOperator);
                }
            }
        }

        /// <summary>
        /// Describes the change from the same fields Change uses, with remove checked first.
        /// </summary>
        public override string ToString()
        {
            if (remove)
            {
                return "Remove " + variable.ToString();
            }
            else if (type == VariableType.String)
            {
                return variable + " " + stringOperator + " " + stringValue;
            }
            else if (type == VariableType.Bool)
            {
                return variable + " = " + boolValue;
            }
            else if (type == VariableType.Int)
            {
                // Int and Float share the same description because both use floatOperator and
                // floatValue.
                return variable + " " + floatOperator + " " + floatValue;
            }
            else if (type == VariableType.Float)
            {
                return variable + " " + floatOperator + " " + floatValue;
            }
            else if (type == VariableType.Vector3)
            {
                return variable + " " + vector3Operator + " " + vector3Value;
            }
            else if (type == VariableType.AxisVector3)
            {
                // Example: "speed.X Add 2", naming the axis after the variable.
                return variable + "." + axisType + " " + floatOperator + " " + floatValue;
            }

            // Returned for a type none of the branches handles.
            return "";
        }
    }

    /// <summary>
    /// Chooses between a direct variable change and a variable change template chosen by ID. The
    /// user and target object selections are only evaluated in template mode.
    /// </summary>
    public class SchematicChangeVariable : BaseData
    {
        [EditorInfo(separator = true, titleLabel = "Formula User Object")]
        [EditorLayout(autoInit = true)]
        public SchematicObjectSelection userObject;
        [EditorInfo(separator = true, titleLabel = "Formula Target Object")]
        [EditorLayout(endCheckGroup = true, autoInit = true)]
        public SchematicObjectSelection targetObject;

        [EditorHelp("Change Type", "Select what will be changed:\n- Variable: A single variable will be changed.\n- Template: A variable change template will be used.")]
        public VariableChangeType changeType = VariableChangeType.Variable;
        [EditorInfo(separator = true)]
        [EditorLayout("changeType", VariableChangeType.Variable, endCheckGroup = true, autoInit = true)]
        public SchematicChangeVariableBase variable = new SchematicChangeVariableBase();

        /// <summary>
        /// Passed to the template lookup. It is only laid out when the change type is Template.
        /// </summary>
        [EditorInfo(DataType.Int)]
        [EditorLayout("changeType", VariableChangeType.Template)]
        [EditorHelp("Template", "Select the variable change template that will be used.")]
        public int templateID = 0;

        /// <summary>
        /// Variable mode forwards the handler list to the direct change. Template mode resolves the
        /// user and target objects first, then runs the template with a DataCall built from them
        /// and the schematic's input ID, passing the same list along.
        /// </summary>
        public void Change(Schematic schematic, ref List<VariableHandler> handlers)
        {
            if (changeType == VariableChangeType.Variable)
            {
                variable.Change(schematic, ref handlers);
            }
            else if (changeType == VariableChangeType.Template)
            {
                var user = userObject.GetObject(schematic);
                var target = targetObject.GetObject(schematic);

                Maki.VariableChangeTemplates.Get(templateID).Change(new DataCall(user, target, schematic.InputID), ref handlers);
            }
        }

        /// <summary>
        /// Template mode shows the template's name instead of its contents. Any other change type
        /// yields an empty string.
        /// </summary>
        public override string ToString()
        {
            if (changeType == VariableChangeType.Variable)
            {
                return variable.ToString();
            }
            else if (changeType == VariableChangeType.Template)
            {
                return Maki.VariableChangeTemplates.GetName(templateID);
            }

            return "";
        }
    }
}
