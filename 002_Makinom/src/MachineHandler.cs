/*
 * Keeps one shared registry of scripted machines, split into plain and priority lists for each of
 * the update, late update and fixed update phases, and ticks a phase's lists when that phase's
 * tick method is called. Add and AddPriority choose the list from the schematic's UpdateType. A
 * phase's priority list is re-sorted at its next tick only after something has been added to it. A
 * block counter raises state-change events through MakiCore when it crosses between zero and
 * non-zero, and named execution stacks are created on first request and stopped before they are
 * removed.
 */
using System.Collections.Generic;
using UnityEngine;
using Makinom.Schematics;

namespace Makinom
{
    /// <summary>
    /// All callers reach one instance through Instance because the constructor is private, so they
    /// all share the same lists, block count and stacks.
    /// </summary>
    public sealed class MachineHandler
    {
        // Setup for singleton algorithm. This prevents multi-threaded issues that arise from regular singletons
        private static MachineHandler instance;
        /// <summary>
        /// The lock is taken only while no instance exists yet, so later reads of Instance skip
        /// locking.
        /// </summary>
        private static readonly object instanceLock = new object();

        /// <summary>
        /// Number of outstanding blocks, kept at zero or above by SetBlock.
        /// </summary>
        private int blockingCount = 0;

        private List<CoreSchematic> machines = new List<CoreSchematic>();
        /// <summary>
        /// Machines ticked before the plain list of the same phase, in the order the sorter gives.
        /// </summary>
        private List<CoreSchematic> priorityMachines = new List<CoreSchematic>();
        /// <summary>
        /// Set by AddPriority so that the next Tick sorts priorityMachines once instead of every
        /// frame.
        /// </summary>
        private bool priorityChanged = false;

        private List<CoreSchematic> lateMachines = new List<CoreSchematic>();
        private List<CoreSchematic> latePriorityMachines = new List<CoreSchematic>();
        private bool latePriorityChanged = false;

        private List<CoreSchematic> fixedMachines = new List<CoreSchematic>();
        private List<CoreSchematic> fixedPriorityMachines = new List<CoreSchematic>();
        private bool fixedPriorityChanged = false;

        /// <summary>
        /// Execution stacks by key; GetStack adds an entry for any key it has not seen.
        /// </summary>
        private Dictionary<string, MachineStack> stack = new Dictionary<string, MachineStack>();

        private MachineHandler()
        {
            // A second construction logs an error and leaves the first instance in place.
            if (instance != null)
            {
                Debug.LogError("You can't create two instances of MachineHandler!");
                return;
            }

            instance = this;
        }

        public static MachineHandler Instance
        {
            get
            {
                // Singleton algorithm
                if (instance == null)
                {
                    lock (instanceLock)
                    {
                        if (instance == null)
                        {
                            // The constructor stores itself in instance, so the result of new need
                            // not be kept.
                            new MachineHandler();
                        }
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// Total across all six lists; a schematic added through both Add and AddPriority is
        /// counted twice.
        /// </summary>
        public int Count { get { return machines.Count + lateMachines.Count + fixedMachines.Count + priorityMachines.Count + latePriorityMachines.Count + fixedPriorityMachines.Count; } }

        public int NonPriorityCount { get { return machines.Count + lateMachines.Count + fixedMachines.Count; } }

        public int PriorityCount { get { return priorityMachines.Count + latePriorityMachines.Count + fixedPriorityMachines.Count; } }

        /// <summary>
        /// Resets all blocking
        /// </summary>
        public void ResetBlock()
        {
            // Fires CompilerUnBlocked only if a block was active, then drops every outstanding
            // block at once, whatever the count.
            if (IsBlocked)
            {
                MakiCore.Instance.FireStateChange(GameStateChangeType.CompilerUnBlocked);
            }
            blockingCount = 0;
        }

        /// <summary>
        /// Indicates if machines are blocking or not
        /// </summary>
        public bool IsBlocked { get { return blockingCount > 0; } }

        /// <summary>
        /// Blocks machines from ticking. Using a count instead of single boolean keeps the blocks from interfering with another
        /// </summary>
        public void SetBlock(int add)
        {
            // The state before the change is kept so that an event fires only when the count
            // crosses zero. Example: from 0, SetBlock(1) fires CompilerBlocked; a second
            // SetBlock(1) makes 2 with no event; SetBlock(-5) clamps to 0 and fires
            // CompilerUnBlocked once.
            bool temp = IsBlocked;

            blockingCount += add;
            if (blockingCount < 0) { blockingCount = 0; }

            if (temp != IsBlocked)
            {
                MakiCore.Instance.FireStateChange(IsBlocked ? GameStateChangeType.CompilerBlocked : GameStateChangeType.CompilerUnBlocked);
            }
        }

        /// <summary>
        /// Returns a copy, so callers can walk it while machines are added to or removed from the
        /// live list.
        /// </summary>
        public List<CoreSchematic> GetUpdateMachines()
        {
            return new List<CoreSchematic>(machines);
        }

        public List<CoreSchematic> GetPriorityUpdateMachines()
        {
            return new List<CoreSchematic>(priorityMachines);
        }

        public List<CoreSchematic> GetLateUpdateMachines()
        {
            return new List<CoreSchematic>(lateMachines);
        }

        public List<CoreSchematic> GetPriorityLateUpdateMachines()
        {
            return new List<CoreSchematic>(latePriorityMachines);
        }

        public List<CoreSchematic> GetFixedUpdateMachines()
        {
            return new List<CoreSchematic>(fixedMachines);
        }

        public List<CoreSchematic> GetPriorityFixedUpdateMachines()
        {
            return new List<CoreSchematic>(fixedPriorityMachines);
        }

        public void Add(CoreSchematic schematic)
        {
            // Any UpdateType other than Late or Fixed goes to the per-frame list.
            if (MachineUpdateType.Late == schematic.UpdateType)
            {
                lateMachines.Add(schematic);
            }
            else if (MachineUpdateType.Fixed == schematic.UpdateType)
            {
                fixedMachines.Add(schematic);
            }
            else
            {
                machines.Add(schematic);
            }
        }

        public void Remove(CoreSchematic schematic)
        {
            // The list is chosen from UpdateType again, so the schematic must have the same
            // UpdateType it had when added, or it is not found and stays registered.
            if (MachineUpdateType.Late == schematic.UpdateType)
            {
                lateMachines.Remove(schematic);
            }
            else if (MachineUpdateType.Fixed == schematic.UpdateType)
            {
                fixedMachines.Remove(schematic);
            }
            else
            {
                machines.Remove(schematic);
            }
        }

        public void AddPriority(CoreSchematic schematic)
        {
            if (MachineUpdateType.Late == schematic.UpdateType)
            {
                latePriorityMachines.Add(schematic);
                latePriorityChanged = true;
            }
            else if (MachineUpdateType.Fixed == schematic.UpdateType)
            {
                fixedPriorityMachines.Add(schematic);
                fixedPriorityChanged = true;
            }
            else
            {
                priorityMachines.Add(schematic);
                priorityChanged = true;
            }
        }

        public void RemovePriority(CoreSchematic schematic)
        {
            // No resort flag is set here because removing from a List keeps the remaining order,
            // so a sorted list stays sorted.
            if (MachineUpdateType.Late == schematic.UpdateType)
            {
                latePriorityMachines.Remove(schematic);
            }
            else if (MachineUpdateType.Fixed == schematic.UpdateType)
            {
                fixedPriorityMachines.Remove(schematic);
            }
            else
            {
                priorityMachines.Remove(schematic);
            }
        }

        /// <summary>
        /// Runs the per-frame phase: priority machines first, then plain ones.
        /// </summary>
        public void Tick()
        {
            // Prioritize!
            if (priorityChanged)
            {
                priorityChanged = false;
                // Sorts only after an addition since the last tick, with a new sorter instance for
                // each sort.
                priorityMachines.Sort(new MachinePrioritySorter());
            }

            // Update the priority machines
            TickAll(priorityMachines);

            // Update ALL the machines!
            TickAll(machines);
        }

        /// <summary>
        /// Same order as Tick, applied to the late update lists.
        /// </summary>
        public void LateTick()
        {
            // Prioritize!
            if (latePriorityChanged)
            {
                latePriorityChanged = false;
                latePriorityMachines.Sort(new MachinePrioritySorter());
            }

            // Update the priority machines
            TickAll(latePriorityMachines);

            // Update ALL the machines!
            TickAll(lateMachines);
        }

        /// <summary>
        /// Same order as Tick, applied to the fixed update lists.
        /// </summary>
        public void FixedTick()
        {
            // Prioritize!
            if (fixedPriorityChanged)
            {
                fixedPriorityChanged = false;
                fixedPriorityMachines.Sort(new MachinePrioritySorter());
            }

            // Update the priority machines
            TickAll(fixedPriorityMachines);

            // Update ALL the machines!
            TickAll(fixedMachines);
        }

        /// <summary>
        /// Ticks the machines of a list in order. Count is read on every pass, so a machine appended
        /// to the list during a tick is ticked in the same pass; a machine that ended left the list,
        /// and the one now at its place ticks next.
        /// </summary>
        private static void TickAll(List<CoreSchematic> list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                CoreSchematic machine = list[i];
                machine.Tick();
                if (i < list.Count && list[i] != machine)
                {
                    i--;
                }
            }
        }

        public bool StackExists(string key)
        {
            return stack.ContainsKey(key);
        }

        /// <summary>
        /// Returns the stack for key, creating and registering an empty one on first use.
        /// </summary>
        public MachineStack GetStack(string key)
        {
            MachineStack temp;
            if (!stack.TryGetValue(key, out temp))
            {
                temp = new MachineStack();
                stack.Add(key, temp);
            }
            return temp;
        }
        public void RemoveStack(string key)
        {
            MachineStack temp;
            if (stack.TryGetValue(key, out temp))
            {
                // A running stack is stopped before it leaves the dictionary; an unknown key does
                // nothing.
                if (temp.Executing)
                {
                    temp.Stop(true);
                }
                stack.Remove(key);
            }
        }
    }
}
