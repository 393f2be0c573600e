using Makinom.Behaviours;
using System;
using UnityEngine;

namespace Makinom.Schematics
{
    /// <summary>
    /// Application start settings.
    /// </summary>
    [Serializable]
    public class ApplicationMachineStartSetting : BaseMachineStartSetting
    {
        /// <summary>
        /// Starts when the application gains focus (OnApplicationFocus true).
        /// </summary>
        [EditorHelp("Focus Gained", "Starts when the application gets focus (OnApplicationFocus true).")]
        [EditorInfo(titleLabel = "Start Types")]
        public bool isFocusGained = false;

        /// <summary>
        /// Starts when the application loses focus (OnApplicationFocus false).
        /// </summary>
        [EditorHelp("Focus Lost", "Starts when the application loses focus (OnApplicationFocus false).")]
        public bool isFocusLost = false;

        /// <summary>
        /// Starts when the application is being paused (OnApplicationPause true).
        /// </summary>
        [EditorHelp("Paused", "Starts when the application is paused (OnApplicationPause true).")]
        public bool isPaused = false;

        /// <summary>
        /// Starts when the application gets unpaused (OnApplicationPause false).
        /// </summary>
        [EditorHelp("Unpaused", "Starts when the application is unpaused (OnApplicationPause false).")]
        public bool isUnpaused = false;

        /// <summary>
        /// Starts when the application is being closed (OnApplicationQuit).
        /// </summary>
        [EditorHelp("Quit", "Starts before the application is closed (OnApplicationQuit).")]
        public bool isQuit = false;
    }
}
