/*
 * Holds the button prefab, how child objects fade on state changes and an optional inactive color,
 * and loads them from stored data. The SetData override runs the base loading and then lets the
 * prefab source upgrade itself from the "prefab" key. The three-argument overload reads the prefab
 * and the fade mode from key names the caller supplies.
 */
using System;
using UnityEngine;

namespace Makinom.UI
{
    [Serializable]
    public class NewUIButtonSettings : BaseData
    {
        /// <summary>
        /// Button prefab.
        /// </summary>
        [EditorHelp("Prefab", "Select the prefab that will be used to display the buttons.", "")]
        public AssetSource<GameObject> prefab = new AssetSource<GameObject>();

        /// <summary>
        /// Button text fade mode.
        /// </summary>
        [EditorLayout(nameof(prefab), null, elseCheckGroup = true),
        EditorHelp("Fade Button Children", "Fade the color of child objects (e.g. text, image) " +
            "displaying the button's content on button state changes:\n" +
            "- None: Doesn't fade child objects.\n" +
            "- Alpha: Only fades alpha values.\n" +
            "- Color: Fades the color.", "")]
        public ChildColorFadeMode fadeMode = ChildColorFadeMode.None;
        /// <summary>
        /// Use inactive color.
        /// </summary>
        [EditorLayout(nameof(fadeMode), ChildColorFadeMode.None, elseCheckGroup = true),
        EditorHelp("Use Inactive Color", "Define an color that will be used to fade the child " +
            "objects when the button is inactive.\n" +
            "If disabled, the color of the button will be used. Please note that the button's " +
            "color only changes when using 'Color Tint' for the 'Button' component's " +
            "transition.", "")]
        public bool useInactiveColor = false;
        /// <summary>
        /// Inactive color.
        /// </summary>
        [EditorLayout(nameof(useInactiveColor), true, endCheckGroup = true, endGroups = 3),
        EditorHelp("Inactive Color", "The color used for fading the inactive button.", "")]
        public Color inactiveColor = new Color(1f, 1f, 1f, 0.5f);

        public override void SetData(DataObject data)
        {
            base.SetData(data);
            // Runs after base.SetData so the prefab source can additionally be upgraded from the
            // "prefab" key.
            prefab.Upgrade(data, "prefab");
        }

        /// <summary>
        /// Upgrade data using the given field names.
        /// </summary>
        public void SetData(DataObject data, string prefabName, string fadeName)
        {
            // Does not call base.SetData; only the prefab and fadeMode are read from the caller's
            // keys, and the other fields keep their current values.
            prefab.Upgrade(data, prefabName);
            data.Get(fadeName, ref fadeMode);
        }
    }
}
