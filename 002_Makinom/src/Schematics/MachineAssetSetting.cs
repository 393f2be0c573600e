/*
 * Machine settings for a single schematic asset. It extends the shared base settings with the
 * execution type, the update function used, an optional priority and the schematic asset to run.
 * Like the base settings, it is plain serialized data edited through its layout attributes.
 */
using System;

namespace Makinom.Schematics
{
    [Serializable]
    public class MachineAssetSetting : BaseMachineAssetSetting
    {
        [EditorHelp("Execution Type", "Select how this machine will be executed:" +
            "\n- Single: The machine can be executed once at the same time, i.e. it can't be executed again while it's already running." +
            "\n- Multi: The machine can be executed multiple times at the same time." +
            "\n- Blocking: The machine can be executed once at the same time, other 'Blocking' machines can't be executed while this machine is running.",
            "")]
        [EditorInfo(separator = true)]
        public MachineExecutionType executionType = MachineExecutionType.Single;
        [EditorHelp("Update Type", "Select in which frame update function the machine will be updated.", "")]
        public MachineUpdateType updateType = MachineUpdateType.Normal;
        [EditorHelp("Set Priority", "Set a priority for this machine.", "")]
        public bool setPriority = false;
        /// <summary>
        /// Only shown and meant to be used when setPriority is on. Machines sort descending, so
        /// priority 10 runs before priority 2.
        /// </summary>
        [EditorHelp("Priority", "The priority of this machine." +
            "\nThe priority of machines decides which machine will be performed before other machines." +
            "\nPriority machines are sorted descending by their priority, i.e. the highest priority number will be the first machine to execute.",
            "")]
        [EditorLayout("setPriority", true, endCheckGroup = true)]
        public int priority = 0;

        /// <summary>
        /// The schematic that this machine runs. It is a plain serialized reference, unlike the
        /// base class's input ID.
        /// </summary>
        [EditorHelp("Schematic Asset", "Select the schematic asset that will be used.", "")]
        public MakinomSchematicAsset schematicAsset;

        public MachineAssetSetting()
        {

        }
    }

}
