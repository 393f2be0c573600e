/*
 * Schematic nodes that manage keyed machine stacks through Maki.MachineHandler: starting,
 * stopping, removing, clearing, reversing, shuffling, adding machines and removing single entries.
 * Each node resolves its stack key from the running schematic on every execution. Most nodes act
 * only when StackExists reports the key and otherwise do nothing; RemoveMachineStackNode and
 * AddMachineToStackNode call the handler without that check. Each node then finishes with
 * schematic.NodeFinished(next), except a waiting start, which leaves the stack to resume the
 * schematic.
 */
using UnityEngine;
using System.Collections;

using Makinom;
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes
{
    [NodeInfo("Machine/Machine Stack"),
    EditorHelp("Start Machine Stack", "Starts a machine stack.\nThe machine stack will execute the machines on the stack in the order they're added.", "")]
    public class StartMachineStackNode : BaseSchematicNode
    {
        /// <summary>
        /// Resolved against the schematic on each Execute, so the same node can target different
        /// stacks at runtime.
        /// </summary>
        [EditorHelp("Stack Key", "Define the key of the stack that will be started.\nYou can have different machine stacks by separating them by key.", "")]
        public SchematicString key = new SchematicString();
        /// <summary>
        /// The resolved value is passed unchanged to the stack's Start as the delay between two
        /// machine starts.
        /// </summary>
        [EditorHelp("Time Between (s)", "The time in seconds between starting two machines in the machine stack.", ""),
        EditorInfo(separator = true)]
        public SchematicFloat timeBetweenValue = new SchematicFloat();
        /// <summary>
        /// Only takes effect when the stack exists; for a missing key the node continues at once
        /// even when this is set.
        /// </summary>
        [EditorHelp("Wait", "Wait for the machine stack to finish.\nThis schematic will continue after the last machine on the stack finished executing.", "")]
        public bool wait = false;
        [EditorHelp("Share Local Variables", "The machine stack (i.e. all machines in the stack) will share the local variables with this schematic.", "")]
        public bool shareVariables = false;
        /// <summary>
        /// Read only when shareVariables is true; otherwise no variables are handed to the stack at
        /// all.
        /// </summary>
        [EditorHelp("Copy Variables", "The machine stack will copy the variables, not use the same set.\nIf disabled, the actual variables will be shared - changing the variable in the machine stack's machine will also change it in this schematic.\nThe machines in the stack will share the copied variables.", ""),
        EditorLayout("shareVariables", true, endCheckGroup = true)]
        public bool copyVariables = false;
        [EditorHelp("Share Selected Data", "The machine stack (i.e. all machines in the stack) will share the local selected data with this schematic.", "")]
        public bool shareSelectedData = false;

        public StartMachineStackNode()
        {
        }

        /// <summary>
        /// Loads the saved node data, then maps two older key names onto the current fields.
        /// </summary>
        public override void SetData(DataObject data)
        {
            base.SetData(data);

            // A plain float stored under "timeBetween" is wrapped into a fixed SchematicFloat and
            // replaces the current timeBetweenValue, so a saved 0.5 becomes a constant 0.5 second
            // delay.
            if (data.Contains<float>("timeBetween"))
            {
                var tmp = 0f;
                data.Get<float>("timeBetween", ref tmp);
                timeBetweenValue = new SchematicFloat(tmp);
            }

            // A bool stored under "shareFoundObjects" is read straight into shareSelectedData.
            if (data.Contains<bool>("shareFoundObjects"))
            {
                data.Get<bool>("shareFoundObjects", ref shareSelectedData);
            }
        }

        /// <summary>
        /// Starts the stack under the resolved key, passing the schematic, variables and selected
        /// data only where the matching options are enabled.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            // Tracks whether this node should finish itself at the end; it becomes false only in
            // the waiting case.
            var next = true;
            string key = this.key.GetValue(schematic);
            if (Maki.MachineHandler.StackExists(key))
            {
                // When waiting, the follow-up node is registered with SetNextNode and NodeFinished
                // is skipped, so the schematic stays parked until the stack reports back.
                if (wait)
                {
                    next = false;
                    schematic.SetNextNode(this.next);
                }

                // Passing the schematic only when waiting is what links the stack to it; null
                // means nothing resumes. Variables: null when not sharing, the schematic's own set
                // when sharing without copying, or a new VariableHandler built from that set when
                // copying, which all machines in the stack then share.
                Maki.MachineHandler.GetStack(key).Start(wait ? schematic : null,
                    timeBetweenValue.GetValue(schematic),
                    shareVariables ? (copyVariables ? new VariableHandler(schematic.Variables) : schematic.Variables) : null,
                    shareSelectedData ? schematic.SelectedData : null);
            }

            // Reached both when the stack is missing and when it was started without waiting.
            if (next)
            {
                schematic.NodeFinished(this.next);
            }
        }

        public override string GetNodeDetails()
        {
            return key.ToString();
        }

        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.machineNodeColor;
            }
        }
    }

    /// <summary>
    /// Stops a stack by key and always continues with next, whether or not the stack exists.
    /// </summary>
    [NodeInfo("Machine/Machine Stack"),
    EditorHelp("Stop Machine Stack", "Stops a machine stack (i.e. no further machine will start).\nThe stack's currently running machine can optionally be stopped.\nIf another schematic is waiting for the stack to finish, it'll be notified after the stack's running machine finished.", "")]
    public class StopMachineStackNode : BaseSchematicNode
    {
        [EditorHelp("Stack Key", "Define the key of the stack that will be stopped.\nYou can have different machine stacks by separating them by key.", "")]
        public SchematicString key = new SchematicString();
        [EditorHelp("Stop Running Machine", "Stop the machine currently running in the stack.\nIf disabled, the stack will stop after the currently running machine finished executing.", ""),
        EditorInfo(separator = true)]
        public bool stopRunningMachine = false;

        public StopMachineStackNode()
        {
        }

        public override void Execute(Schematic schematic)
        {
            string key = this.key.GetValue(schematic);
            if (Maki.MachineHandler.StackExists(key))
            {
                // The flag decides whether the machine running right now is stopped as well, or
                // only further starts are prevented.
                Maki.MachineHandler.GetStack(key).Stop(stopRunningMachine);
            }

            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            // Editor summary, e.g. "Enemies, stop running" when stopRunningMachine is enabled, or
            // just the key otherwise.
            return key + (stopRunningMachine ? ", stop running" : "");
        }

        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.machineNodeColor;
            }
        }
    }

    [NodeInfo("Machine/Machine Stack"),
    EditorHelp("Remove Machine Stack", "Removes a machine stack.\nIf the stack is currently executing, the stack will be stopped, also stopping the currently running machine.\nIf another schematic is waiting for the stack to finish, it'll be notified after the stack's running machine finished.", "")]
    public class RemoveMachineStackNode : BaseSchematicNode
    {
        [EditorHelp("Stack Key", "Define the key of the stack that will be removed.\nYou can have different machine stacks by separating them by key.", "")]
        public SchematicString key = new SchematicString();

        public RemoveMachineStackNode()
        {
        }

        /// <summary>
        /// Calls RemoveStack without a StackExists check, so the handler itself deals with an
        /// unknown key; the node always continues with next.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            Maki.MachineHandler.RemoveStack(key.GetValue(schematic));
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return key.ToString();
        }

        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.machineNodeColor;
            }
        }
    }

    /// <summary>
    /// Empties a stack's queued machines while leaving the stack itself registered.
    /// </summary>
    [NodeInfo("Machine/Machine Stack"),
    EditorHelp("Clear Machine Stack", "Removes all machines added to a machine stack.\nAn already running machine will not be stopped by this.", "")]
    public class ClearMachineStackNode : BaseSchematicNode
    {
        [EditorHelp("Stack Key", "Define the key of the stack that will be removed.\nYou can have different machine stacks by separating them by key.", "")]
        public SchematicString key = new SchematicString();

        public ClearMachineStackNode()
        {
        }

        public override void Execute(Schematic schematic)
        {
            string key = this.key.GetValue(schematic);
            if (Maki.MachineHandler.StackExists(key))
            {
                // Only the queued entries are affected; per the node's help text a machine already
                // running keeps going.
                Maki.MachineHandler.GetStack(key).Clear();
            }
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return key.ToString();
        }

        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.machineNodeColor;
            }
        }
    }

    [NodeInfo("Machine/Machine Stack"),
    EditorHelp("Reverse Machine Stack", "Reverse the order of machines in a machine stack.", "")]
    public class ReverseMachineStackNode : BaseSchematicNode
    {
        [EditorHelp("Stack Key", "Define the key of the stack that will be reversed.\nYou can have different machine stacks by separating them by key.", "")]
        public SchematicString key = new SchematicString();

        public ReverseMachineStackNode()
        {
        }

        public override void Execute(Schematic schematic)
        {
            string key = this.key.GetValue(schematic);
            if (Maki.MachineHandler.StackExists(key))
            {
                // Reorders the existing entries in place; a later Start runs them from the new
                // first entry.
                Maki.MachineHandler.GetStack(key).Reverse();
            }
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return key.ToString();
        }

        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.machineNodeColor;
            }
        }
    }

    [NodeInfo("Machine/Machine Stack"),
    EditorHelp("Shuffle Machine Stack", "Randomly sorts the machines in a machine stack.", "")]
    public class ShuffleMachineStackNode : BaseSchematicNode
    {
        [EditorHelp("Stack Key", "Define the key of the stack that will be randomized.\nYou can have different machine stacks by separating them by key.", "")]
        public SchematicString key = new SchematicString();

        public ShuffleMachineStackNode()
        {
        }

        public override void Execute(Schematic schematic)
        {
            string key = this.key.GetValue(schematic);
            if (Maki.MachineHandler.StackExists(key))
            {
                // Randomises entry order; the stack's Shuffle decides the random source.
                Maki.MachineHandler.GetStack(key).Shuffle();
            }
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return key.ToString();
        }

        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.machineNodeColor;
            }
        }
    }

    [NodeInfo("Machine/Machine Stack"),
    EditorHelp("Add Machine To Stack", "Adds a machine to a machine stack.", "")]
    public class AddMachineToStackNode : BaseSchematicNode
    {
        /// <summary>
        /// Has no initializer, so it can be null; Execute then passes -1 as the index.
        /// </summary>
        [EditorHelp("Index", "Define the index that will be used.\nThe minimum index is 0, an index exceeding the current number of machines in the stack will add the machine at the end of the stack.", "")]
        public SchematicFloat stackIndex;
        [EditorHelp("Stack Key", "Define the key of the stack.\nYou can have different machine stacks by separating them by key.", "")]
        public SchematicString key = new SchematicString();
        /// <summary>
        /// Together with randomInsert and the index, this is passed through to the stack's Add,
        /// which applies the placement rules.
        /// </summary>
        [EditorHelp("Stack Change", "Select how the machine will be added to the stack:\n- Add: The machine will be added at the end of the stack.\n- Insert: The machine will be inserted at a defined index in the stack.\n- Set: The machine will replace another machine at a defined index in the stack.\n- Random: The machine will replace another machine at a random index in the stack.\n- Last: The machine will replace the last machine in the stack.\nIf there are no machines in the stack or the defined index exceeds the number of machines, the machine will be added at the end of the stack.", "")]
        public VariableListChangeType stackChange = VariableListChangeType.Add;
        [EditorHelp("Insert Random", "Insert the machine at a random index in the stack.\nIf disabled, the machine will replace another machine at a random index in the stack.", ""),
        EditorLayout("stackChange", VariableListChangeType.Random, endCheckGroup = true)]
        public bool randomInsert = false;

        [EditorHelp("Schematic Asset", "Select the schematic asset that will be used.", ""),
        EditorInfo(separator = true, titleLabel = "Machine Settings")]
        public AssetSource<MakinomSchematicAsset> schematicAsset = new AssetSource<MakinomSchematicAsset>();
        [EditorHelp("Execution Type", "Select how the machine will be executed in the machine stack:\n- Single: The machine stack continues with the next machine after this machine finished executing.\n- Multi: The machine stack continues with the next machine immediately.\n- Blocking: Like 'Single', but additionally other 'Blocking' machines can't be executed while the machine is running.", "")]
        public MachineExecutionType executionType = MachineExecutionType.Single;
        [EditorHelp("Update Type", "Select in which frame update function the machine will be updated.", "")]
        public MachineUpdateType updateType = MachineUpdateType.Update;
        [EditorHelp("Set Priority", "Set a priority for the started machine.", "")]
        public bool setPriority = false;
        [EditorHelp("Priority", "The priority of the started machine.\nThe priority of machines decides which machine will be performed before other machines.\nMachines are sorted descending by their priority, i.e. the highest priority number will be the first machine to execute.", ""),
        EditorLayout("setPriority", true, endCheckGroup = true)]
        public int priority = 0;
        /// <summary>
        /// Resolved to an input ID once for each added machine and stored in its wrapper.
        /// </summary>
        public SchematicInputID inputID = new SchematicInputID();

        /// <summary>
        /// Each object this yields becomes the machine object of one wrapper.
        /// </summary>
        [EditorInfo(separator = true, titleLabel = "Machine Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        /// <summary>
        /// Each object this yields becomes the starting object of one wrapper, paired with every
        /// machine object.
        /// </summary>
        [EditorInfo(separator = true, titleLabel = "Starting Object")]
        public SchematicObjectSelection usedObject2 = new SchematicObjectSelection();

        public AddMachineToStackNode()
        {
        }

        /// <summary>
        /// Loads the base data, then copies the "machineObject" and "startingObject" sub-files into
        /// the two object selections when present and lets the asset source upgrade its own stored
        /// form.
        /// </summary>
        public override void SetData(DataObject data)
        {
            base.SetData(data);

            if (data.Contains<DataObject>("machineObject"))
            {
                usedObject.SetData(data.GetFile("machineObject"));
            }

            if (data.Contains<DataObject>("startingObject"))
            {
                usedObject2.SetData(data.GetFile("startingObject"));
            }

            schematicAsset.Upgrade(data, "schematicAsset");
        }

        /// <summary>
        /// Adds one wrapper per pair of non-null machine object and non-null starting object; with
        /// no schematic asset set, nothing is added and the node just continues.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            var source = schematicAsset.source;
            if (source != null)
            {
                // GetStack is called without StackExists, so what happens for a new key is up to
                // the handler.
                var key = this.key.GetValue(schematic);
                var objects = usedObject.GetObjects(schematic);
                var startingObjects = usedObject2.GetObjects(schematic);
                // Cross product: 2 machine objects and 3 starting objects add 6 wrappers, each
                // with the same change type and index; null entries in either list are skipped.
                for (int i = 0; i < objects.Count; i++)
                {
                    if (objects[i] != null)
                    {
                        for (int o = 0; o < startingObjects.Count; o++)
                        {
                            if (startingObjects[o] != null)
                            {
                                // Only this branch uses the constructor taking priority; otherwise
                                // the wrapper is built without one.
                                if (setPriority)
                                {
                                    // The float index is cast to int, truncating toward zero, so
                                    // 2.7 becomes 2; a null stackIndex gives -1.
                                    Maki.MachineHandler.GetStack(key).Add(new MachineStackWrapper(priority, source,
                                        objects[i], startingObjects[o],
                                        executionType, updateType, inputID.GetInputID(schematic)),
                                        stackChange, randomInsert, stackIndex != null ? (int)stackIndex.GetValue(schematic) : -1);
                                } else
                                {
                                    Maki.MachineHandler.GetStack(key).Add(new MachineStackWrapper(source,
                                        objects[i], startingObjects[o],
                                        executionType, updateType, inputID.GetInputID(schematic)),
                                        stackChange, randomInsert, stackIndex != null ? (int)stackIndex.GetValue(schematic) : -1);
                                }
                            }
                        }
                    }
                }

                // Both lists go back to the GameObject list pool once every wrapper is built, so
                // they must not be used after this point.
                Maki.Pooling.GameObjectLists.Add(objects);
                Maki.Pooling.GameObjectLists.Add(startingObjects);
            }

            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return key + ": " + schematicAsset;
        }

        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.machineNodeColor;
            }
        }
    }

    /// <summary>
    /// Removes one entry chosen by index, at random or from the end, and always continues with
    /// next.
    /// </summary>
    [NodeInfo("Machine/Machine Stack"),
    EditorHelp("Remove From Stack", "Removes a machine from a machine stack.\nThe machine is identified through it's index on the machine stack.", "")]
    public class RemoveFromStackNode : BaseSchematicNode
    {
        [EditorHelp("Stack Key", "Define the key of the stack.\nYou can have different machine stacks by separating them by key.", "")]
        public SchematicString key = new SchematicString();
        [EditorHelp("Stack Origin", "Select which machine stack index will be removed:\n- Index: The machine at a defined index in the machine stack.\n- Random: A random machine in the machine stack.\n- Last: The last machine in the machine stack.", "")]
        public VariableListGetType getType = VariableListGetType.Index;
        [EditorHelp("Index", "Define the index that will be used.\nThe minimum index is 0, an index exceeding the number of machines in the stack will use the last machine in the stack.", ""),
        EditorLayout("getType", VariableListGetType.Index, endCheckGroup = true)]
        public SchematicFloat stackIndex = new SchematicFloat();

        public RemoveFromStackNode()
        {
        }

        public override void Execute(Schematic schematic)
        {
            string key = this.key.GetValue(schematic);
            if (Maki.MachineHandler.StackExists(key))
            {
                // The index is computed for every get type, but Remove is given the type and
                // decides whether to use it.
                Maki.MachineHandler.GetStack(key).Remove(getType, stackIndex != null ? (int)stackIndex.GetValue(schematic) : -1);
            }
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            // Shows the index only for Index mode, e.g. "Enemies 2", and the mode name otherwise,
            // e.g. "Enemies Random".
            return key + " " + (getType == VariableListGetType.Index ? stackIndex.ToString() : getType.ToString());
        }

        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.machineNodeColor;
            }
        }
    }
}
