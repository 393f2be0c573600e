using UnityEngine;
using System;
using System.Collections.Generic;

namespace Makinom.UI
{
    /// <summary>
    /// Custom cancel button setting.
    /// </summary>
    [Serializable]
    public class AddCancelButton : BaseData
    {
        /// <summary>
        /// Custom cancel button.
        /// </summary>
        [EditorInfo("Custom Cancel Button", "Define the custom cancel button that will be used.", "",
                endFoldout = true),
            EditorLayout(nameof(useCustomButton), true, endCheckGroup = true, endGroups = 2, autoInit = true)]
        public ContentButton customButton;

        /// <summary>
        /// Add cancel button setting.
        /// </summary>
        [EditorHelp("Add Cancel Button", "Select if a cancel button will be added:\n" +
            "- None: No back button will be used.\n" +
            "- First: The cancel button will be the first button in the list.\n" +
            "- Last: The cancel button will be the last button in the list.", "")]
        public AddButtonType type = AddButtonType.None;
        /// <summary>
        /// Add custom or default cancel button.
        /// </summary>
        [EditorHelp("Use Custom Cancel Button", "Use a custom cancel button instead of the " +
            "default cancel button.", ""),
        EditorLayout(nameof(type), AddButtonType.None, elseCheckGroup = true)]
        public bool useCustomButton = false;

        /// <summary>
        /// Upgrade to 'add' and 'first' setting version to 'type' setting version.
        /// </summary>
        /// <param name="data">Upgrade data.</param>
        /// <param name="add">Name of 'add' field.</param>
        /// <param name="first">Name of 'first' field.</param>
        public void DataUpgrade(DataObject data, string add, string first)
        {
            bool addBackButton = false, firstBackButton = false;

            data.Get(add, ref addBackButton);
            data.Get(first, ref firstBackButton);

            if (addBackButton)
                type = firstBackButton ? AddButtonType.First : AddButtonType.Last;
        }

        /// <summary>
        /// Cancel button not used?
        /// </summary>
        public bool None
        {
            get
            {
                return type == AddButtonType.None;
            }
        }

        /// <summary>
        /// Is it the first cancel button?
        /// </summary>
        public bool First
        {
            get
            {
                return AddButtonType.First == type;
            }
        }

        /// <summary>
        /// Is it the last cancel button?
        /// </summary>
        public bool Last
        {
            get
            {
                return AddButtonType.Last == type;
            }
        }

        /// <summary>
        /// Create the choice content.
        /// </summary>
        /// <param name="contentLayout">Content layout used (may be 'null').</param>
        public ChoiceContent GetButton(ContentLayout contentLayout)
        {
            if (contentLayout != null)
                return useCustomButton ? contentLayout.GetChoiceContent(customButton) : contentLayout.GetChoiceContent(Maki.GUI.Settings.defaultButtons.cancelButton);
            else
                return useCustomButton ? customButton.GetChoiceContent() : Maki.GUI.Settings.defaultButtons.cancelButton.GetChoiceContent();
        }

        /// <summary>
        /// Add cancel button to content and action list.
        /// </summary>
        /// <param name="contentLayout">Content layout used (may be 'null').</param>
        /// <param name="contentList">Content list.</param>
        public void AddButton(ContentLayout contentLayout, List<ChoiceContent> contentList)
        {
            if (AddButtonType.First == type)
                contentList.Insert(0, GetButton(contentLayout));
            else if (AddButtonType.Last == type)
                contentList.Add(GetButton(contentLayout));
        }

        /// <summary>
        /// Add cancel button to content and action list.
        /// Add default item as value of the action list.
        /// </summary>
        /// <param name="contentLayout">Content layout used (may be 'null').</param>
        /// <param name="contentList">Content list.</param>
        /// <param name="actionList">Action list.</param>
        public void AddButton(ContentLayout contentLayout, List<ChoiceContent> contentList,
            List<int> actionList)
        {
            if (AddButtonType.First == type)
            {
                contentList.Insert(0, GetButton(contentLayout));
                actionList.Insert(0, -1);
            }
            else if (AddButtonType.Last == type)
            {
                contentList.Add(GetButton(contentLayout));
                actionList.Add(-1);
            }
        }

        /// <summary>
        /// Add cancel button to content and action list.
        /// Sets action value to 'null'.
        /// </summary>
        /// <typeparam name="T">Value type.</typeparam>
        /// <param name="contentLayout">Content layout used (may be 'null').</param>
        /// <param name="contentList">Content list.</param>
        /// <param name="actionList">Action list.</param>
        public void AddButton<T>(ContentLayout contentLayout, List<ChoiceContent> contentList,
            List<T> actionList)
            where T : class
        {
            if (AddButtonType.First == type)
            {
                contentList.Insert(0, GetButton(contentLayout));
                actionList.Insert(0, null);
            }
            else if (AddButtonType.Last == type)
            {
                contentList.Add(GetButton(contentLayout));
                actionList.Add(null);
            }
        }

        /// <summary>
        /// Add cancel button to content and action list.
        /// </summary>
        /// <typeparam name="T">Value type.</typeparam>
        /// <param name="contentLayout">Content layout used (may be 'null').</param>
        /// <param name="contentList">Content list.</param>
        /// <param name="actionList">Action list.</param>
        /// <param name="value">The value of the button's action.</param>
        public void AddButton<T>(ContentLayout contentLayout, List<ChoiceContent> contentList,
            List<T> actionList, T value)
        {
            if (AddButtonType.First == type)
            {
                contentList.Insert(0, GetButton(contentLayout));
                actionList.Insert(0, value);
            }
            else if (AddButtonType.Last == type)
            {
                contentList.Add(GetButton(contentLayout));
                actionList.Add(value);
            }
        }
    }
}
