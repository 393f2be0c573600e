/*
 * Starts another schematic asset as a running machine from inside a schematic, and keeps the
 * instances it creates for reuse. Single and Blocking starts always run the one kept instance,
 * which is cleared before each later start. Multi starts reuse the first instance when it is idle,
 * or else a free copy of it, and make a new copy only when all of them are busy. Before playing,
 * the target can take the caller's variables (shared or copied), its selected data and a change
 * notification. It is then played with either the set priority or none, the blocking flag and the
 * input ID resolved from the caller.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Makinom.Schematics
{
    [Serializable]
    public class SchematicMachineStart : BaseData
    {
        [EditorHelp("Schematic Asset", "Select the schematic asset that will be used.", "")]
        public AssetSource<MakinomSchematicAsset> schematicAsset = new AssetSource<MakinomSchematicAsset>();

        // reference to schematic instance that is used as local variables reference
        private Schematic schematicInstance;
        /// <summary>
        /// Extra instances for Multi starts, created the first time schematicInstance is busy;
        /// entries are never removed, so the list only grows, up to one fewer than the highest
        /// number of runs going at once.
        /// </summary>
        private List<Schematic> schematicInstances;


        [EditorHelp("Execution Type", "Select how the machine will be executed:\n" +
            "- Single: The machine can be executed once at the same time, i.e. it can't be executed again while it's already running.\n" +
            "- Multi: The machine can be executed multiple times at the same time.\n" +
            "- Blocking: The machine can be executed once at the same time, other 'Blocking' machines can't be executed while the machine is running.", "")]
        public MachineExecutionType executionType = MachineExecutionType.Single;


        [EditorHelp("Update Type", "Select in which frame update function the machine will be updated.", "")]
        public MachineUpdateType updateType = MachineUpdateType.Update;


        [EditorHelp("Set Priority", "Set a priority for the started machine.", "")]
        public bool setPriority = false;
        [EditorHelp("Priority", "The priority of the started machine.\n" +
            "The priority of machines decides which machine will be performed before other machines.\n" +
            "Machines are sorted descending by their priority, i.e. the highest priority number will be the first machine to execute.", "")]
        [EditorLayout("setPriority", true, endCheckGroup = true)]
        public int priority = 0;
        
        public SchematicInputID inputID = new SchematicInputID();


        [EditorHelp("Share Local Variables", "The started machine will share the local variables with this schematic.", "")]
        [EditorInfo(separator = true)]
        public bool shareVariables = false;
        [EditorHelp("Copy Variables", "The called machine will copy the variables, not use the same set.\n" +
            "If disabled, the actual variables will be shared - changing the variable in the called machine will also change it in this schematic.", "")]
        [EditorLayout("shareVariables", true, endCheckGroup = true)]
        public bool copyVariables = false;

        [EditorHelp("Share Selected Data", "The started machine will share the local selected data with this schematic.", "")]
        public bool shareSelectedData = false;

        public SchematicMachineStart() { }

        /// <summary>
        /// The base data is loaded first; then, when the data contains a shareFoundObjects bool,
        /// that value overrides shareSelectedData, and schematicAsset reads its own entry from the
        /// same data object.
        /// </summary>
        public override void SetData(DataObject data)
        {
            base.SetData(data);

            if (data.Contains<bool>("shareFoundObjects"))
            {
                data.Get<bool>("shareFoundObjects", ref this.shareSelectedData);
            }
            schematicAsset.Upgrade(data, "schematicAsset");
        }

        public bool IsSingle { get { return executionType == MachineExecutionType.Single; } }
        public bool IsMulti { get { return MachineExecutionType.Multi == executionType; } }
        public bool IsBlocking { get { return MachineExecutionType.Blocking == executionType; } }

        /// <summary>
        /// Returns the first extra instance that is not executing, or null when all are busy;
        /// schematicInstances must not be null here, and Start only calls this in the branch where
        /// the list already exists.
        /// </summary>
        private Schematic GetFreeSchematic()
        {
            for (int i = 0; i < schematicInstances.Count; i++)
            {
                if (!schematicInstances[i].Executing)
                {
                    return schematicInstances[i];
                }
            }
            return null;
        }
        /// <summary>
        /// Multi example: the first call creates schematicInstance and plays it; a second call
        /// while it runs creates the list and one copy; a third call while both run adds a second
        /// copy; if the first copy has finished, the next call made while schematicInstance is
        /// still running clears and reuses that copy.
        /// </summary>
        public void Start(Schematic schematic, IExecutionStarter starter, GameObject machineObject, GameObject startingObject, NotifyChanged notify)
        {
            Schematic target = null;

            bool isMulti = MachineExecutionType.Multi == executionType;
            if (isMulti)
            {
                if (schematicInstance == null)
                {
                    // The instance is built from the asset only on first use, and later starts
                    // reuse it.
                    schematicInstance = new Schematic(schematicAsset);
                    target = schematicInstance;
                }
                else
                {
                    if (schematicInstance.Executing)
                    {
                        if (schematicInstances == null)
                        {
                            schematicInstances = new List<Schematic>();
                            // New copies are made from schematicInstance through DataSerializer,
                            // not by loading the asset again.
                            target = DataSerializer.CopyInstance<Schematic>(schematicInstance, typeof(Schematic));
                            schematicInstances.Add(target);
                        }
                        else
                        {
                            target = GetFreeSchematic();
                            if (target != null)
                            {
                                target.Clear();
                            }
                            else
                            {
                                target = DataSerializer.CopyInstance<Schematic>(schematicInstance, typeof(Schematic));
                                schematicInstances.Add(target);
                            }
                        }
                    }
                    else
                    {
                        // An idle first instance is preferred over any copy, so copies are used
                        // only while it is busy.
                        schematicInstance.Clear();
                        target = schematicInstance;
                    }
                }
            }
            else
            {
                // Single and Blocking both use only schematicInstance; the execution type reaches
                // PlaySchematic only as the blocking flag.
                if (schematicInstance == null)
                {
                    schematicInstance = new Schematic(schematicAsset);
                }
                else
                {
                    schematicInstance.Clear();
                }
                target = schematicInstance;
            }

            if (shareVariables)
            {
                // With copyVariables a new VariableHandler is built from the caller's handler;
                // otherwise both schematics hold the same handler object, so changes made by the
                // started machine show up in the caller.
                target.Variables = copyVariables ? new VariableHandler(schematic.Variables) : schematic.Variables;
            }

            if (shareSelectedData)
            {
                // Selected data is always assigned by reference, since there is no copy option for
                // it.
                target.SelectedData = schematic.SelectedData;
            }

            if (notify != null)
            {
                target.Notify(notify);
            }

            // Both calls pass the blocking flag and the input ID resolved from the calling
            // schematic; only the priority argument differs.
            if (setPriority)
            {
                target.PlaySchematic(priority, starter, machineObject, startingObject, MachineExecutionType.Blocking == executionType,
                    updateType, inputID.GetInputID(schematic));
            }
            else
            {
                 target.PlaySchematic(starter, machineObject, startingObject, MachineExecutionType.Blocking == executionType,
                    updateType, inputID.GetInputID(schematic));
            }
        }

        public override string ToString()
        {
            return schematicAsset.ToString();
        }
    }
}
