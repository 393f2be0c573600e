/*
 * Evaluates a variable condition for a schematic in one of three modes chosen by conditionType: a
 * single variable check, a set of conditions, or a shared condition template looked up by ID. Only
 * the template mode uses the user and target object selections, which it resolves into a DataCall
 * together with the schematic's input ID. ToString follows the same three branches to produce a
 * label.
 */
using UnityEngine;
using System;

namespace Makinom.Schematics
{
    /// <summary>
    /// Checks a variable in a schematic.
    /// </summary>

    public class SchematicCheckVariable : BaseData
    {
        [EditorHelp("Condition Type", "Select what will be checked:\n- Variable: A single variable will be checked.\n- Conditions: Defined variable conditions will be checked, allows more complex conditions.\n- Template: A variable condition template will be used.")]
        public VariableCheckType conditionType = VariableCheckType.Variable;

        [EditorInfo(separator = true)]
        [EditorLayout("conditionType", VariableCheckType.Variable, endCheckGroup = true, autoInit = true)]
        public SchematicSimpleCheckVariable checkVariable = new SchematicSimpleCheckVariable();

        [EditorLayout("conditionType", VariableCheckType.Conditions, endCheckGroup = true, autoInit = true)]
        public SchematicSimpleVariableCondition condition;

        [EditorHelp("Template", "Select the variable condition template that will be used.")]
        [EditorInfo(DataType.VariableTemplates)]
        [EditorLayout("conditionType", VariableCheckType.Template)]
        public int templateID = 0;

        /// <summary>
        /// This is read only in the Template branch of Check, where the resolved object is passed
        /// to the DataCall as the user.
        /// </summary>
        [EditorInfo(separator = true, titleLabel = "Formula User Object")]
        [EditorLayout(autoInit = true)]
        public SchematicObjectSelection userObject;

        /// <summary>
        /// Like userObject, this is read only in the Template branch of Check. There it is passed
        /// to the DataCall as the target.
        /// </summary>
        [EditorInfo(separator = true, titleLabel = "Formula Target Object")]
        [EditorLayout(endCheckGroup = true, autoInit = true)]
        public SchematicObjectSelection targetObject;

        /// <summary>
        /// Constructor.
        /// </summary>

        public SchematicCheckVariable()
        {
        }

        public bool Check(Schematic schematic)
        {
            if (conditionType == VariableCheckType.Variable)
            {
                return checkVariable.Check(schematic);
            }
            else if (VariableCheckType.Conditions == conditionType)
            {
                return condition.CheckVariables(schematic);
            }
            else if (VariableCheckType.Template == conditionType)
            {
                // Both selections are resolved at check time, so the objects can differ between
                // calls for the same schematic.
                GameObject user = userObject.GetObject(schematic);
                GameObject target = targetObject.GetObject(schematic);
                DataCall caller = new DataCall(user, target, schematic.InputID);
                // The template's Check receives only this caller, not the schematic itself. The
                // resolved objects and the schematic's InputID are all that is passed on.
                return Maki.VariableConditionTemplates.Get(templateID).Check(caller);
            }
            // Any other conditionType makes the check fail.
            return false;
        }

        public override string ToString()
        {
            if (conditionType == VariableCheckType.Variable)
            {
                return checkVariable.ToString();
            }
            else if (VariableCheckType.Conditions == conditionType)
            {
                // Conditions mode returns a fixed label rather than describing the individual
                // conditions.
                return "Conditions";
            }
            else if (VariableCheckType.Template == conditionType)
            {
                // The label is the template's name looked up by ID, not a description of its
                // contents.
                return Maki.VariableConditionTemplates.GetName(templateID);
            }
            // An unknown mode gives an empty label.
            return "";
        }
    }
}
