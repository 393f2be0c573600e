/*
 * Supplies the local variables a machine starts with. There are two sources: per-entry start
 * variables that mirror the schematic's own start variable definitions, and an optional simple
 * variable setter. CheckStartVariables rebuilds the entries to match a schematic.
 * GetStartVariables and AddStartVariables write the enabled entries and then the setter's
 * variables into a variable handler.
 */
using System.Collections.Generic;

namespace Makinom.Schematics
{
    public class MachineStartVariableSetting : BaseData
    {
        /// <summary>
        /// One entry per start variable defined in the schematic. It is null when the schematic
        /// defines none.
        /// </summary>
        [EditorInfo(label = "You can define local start variables for easy setup in the 'Machine Start Variables' settings of the used schematic.")]
        public MachineBaseStartVariable[] startVariable;
        [EditorHelp("Set Start Variables", "Change local variables of the machine when starting it." +
            "\nYou can use this to reuse schematics and do different things based on the start variables, e.g. a machine loading a new scene can have the scene defined as a start variable.", "")]
        [EditorInfo(separator = true)]
        public bool setStartVariables = false;
        [EditorLayout("setStartVariables", true, endCheckGroup = true, autoInit = true)]
        public SimpleVariableSetter variableSetter;
        public MachineStartVariableSetting()
        {

        }

        /// <summary>
        /// True when any start variable entries exist, whether enabled or not, or when the setter
        /// is on and holds at least one variable.
        /// </summary>
        public bool HasStartVariables { get { return (startVariable != null && startVariable.Length > 0) || (setStartVariables && variableSetter != null && variableSetter.variable.Length > 0); } }

        /// <summary>
        /// Returns true at the first enabled entry. It returns false for a null array, an empty
        /// array, or when all entries are disabled.
        /// </summary>
        bool EnabledStartVariables()
        {
            if (startVariable != null && startVariable.Length > 0)
            {
                for (int i = 0; i < startVariable.Length; i++)
                {
                    if (startVariable[i].enabled)
                        return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns null when there is nothing to set. Otherwise it returns a new handler filled by
        /// AddStartVariables. Because HasStartVariables counts disabled entries, the handler can
        /// come back empty.
        /// </summary>
        public VariableHandler GetStartVariables(DataCall call)
        {
            if (HasStartVariables)
            {
                VariableHandler startHandler = new VariableHandler();
                AddStartVariables(ref startHandler, call);
                return startHandler;
            }
            return null;
        }

        /// <summary>
        /// Writes each enabled entry into the handler first, and the setter's variables second.
        /// Disabled entries are skipped.
        /// </summary>
        public void AddStartVariables(ref VariableHandler handler, DataCall call)
        {
            if (startVariable != null && startVariable.Length > 0)
            {
                for (int i = 0; i < startVariable.Length; i++)
                {
                    if (startVariable[i].enabled)
                    {
                        startVariable[i].SetVariable(handler);
                    }
                }
            }
            if (setStartVariables && variableSetter != null && variableSetter.variable.Length > 0)
            {
                variableSetter.SetVariables(handler, call);
            }
        }

        /// <summary>
        /// Resizes and reorders the entries to match the schematic's definitions. Each definition
        /// builds its entry from the previous entries, or from null when there were none. For
        /// example, 2 old entries and 3 definitions yield 3 new entries. A schematic with no
        /// definitions clears the array to null.
        /// </summary>
        public void CheckStartVariables(Schematic schematic)
        {
            if (schematic.machineStartVariable.Length > 0)
            {
                // The old entries are copied to a list before the array is replaced, so they stay
                // available while the new entries are created.
                List<MachineBaseStartVariable> before = startVariable != null && startVariable.Length > 0 ? new List<MachineBaseStartVariable>(startVariable) : null;
                startVariable = new MachineBaseStartVariable[schematic.machineStartVariable.Length];
                for (int i = 0; i < startVariable.Length; i++)
                {
                    startVariable[i] = schematic.machineStartVariable[i].GetMachineVariable(before);
                }
            }
            else
            {
                startVariable = null;
            }
        }
    }
}
