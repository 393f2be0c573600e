using System;
using System.Collections.Generic;
using UnityEngine;
using Makinom;
using Makinom.Schematics;

namespace Makinom
{
	/// <summary>
	/// Machine handler. Contains and handles all Machines (update, late Update, fixed Update)
	/// </summary>
	public sealed class MachineHandler
    {
        #region Singleton

        ///<summary>
        ///Retrieves the MachineHandler instance. if none exists yet, an instance is generated.
        ///</summary>
        private static MachineHandler instance;
        public static MachineHandler Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (instanceLock)
                    {
                        if (instance == null)
                        {
                            new MachineHandler();
                        }
                    }
                }

                return instance;
            }
        }
            
        private static object instanceLock = new object();

        /// <summary>
        /// Private Constructor as this is a singleton
        /// </summary>
        private MachineHandler()
        {
            if (instance != null)
                Debug.LogError("You can't create two instances of MachineHandler!");
            else
                instance = this;
        }

        #endregion Singleton

        public int Count { get { return machines.Count + lateMachines.Count + fixedMachines.Count
                 + priorityMachines.Count + latePriorityMachines.Count + fixedPriorityMachines.Count; } }

        public int NonPriorityCount { get { return machines.Count + lateMachines.Count + fixedMachines.Count; } }
        public int PriorityCount { get { return priorityMachines.Count + latePriorityMachines.Count +
                 fixedPriorityMachines.Count; } }

        /*
         * BLOCKING
         */

        private int blockingCount = 0;

        // Resets the block.
        // Since this process is not speed relevant, the change state update is done here
        public void ResetBlock()
        {
            if (IsBlocked)
                MakiCore.Instance.FireStateChange(GameStateChangeType.EndBlockingMachine);

            blockingCount = 0;
        }

        #region Input

        ///<summary>
        ///if this flag is set to true, the game is currently interupt by blocking machines.
        ///</summary>
        public bool IsBlocked
        {
            get { return blockingCount>0; }
        }

        // By calling SetBlock, the blocking state of the core hub machine handler is updated.
        // If the game has reached a change of state because of this (block/unblock), the change state message will be sent out.
        public void SetBlock(int add)
        {
            bool wasBlocked = IsBlocked;

            blockingCount = blockingCount + add;
            if (blockingCount < 0)
                blockingCount = 0;

            if (!(wasBlocked == IsBlocked))
            {
                MakiCore.Instance.FireStateChange(IsBlocked ? GameStateChangeType.StartBlockingMachine :
                    GameStateChangeType.EndBlockingMachine);
            }
        }

        #endregion

        #region Getter

        ///<summary>
        ///machines contains the reference to all machines that receives update calls from this MachineHandler
        /// machines get updated within one frame without specific order on calltime.
        ///</summary>
        private List<CoreSchematic> machines = new List<CoreSchematic>();

        ///<summary>
        /// priorityMachines contains the reference to all machines that receives an update call from this MachineHandler.
        /// priorityMachines will get updated before the other machines and sorted by their priority.
        ///</summary>
        private List<CoreSchematic> priorityMachines = new List<CoreSchematic>();
        bool priorityChanged = false;

        // List containing the machines with the UpdateType LateUpdate
        // (see machines for determining the update call time)
        private List<CoreSchematic> lateMachines = new List<CoreSchematic>();
        private List<CoreSchematic> latePriorityMachines = new List<CoreSchematic>();
        bool latePriorityChanged = false;

        // List containing the machines with the UpdateType FixedUpdate
        // (see machines for determining the update call time)
        private List<CoreSchematic> fixedMachines = new List<CoreSchematic>();
        private List<CoreSchematic> fixedPriorityMachines = new List<CoreSchematic>();
        bool fixedPriorityChanged = false;

        /// <summary>
        /// Return all machines updated with 'MachineHandler.Tick'.
        /// Like all updates, they get updated each frame.
        /// </summary>
        /// <returns>The update machines.</returns>
        public List<CoreSchematic> GetUpdateMachines()
        {
            List<CoreSchematic> list = new List<CoreSchematic>(machines);

            return list;
        }

        /// <summary>
        /// Returns all machines updated with 'MachineHandler.Tick' that are prioritized.
        /// In case you need the non priority machines for some reason, 
        /// call _GetUpdateMachines_ and remove the priority machines.
        /// </summary>
        /// <returns>The priority update machines.</returns>
        public List<CoreSchematic> GetPriorityUpdateMachines()
        {
            List<CoreSchematic> list = new List<CoreSchematic>(priorityMachines);

            return list;
        }

        /// <summary>
        /// Return all machines updated with 'MachineHandler.LateTick'.
        /// Like all late updates, they get updated each frame.
        /// </summary>
        /// <returns>The late update machines.</returns>
        public List<CoreSchematic> GetLateUpdateMachines()
        {
            List<CoreSchematic> list = new List<CoreSchematic>(lateMachines);

            return list;
        }

        /// <summary>
        /// Returns all machines updated with 'MachineHandler.LateTick' that are prioritized.
        /// In case you need the non priority machines for some reason, 
        /// call _GetLateUpdateMachines_ and remove the priority machines.
        /// </summary>
        /// <returns>The priority late update machines.</returns>
        public List<CoreSchematic> GetPriorityLateUpdateMachines()
        {
            List<CoreSchematic> list = new List<CoreSchematic>(latePriorityMachines);

            return list;
        }

        /// <summary>
        /// Return all machines updated with 'MachineHandler.FixedTick'.
        /// Like all fixed updates, they get updated every fixed time step.
        /// </summary>
        /// <returns>The fixed update machines.</returns>
        public List<CoreSchematic> GetFixedUpdateMachines()
        {
            List<CoreSchematic> list = new List<CoreSchematic>(fixedMachines);

            return list;
        }

        /// <summary>
        /// Returns all machines updated with 'MachineHandler.FixedTick' that are prioritized.
        /// In case you need the non priority machines for some reason, 
        /// call _GetFixedUpdateMachines_ and remove the priority machines.
        /// </summary>
        /// <returns>The priority fixed update machines.</returns>
        public List<CoreSchematic> GetPriorityFixedUpdateMachines()
        {
            List<CoreSchematic> list = new List<CoreSchematic>(fixedPriorityMachines);

            return list;
        }

        #endregion

        /*
         * ADD METHOD
         */

        #region Add/Remove Schematic

        ///<summary>
        /// Add-method determines which list the schematic should be added to by its updateType
        ///</summary>
        public void Add(CoreSchematic schematic)
        {
            if (MachineUpdateType.LateUpdate == schematic.UpdateType)
                lateMachines.Add(schematic);
            else if (MachineUpdateType.FixedUpdate == schematic.UpdateType)
                fixedMachines.Add(schematic);
            else
                machines.Add(schematic);
        }

        ///<summary>
        ///Remove-Method determines which list the schematic should be removed from by its updateType
        ///</summary>
        public void Remove(CoreSchematic schematic)
        {
            if (MachineUpdateType.LateUpdate == schematic.UpdateType)
                lateMachines.Remove(schematic);
            else if (MachineUpdateType.FixedUpdate == schematic.UpdateType)
                fixedMachines.Remove(schematic);
            else
                machines.Remove(schematic);
        }

        ///<summary>
        /// AddPriorty-method determines which list the schematic should be added to by its updateType
        ///</summary>
        public void AddPriority(CoreSchematic schematic)
        {
            if (MachineUpdateType.LateUpdate == schematic.UpdateType)
            {
                latePriorityMachines.Add(schematic);
                latePriorityChanged = true;
            }
            else if (MachineUpdateType.FixedUpdate == schematic.UpdateType)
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

        ///<summary>
        /// Remove-Priority Method determines which list the schematic should be removed from by its updateType
        ///</summary>
        public void RemovePriority(CoreSchematic schematic)
        {
            if (MachineUpdateType.LateUpdate == schematic.UpdateType)
                latePriorityMachines.Remove(schematic);
            else if (MachineUpdateType.FixedUpdate == schematic.UpdateType)
                fixedPriorityMachines.Remove(schematic);
            else
                priorityMachines.Remove(schematic);
        }

        #endregion

        #region Update Methods

        /// <summary>
        /// Tick(update) method calls each machines _Tick_-method.
        /// </summary>
        public void Tick()
        {
            if (priorityChanged)
            {
                priorityChanged = false;
                priorityMachines.Sort(new MachinePrioritySorter());
            }

            for (int i = 0; i < priorityMachines.Count; ++i)
                priorityMachines[i].Tick();

            for (int i = 0; i < machines.Count; ++i)
                machines[i].Tick();
        }

        /// <summary>
        /// LateTick(update) method calls each late machines _Tick_-method.
        /// </summary>
        public void LateTick()
        {
            if (latePriorityChanged)
            {
                latePriorityChanged = false;
                latePriorityMachines.Sort(new MachinePrioritySorter());
            }

            for (int i = 0; i < latePriorityMachines.Count; ++i)
                latePriorityMachines[i].Tick();

            for (int i = 0; i < lateMachines.Count; ++i)
                lateMachines[i].Tick();
        }

        /// <summary>
        /// FixedTick(fixed update) method calls each fixed machines _Tick_-method.
        /// </summary>
        public void FixedTick()
        {
            if (fixedPriorityChanged)
            {
                fixedPriorityChanged = false;
                fixedPriorityMachines.Sort(new MachinePrioritySorter());
            }

            for (int i = 0; i < fixedPriorityMachines.Count; ++i)
                fixedPriorityMachines[i].Tick();

            for (int i = 0; i < fixedMachines.Count; ++i)
                fixedMachines[i].Tick();
        }

        #endregion
    }
} // Namespace Makinom
