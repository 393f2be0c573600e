/*
 * Wraps one interchangeable settings object for an information HUD element, picked by the class
 * name stored in type, and forwards registration, label creation, click checks and editor checks
 * to it. Type and settings must describe the same class. EditorAutoSetup rebuilds settings when
 * they differ and copies the old settings' data into the new instance, while EditorTypeChangeCheck
 * goes the other way and sets type from the current settings. SetData maps an integer type index
 * from stored data to a class name. When no nested settings object is stored, it builds the
 * settings and lets them read their values from the same flat data.
 */
using System;
using System.Collections.Generic;
using Makinom;
using UnityEngine;

namespace Makinom.UI
{
    /// <summary>
    /// Defines an information HUD for a menu, main widget or overlay widget.
    /// </summary>
    public class InformationHUDElement : BaseHUDElement
    {
        /// <summary>
        /// The type of this information HUD element.
        /// </summary>
        [EditorHelp("Element Type", "Select the type of this information HUD element:")]
        [EditorInfo(settingBaseType = typeof(BaseInformationHUDElementSetting), settingAutoSetup = "settings")]
        public String type = typeof(TextInformationHUDElementSetting).ToString();

        /// <summary>
        /// The information HUD element's type settings.
        /// </summary>
        [EditorInfo(separator = true)]
        public BaseInformationHUDElementSetting settings = new TextInformationHUDElementSetting();

        /// <summary>
        /// Sets the data object of this information HUD element.
        /// </summary>
        /// <param name="data">Data object with type and settings.</param>
        public override void SetData(DataObject data)
        {
            base.SetData(data);
            // An integer under "type" is mapped to a settings class name: 0 text, 1 value bar, 2
            // image. Any other number leaves type unchanged.
            if (data.Contains<int>("type"))
            {
                int typeIndex = 0;
                data.Get<int>("type", ref typeIndex);
                if (typeIndex == 0)
                {
                    type = typeof(TextInformationHUDElementSetting).ToString();
                }
                else if (typeIndex == 1)
                {
                    type = typeof(ValueBarInformationHUDElementSetting).ToString();
                }
                else if (typeIndex == 2)
                {
                    type = typeof(ImageInformationHUDElementSetting).ToString();
                }
            }
            // Without a nested "settings" object, the settings' values sit in this element's own
            // data, so the settings are first switched to the mapped type and then read from that
            // same data.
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
            // Nothing happens while settings already match type, so the current values are kept.
            if (!settings.IsType(type))
            {
                //switch the setting to another
                DataObject data = settings.GetData();
                // The old settings' data was captured just above, so values shared by both setting
                // classes carry over. The new instance is created by reflection from the class
                // name and must derive from BaseInformationHUDElementSetting.
                object obj = ReflectionTypeHandler.Instance.CreateInstance(type, typeof(BaseInformationHUDElementSetting));
                if (obj is BaseInformationHUDElementSetting)
                {
                    settings = obj as BaseInformationHUDElementSetting;
                    settings.SetData(data);
                }
                else
                {
                    // If the name yields no matching class, the text setting is used and type is
                    // rewritten to its name, so type and settings agree again.
                    settings = new TextInformationHUDElementSetting();
                    settings.SetData(data);
                    type = settings.GetType().ToString();
                }
            }
        }

        /// <summary>
        /// Registers itself and all nested objects for change notifications to be able to refresh this information HUD element upon a change.
        /// </summary>
        /// <param name="refresh">The function to execute if some changes have been made to the instance.</param>
        /// <param name="call">Data call object.</param>
        /// <param name="unregisterList">The method fills up the given unregister list for unregistering later, because otherwise the objects won't be freed.</param>
        /// <param name="isTimeUpdate">Whether a time update is needed (e.g. clock, timer, stop watch).</param>
        public override void RegisterChanges(NotifyChanged refresh, DataCall call, ref List<VariableHandler> unregisterList, ref bool isTimeUpdate)
        {
            // Base registrations come first, then the settings add their own, both into the same
            // unregister list and time flag.
            base.RegisterChanges(refresh, call, ref unregisterList, ref isTimeUpdate);
            settings.RegisterChanges(refresh, call, ref unregisterList, ref isTimeUpdate);
        }

        /// <summary>
        /// Creates the information HUD element with the appropriate content for the menu/wiget.
        /// </summary>
        /// <param name="label">Label list to fill with new labels.</param>
        /// <param name="displayBounds">Bounds to draw the information HUD element within.</param>
        /// <param name="box">Gui box where this HUD element is inside.</param>
        /// <param name="call">Data call object.</param>
        public override void CreateLabels(ref List<BaseLabel> label, Rect displayBounds, GUIBox box, DataCall call)
        {
            // All labels come from the current settings; the element itself adds none.
            settings.CreateLabels(ref label, displayBounds, box, call);
        }

        /// <summary>
        /// Whether a click should perform any action.
        /// </summary>
        /// <param name="user">The game object of the user.</param>
        /// <param name="position">The screen position of the mouse click.</param>
        /// <param name="releasedAfter">The state how long a mouse button is pressed down or 0 if it was released this frame.</param>
        /// <param name="clickConsumed">Whether either this control or another one has consumed this click so far for exclusive usage.</param>
        /// <returns>True if a function should be executed by the machine this GUI box is inside.</returns>
        public override bool CheckClick(GameObject user, Vector2 position, float releasedAfter, ref bool clickConsumed)
        {
            // Whether a click triggers an action, and whether it is consumed, depends entirely on
            // the settings' class.
            return settings.CheckClick(user, position, releasedAfter, ref clickConsumed);
        }

        /// <summary>
        /// Checks the settings for its type and corrects them if necessary.
        /// </summary>
        public override void EditorCheck()
        {
            // Only the settings are checked here; type is left unchanged.
            settings.EditorCheck();
        }

        /// <summary>
        /// React to changes in the editor for the type of the settings.
        /// </summary>
        public override void EditorTypeChangeCheck()
        {
            // Used after the settings object has been swapped in the editor, so type follows
            // settings instead of settings following type.
            type = settings.GetType().ToString();
        }
    }
}
