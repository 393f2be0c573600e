using Makinom.Behaviours;
using Makinom.Networking;
using System;
using UnityEngine;

namespace Makinom.Schematics
{
    /// <summary>
    /// Automatic start settings.
    /// </summary>
    [Serializable]
    public class AutoMachineStartSetting : BaseMachineStartSetting
    {
        public bool IsStartCheck
        {
            get { return isStart || isEnable || isLevelWasLoaded; }
        }

        /// <summary>
        /// Starts the machine when the game object is added to the scene (Start).
        /// </summary>
        [EditorHelp("Start", "Starts when the game object/component is added to the scene (Start).")]
        [EditorInfo(titleLabel = "Start Types")]
        public bool isStart = false;

        /// <summary>
        /// Starts the machine when the game object gets enabled (OnEnable).
        /// </summary>
        [EditorHelp("Enable", "Starts when the game object/component is enabled (OnEnable).")]
        public bool isEnable = false;

        /// <summary>
        /// Starts the machine when the game object gets disabled (OnDisable).
        /// </summary>
        [EditorHelp("Disable", "Starts when the game object/component is disabled (OnDisable).")]
        public bool isDisable = false;

        /// <summary>
        /// Starts the machine when the game object is destroyed (OnDestroy).
        /// </summary>
        [EditorHelp("Destroy", "Starts when the game object/component is destroyed (OnDestroy).")]
        public bool isDestroy = false;

        /// <summary>
        /// Starts the machine when a level was loaded (SceneManager.sceneLoaded).
        /// </summary>
        [EditorHelp("Level Was Loaded", "Starts when a new scene was loaded (SceneManager.sceneLoaded).")]
        public bool isLevelWasLoaded = false;

        /// <summary>
        /// Starts the machine when it is destroyed by the server (OnNetworkDestroy).
        /// </summary>
        [EditorHelp("Network Destroy", "Starts when the game object is destroyed by the server (OnNetworkDestroy).")]
        [EditorInfo(separator = true, titleLabel = "UNET Start Types")]
        public bool isNetworkDestroy = false;

        /// <summary>
        /// Starts when authority is set (OnStartAuthority).
        /// </summary>
        [EditorHelp("Start Authority", "Starts when the game object has authority, based on context and the 'Local Player Authority' value on the 'NetworkIdentity' (OnStartAuthority).\nThis is called after OnStartServer and OnStartClient.")]
        public bool isStartAuthority = false;

        /// <summary>
        /// Starts when the client connects to a server (OnStartClient).
        /// </summary>
        [EditorHelp("Start Client", "Starts when the client connects to a server (OnStartClient).")]
        public bool isStartClient = false;

        /// <summary>
        /// Starts when the player object for the local player is set up (OnStartLocalPlayer).
        /// </summary>
        [EditorHelp("Start Local Player", "Starts when the game object is added to the scene as local player (OnStartLocalPlayer).")]
        public bool isStartLocalPlayer = false;

        /// <summary>
        /// Starts when the server starts listening for UNET connections (OnStartServer).
        /// </summary>
        [EditorHelp("Start Server", "Starts when the server starts listening (OnStartServer).")]
        public bool isStartServer = false;

        /// <summary>
        /// This delay will be used to start after the delayed time has passed. This will not delay triggering the start in any other way.
        /// </summary>
        [EditorHelp("Start Delay (s)", "The time in seconds before trying the start.\nI.e. the delay will be before checking the start conditions.")]
        [EditorLayout(new string[] { "isStart", "isEnable", "isLevelWasLoaded", "isStartAuthority", "isStartClient", "isStartLocalPlayer", "isStartServer" }, new object[] { true, true, true, true, true, true, true }, needed = Needed.OneValid)]
        [EditorInfo(separator = true)]
        [EditorLimit(0)]
        public float autoStartDelay = 0f;

        /// <summary>
        /// Repeat execution.
        /// </summary>
        [EditorHelp("Repeat Execution", "Repeat the machine's execution after it finished or the start conditions failed.")]
        public bool repeatExecution = false;

        /// <summary>
        /// Delay repeat execution of the machine.
        /// </summary>
        [EditorHelp("Repeat Delay (s)", "The time in seconds before repeating the machine's start.")]
        [EditorLayout("repeatExecution", true, endCheckGroup = true, endGroups = 2)]
        [EditorLimit(0)]
        public float repeatDelay = 0f;
    }
}
