/*
 * Holds the shared settings for a machine asset: its type, end action, start and end delays,
 * object turning, auto stop and an optional input ID. Unity cannot store the input ID directly
 * because it is marked non-serialized. The two serialization callbacks carry it through the
 * serialized DataFile field instead. Before saving, the input ID is written into that DataFile.
 * After loading, the DataFile is turned back into an InputID and then cleared.
 */
using System;
using UnityEngine;

namespace Makinom.Schematics
{
    [Serializable]
    public class BaseMachineAssetSetting : BaseData, ISerializationCallbackReceiver
    {
        /// <summary>
        /// Serialized carrier for the input ID. It only holds data between the serialization
        /// callbacks and is null at other times.
        /// </summary>
        [SerializeField]
        DataFile serialize_inputID;

        [EditorHelp("Machine Type", "Select the type of the machine." +
            "\nThe machine type can be used to display different 'Interaction' HUDs.",
            "")]
        [EditorInfo(DataType.InputID)]
        public int machineTypeID = 0;

        [EditorHelp("Machine End Action", "Select the action that will be performed when the machine finished executing:" +
            "\n- None: Nothing happens." +
            "\n- Disable: The game object will be disabled." +
            "\n- Destroy: The game object will be destroyed.",
            "")]
        public MachineConditionFailType endAction = MachineConditionFailType.None;

        /// <summary>
        /// The layout condition names executionType, which is declared in the derived settings
        /// classes and not here.
        /// </summary>
        [EditorHelp("Stop On Destroy", "The game object's running schematic/timeline will be stopped when the machine's game object is destroyed.", "")]
        [EditorInfo(separator = true)]
        [EditorLayout("executionType", MachineExecutionType.Multi, elseCheckGroup = true, endCheckGroup = true)]
        public bool stopOnDestroy = true;

        [EditorHelp("Start Delay Time (s)", "The time in seconds before starting the machine.", "")]
        [EditorInfo("Wait Time Settings", "Optionally add delays to the start and end of the machine execution.", "", foldoutDefault = false)]
        public float startDelayTime = 0f;
        [EditorHelp("End Delay Time (s)", "The time in seconds before ending the machine.", "")]
        [EditorInfo(endFoldout = true)]
        public float endDelayTime = 0f;

        [EditorHelp("Turn Starting Object", "Turn the starting game object to face the machine's game object.", "")]
        [EditorInfo("Object Turn Settings", "Optionally turn the machine and starting game object to each other.", "", foldoutDefault = false)]
        public bool turnStartingObject = false;
        [EditorHelp("Turn Machine Object", "Turn the machine's game object to face the starting game object.", "")]
        [EditorInfo(endFoldout = true)]
        public bool turnMachineObject = false;

        [EditorHelp("Auto Stop", "Automatically stop the machine if the start requirements (e.g. game state conditions) aren't valid any longer.", "")]
        [EditorInfo("Auto Stop Machine", "Optionally stop the machine if the start requirements are no longer valid.", "", foldoutDefault = false)]
        public bool autoStop = false;
        /// <summary>
        /// Limited to 0 or more. With 0 the check runs every frame; with 0.5 it runs every half
        /// second.
        /// </summary>
        [EditorHelp("Check Time (s)", "The time in seconds between auto stop checks." +
            "\nA check time of 0 will check each frame.",
            "")]
        [EditorLimit(0f, false)]
        [EditorLayout("autoStop", true, endCheckGroup = true)]
        [EditorInfo(endFoldout = true)]
        public float autoStopCheckTime = 0f;

        /// <summary>
        /// Excluded from Unity serialization. It survives saving only through serialize_inputID and
        /// the callbacks below.
        /// </summary>
        [NonSerialized]
        [EditorInfo("Input ID", "Optionally use a different input ID.", "", endFoldout = true, foldoutDefault = false)]
        public InputID inputID = new InputID();


        public BaseMachineAssetSetting()
        {

        }

        /// <summary>
        /// Unity calls this before serializing. It copies the current input ID into the serialized
        /// DataFile, or stores null when there is no input ID.
        /// </summary>
        public virtual void OnBeforeSerialize()
        {
            if (inputID != null)
            {
                serialize_inputID = inputID.GetData().GetDataFile("timeline", false);
            }
            else
            {
                serialize_inputID = null;
            }
        }

        /// <summary>
        /// Unity calls this after deserializing. When a stored DataFile exists, it rebuilds a fresh
        /// InputID from it and then drops the DataFile. When none was stored, inputID keeps the
        /// value it already had.
        /// </summary>
        public virtual void OnAfterDeserialize()
        {
            if (serialize_inputID != null)
            {
                inputID = new InputID();
                inputID.SetData(serialize_inputID.ToDataObject());
                // The DataFile is cleared so it is never reused as stale data. The next
                // OnBeforeSerialize rebuilds it from inputID.
                serialize_inputID = null;
            }
        }
    }

}
