/*
 * Holds a switchable settings object for an interaction HUD element, chosen by the class name in
 * type, and passes registration, label creation and editor checks on to it. The two label methods
 * take the interaction component, which goes straight through to the settings; CreateLabelsEditor
 * is the variant for editor display and needs no data call. Type and settings are kept describing
 * the same class: EditorAutoSetup replaces the settings when they differ and carries their data
 * over, and EditorTypeChangeCheck updates type from the settings. SetData turns a stored integer
 * type index into a class name and fills the settings from the flat data when no nested settings
 * entry exists.
 */
using System;
using System.Collections.Generic;
using Makinom;
using Makinom.Behaviours;
using UnityEngine;

namespace Makinom.UI
{
    /// <summary>
    /// Defines an interaction HUD for a menu, main widget or overlay widget.
    /// </summary>
    public class InteractionHUDElement : BaseHUDElement
    {
        /// <summary>
        /// The type of this interaction HUD element.
        /// </summary>
        [EditorHelp("Element Type", "Select the type of this interaction HUD element:")]
        [EditorInfo(settingBaseType = typeof(BaseInteractionHUDElementSetting), settingAutoSetup = "settings")]
        public String type = typeof(TextInteractionHUDElementSetting).ToString();

        /// <summary>
        /// The interaction HUD element's type settings.
        /// </summary>
        [EditorInfo(separator = true)]
        public BaseInteractionHUDElementSetting settings = new TextInteractionHUDElementSetting();

        /// <summary>
        /// Sets the data object of this interaction HUD element.
        /// </summary>
        /// <param name="data">Data object with type and settings.</param>
        public override void SetData(DataObject data)
        {
            base.SetData(data);
            // A stored integer type is translated to a class name: 0 text, 1 value bar, 2 image.
            // Other numbers keep the current type.
            if (data.Contains<int>("type"))
            {
                int typeIndex = 0;
                data.Get<int>("type", ref typeIndex);
                if (typeIndex == 0)
                {
                    type = typeof(TextInteractionHUDElementSetting).ToString();
                }
                else if (typeIndex == 1)
                {
                    type = typeof(ValueBarInteractionHUDElementSetting).ToString();
                }
                else if (typeIndex == 2)
                {
                    type = typeof(ImageInteractionHUDElementSetting).ToString();
                }
            }
            // When no nested "settings" object exists, the setting values live in this element's
            // data itself, so the settings are rebuilt for the mapped type before reading from it.
            if (!data.Contains<DataObject>("settings"))
            {
                EditorAutoSetup("settings");
                settings.SetData(data);
            }
        }

        /// <summary>
        /// Checks the settings for its type and corrects them if necessary.
        /// </summary>
        /// <param name="fieldName">Unused field.</param>
        public override void EditorAutoSetup(String fieldName)
        {
            // Settings that already match type are left untouched, along with their values.
            if (!settings.IsType(type))
            {
                //switch the setting to another
                DataObject data = settings.GetData();
                // The data of the old settings, taken just above, is passed to the new instance so
                // fields both classes share are kept. Reflection builds the instance from the name
                // and only accepts a BaseInteractionHUDElementSetting.
                object obj = ReflectionTypeHandler.Instance.CreateInstance(type, typeof(BaseInteractionHUDElementSetting));
                if (obj is BaseInteractionHUDElementSetting)
                {
                    settings = obj as BaseInteractionHUDElementSetting;
                    settings.SetData(data);
                }
                else
                {
                    // For a name that yields no suitable class, the text setting takes over and
                    // type is reset to match it.
                    settings = new TextInteractionHUDElementSetting();
                    settings.SetData(data);
                    type = settings.GetType().ToString();
                }
            }
        }

        /// <summary>
        /// Registers itself and all nested objects for change notifications to be able to refresh this interactionn HUD element upon a change.
        /// </summary>
        /// <param name="refresh">The function to execute if some changes have been made to the instance.</param>
        /// <param name="call">Data call object.</param>
        /// <param name="unregisterList">The method fills up the given unregister list for unregistering later, because otherwise the objects won't be freed.</param>
        /// <param name="isTimeUpdate">Whether a time update is needed (e.g. clock, timer, stop watch).</param>
        public override void RegisterChanges(NotifyChanged refresh, DataCall call, ref List<VariableHandler> unregisterList, ref bool isTimeUpdate)
        {
            // The base element registers first, then the settings, sharing one unregister list and
            // one time-update flag.
            base.RegisterChanges(refresh, call, ref unregisterList, ref isTimeUpdate);
            settings.RegisterChanges(refresh, call, ref unregisterList, ref isTimeUpdate);
        }

        /// <summary>
        /// Creates the interaction HUD element with the appropriate content for the menu/wiget.
        /// </summary>
        /// <param name="label">Label list to fill with new labels.</param>
        /// <param name="displayBounds">Bounds to draw the interaction HUD element within.</param>
        /// <param name="interaction">The Makinom interaction object.</param>
        /// <param name="box">Gui box where this HUD element is inside.</param>
        /// <param name="call">Data call object.</param>
        public void CreateLabels(ref List<BaseLabel> label, Rect displayBounds, BaseMachineComponent interaction, GUIBox box, DataCall call)
        {
            // Drawing is fully delegated; the settings decide how the interaction component is
            // shown.
            settings.CreateLabels(ref label, displayBounds, interaction, box, call);
        }

        /// <summary>
        /// Create labels for displaying it in the editor.
        /// </summary>
        /// <param name="label">Label list to fill with editor labels.</param>
        /// <param name="displayBounds">Bounds to draw the user interaction HUD element within.</param>
        /// <param name="interaction">The Makinom interaction object.</param>
        /// <param name="box">Gui box where this HUD element is inside.</param>
        public void CreateLabelsEditor(ref List<BaseLabel> label, Rect displayBounds, BaseMachineComponent interaction, GUIBox box)
        {
            // Same delegation for editor display, without a data call.
            settings.CreateLabelsEditor(ref label, displayBounds, interaction, box);
        }

        /// <summary>
        /// Checks the settings for its type and corrects them if necessary.
        /// </summary>
        public override void EditorCheck()
        {
            // Delegates the check to the settings and does not touch type.
            settings.EditorCheck();
        }

        /// <summary>
        /// React to changes in the editor for the type of the settings.
        /// </summary>
        public override void EditorTypeChangeCheck()
        {
            // Syncs type to the settings object after it was replaced in the editor, the reverse
            // of EditorAutoSetup.
            type = settings.GetType().ToString();
        }
    }
}
