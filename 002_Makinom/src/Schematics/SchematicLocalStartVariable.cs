/*
 * Holds one typed default start variable for a schematic and turns it into a machine start
 * variable. The type field decides which of the five value fields is used, and the other four are
 * kept but ignored. GetMachineVariable first reuses a matching entry from the caller's list and
 * removes it from that list, so one entry can't be matched twice. Only when nothing matches does
 * it build a new variable from the default value.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Makinom.Schematics
{
    [Serializable]
    public class SchematicLocalStartVariable : BaseData
    {
        /// <summary>
        /// Matched against existing machine variables by exact string equality, together with the
        /// type.
        /// </summary>
        [EditorHelp("Variable Key", "Define the key of the local start variable.", "")]
        [EditorInfo(expandWidth = true, isVariableField = true)]
        public string key = "";

        /// <summary>
        /// Decides which value field seeds a new variable, and which existing variables count as a
        /// match.
        /// </summary>
        [EditorHelp("Type", "Select the type of the variable:\n" +
            "- String: A string variable.\n" +
            "- Bool: A bool variable.\n" +
            "- Int: An int variable.\n" +
            "- Float: A float variable.\n" +
            "- Vector3: A Vector3 variable.", "")]
        public VariableBaseType type = VariableBaseType.String;

        // ----- string -----
        [EditorHelp("Default Value", "The default value that will be set for this local start variable when loading the schematic " +
            "in a machine component (inspector) the first time.", "")]
        [EditorInfo(expandWidth = true, isVariableField = true)]
        [EditorLayout("type", VariableBaseType.String, endCheckGroup = true)]
        public string stringValue = "";

        // ----- bool -----
        [EditorHelp("Default Value", "The default value that will be set for this local start variable when loading the schematic " +
            "in a machine component (inspector) the first time.", "")]
        [EditorLayout("type", VariableBaseType.Bool, endCheckGroup = true)]
        public bool boolValue = false;

        // ----- int -----
        [EditorHelp("Default Value", "The default value that will be set for this local start variable when loading the schematic " +
            "in a machine component (inspector) the first time.", "")]
        [EditorLayout("type", VariableBaseType.Int, endCheckGroup = true)]
        public int intValue = 0;

        // ----- float -----
        [EditorHelp("Default Value", "The default value that will be set for this local start variable when loading the schematic " +
            "in a machine component (inspector) the first time.", "")]
        [EditorLayout("type", VariableBaseType.Float, endCheckGroup = true)]
        public float floatValue = 0f;

        // ----- Vector3 -----
        [EditorHelp("Default Value", "The default value that will be set for this local start variable when loading the schematic " +
            "in a machine component (inspector) the first time.", "")]
        [EditorLayout("type", VariableBaseType.Vector3, endCheckGroup = true)]
        public Vector3 vector3Value = Vector3.zero;
        
        public SchematicLocalStartVariable() { }
        /// <summary>
        /// Takes a matching entry out of available, so calling this for each local start variable
        /// in turn uses up the list and leaves only entries no key and type matched. Example:
        /// available holds (hp, Int) and (name, String); for key hp of type Int the first entry is
        /// removed and returned, and the list shrinks to one entry.
        /// </summary>
        public MachineBaseStartVariable GetMachineVariable(List<MachineBaseStartVariable> available)
        {
            // find already existing variable first
            if (available != null && available.Count > 0)
            {
                // The loop is index-based so the found entry can be removed by position; it
                // returns right after the removal, so the shifted indices are never read.
                for (int i = 0; i < available.Count; i++)
                {
                    // A variable with the same key but a different type is not reused; it stays in
                    // the list and a new variable with the default value is made instead.
                    if (available[i].key == this.key && available[i].IsType(this.type))
                    {
                        MachineBaseStartVariable variable = available[i];
                        if (variable.key == this.key)
                        {
                            available.RemoveAt(i);
                            return variable;
                        }
                    }
                }
            }

            // No match was found, or available was null or empty: a fresh variable of the selected
            // type is built and seeded with its default value.
            if (type == VariableBaseType.String)
            {
                return new MachineStringStartVariable(key, stringValue);
            }
            else if (VariableBaseType.Bool == type)
            {
                return new MachineBoolStartVariable(key, boolValue);
            }
            else if (VariableBaseType.Int == type)
            {
                return new MachineIntStartVariable(key, intValue);
            }
            else if (VariableBaseType.Float == type)
            {
                return new MachineFloatStartVariable(key, floatValue);
            }
            else if (VariableBaseType.Vector3 == type)
            {
                return new MachineVector3StartVariable(key, vector3Value);
            }

            // Reached only for a type value outside the five handled here, and then the caller
            // gets null.
            return null;
        }
    }
}
