/*
 * Starts machines from a timeline event by resolving machine objects and starting objects through
 * the given DataCall, then launching one machine per non-null pair. The type field picks which of
 * three branches runs: a fresh instance of a schematic asset, the tagged machine components under
 * each machine object, or a global machine looked up by ID. Nothing starts unless both object
 * lists hold at least one entry.
 */
using System.Collections.Generic;
using UnityEngine;
using Makinom.Behaviours;

namespace Makinom.Schematics
{
    [System.Serializable]
    public class TimelineEvent : BaseData
    {
        [EditorHelp("Schematic Asset", "Select the schematic asset that will be used.")]
        [EditorInfo(separator = true, titleLabel = "Schematic Settings")]
        [EditorLayout("type", TimelineEventType.Schematic)]
        public MakinomSchematicAsset schematicAsset;

        /// <summary>
        /// Start checks this value to choose its branch, and that branch reads only its own
        /// settings; schematicAsset, for example, is ignored unless this is Schematic.
        /// </summary>
        [EditorHelp("Type", "Select the type of this event:" +
            "\n- Schematic: A new machine using a defined schematic will be started, using selected game objects as machine object and starting object." +
            "\n- Tagged Machine: A tagged machine will be started on a game object." +
            "\n- Global Machine: A global machine will be started.")]
        public TimelineEventType type = TimelineEventType.Schematic;

        /// <summary>
        /// The Schematic branch assigns the handler passed to Start to each new instance, and the
        /// TaggedMachine branch passes it on or passes null; the GlobalMachine branch never reads
        /// this flag.
        /// </summary>
        [EditorHelp("Set Start Variables", "Use the timeline's machine component start variables when starting the machine.")]
        [EditorInfo(separator = true)]
        [EditorLayout(new string[] { "type", "type" },
            new object[] { TimelineEventType.Schematic, TimelineEventType.TaggedMachine },
            needed = Needed.OR, endCheckGroup = true)]
        public bool setStartVariables = false;

        [EditorInfo(separator = true, titleLabel = "Machine Object")]
        public TimelineObject machineObject = new TimelineObject();

        [EditorInfo(separator = true, titleLabel = "Starting Object")]
        public TimelineObject startingObject = new TimelineObject();

        [EditorHelp("Update Type", "Select in which frame update function the machine will be updated.")]
        public MachineUpdateType updateType = MachineUpdateType.Update;

        /// <summary>
        /// When false, the Schematic branch calls the PlaySchematic overload without a priority, so
        /// priority is not used at all.
        /// </summary>
        [EditorHelp("Set Priority", "Set a priority for the started machine.")]
        public bool setPriority = false;

        [EditorHelp("Priority", "The priority of the started machine." +
            "\nThe priority of machines decides which machine will be performed before other machines." +
            "\nMachines are sorted descending by their priority, i.e. the highest priority number will be the first machine to execute.")]
        [EditorLayout("setPriority", true, endCheckGroup = true, endGroups = 2)]
        public int priority = 0;

        /// <summary>
        /// Passed with the tag array to every StartTag call, so all matching tagged machines on a
        /// component use the same rule.
        /// </summary>
        [EditorHelp("Needed", "Either all or only one of the tags must match.")]
        [EditorInfo(isEnumToolbar = true, toolbarWidth = 75, separator = true, titleLabel = "Tag Settings")]
        [EditorLayout("type", TimelineEventType.TaggedMachine)]
        public Needed needed = Needed.OR;

        [EditorHelp("Tag", "Define the tag that will be used to start tagged machines." +
            "\nIf the tags of the machine match this tag (and it's variable conditions are valid), it will be started.")]
        [EditorArray(false, "Add Tag", "Adds a tag that will be used to start tagged machines.", "",
            "Remove", "Removes this tag.", "", isHorizontal = true)]
        [EditorLayout(endCheckGroup = true)]
        public string[] tag = new string[0];

        /// <summary>
        /// Looked up through Maki.GlobalMachines.Get once per object pair inside Start.
        /// </summary>
        [EditorHelp("Global Machine", "Select the global machine that will be called.")]
        [EditorInfo(DataType.GlobalMachines, separator = true, titleLabel = "Global Machine Settings")]
        [EditorLayout("type", TimelineEventType.GlobalMachine, endCheckGroup = true)]
        public int globalMachineID = 0;

        /// <summary>
        /// Both object lists are built from the same call before any branch runs, and call.inputID
        /// goes to every started schematic.
        /// </summary>
        public void Start(DataCall call, VariableHandler startVariables)
        {
            List<GameObject> machineObjects = machineObject.GetObjects(call);
            List<GameObject> startingObjects = startingObject.GetObjects(call);
            // If either list is empty, the event does nothing, even when the other list has
            // objects.
            if (machineObjects.Count > 0 && startingObjects.Count > 0)
            {
                if (type == TimelineEventType.Schematic)
                {
                    if (schematicAsset != null)
                    {
                        // Every machine object is paired with every starting object: 2 machine
                        // objects and 3 starting objects give 6 PlaySchematic calls, while null
                        // entries are skipped and do not count.
                        for (int i = 0; i < machineObjects.Count; ++i)
                        {
                            if (machineObjects[i] != null)
                            {
                                for (int j = 0; j < startingObjects.Count; ++j)
                                {
                                    if (startingObjects[j] != null)
                                    {
                                        // A new Schematic is built from the asset for each pair,
                                        // so the pairs do not share one instance.
                                        Schematic schematicInstance = new Schematic(schematicAsset);
                                        if (setStartVariables)
                                            schematicInstance.Variables = startVariables;
                                        // The two PlaySchematic calls differ only in the leading
                                        // priority argument.
                                        if (setPriority)
                                            schematicInstance.PlaySchematic(priority, null, machineObjects[i], startingObjects[j], false, updateType, call.inputID);
                                        else
                                            schematicInstance.PlaySchematic(null, machineObjects[i], startingObjects[j], false, updateType, call.inputID);
                                    }
                                }
                            }
                        }
                    }
                }
                else if (type == TimelineEventType.TaggedMachine)
                {
                    for (int i = 0; i < machineObjects.Count; ++i)
                    {
                        if (machineObjects[i] != null)
                        {
                            // Unity's GetComponentsInChildren also covers the object's own
                            // components. With 2 machine objects holding 2 enabled components each
                            // and 3 starting objects, StartTag runs 12 times.
                            TaggedMachineComponent[] tmcs = machineObjects[i].GetComponentsInChildren<TaggedMachineComponent>();
                            if (tmcs != null)
                            {
                                for (int j = 0; j < tmcs.Length; ++j)
                                {
                                    // Disabled components are skipped and get no StartTag call for
                                    // any starting object.
                                    if (tmcs[j] != null && tmcs[j].enabled)
                                    {
                                        for (int k = 0; k < startingObjects.Count; ++k)
                                        {
                                            if (startingObjects[k] != null)
                                            {
                                                tmcs[j].StartTag(startingObjects[k], tag, needed, setStartVariables ? startVariables : null, null);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else if (type == TimelineEventType.GlobalMachine)
                {
                    // The global machine is fetched and called once per non-null pair, so 2
                    // machine objects and 2 starting objects call it 4 times.
                    for (int i = 0; i < machineObjects.Count; ++i)
                    {
                        if (machineObjects[i] != null)
                        {
                            for (int j = 0; j < startingObjects.Count; ++j)
                            {
                                if (startingObjects[j] != null)
                                {
                                    Maki.GlobalMachines.Get(globalMachineID).Call(machineObjects[i], startingObjects[j], null);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
