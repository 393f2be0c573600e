/*
 * Holds a per-language HUD text and turns it into labels, replacing text codes with values from
 * variable handlers. GetUsedHandlers and RegisterChanges look at the text of the current game
 * language to decide whether variable or time changes must refresh the HUD. RegisterChanges
 * subscribes the refresh callback once per handler and records each handler in the caller's
 * unregister list. Both Create overloads take the first handler of the variable origin and lay the
 * text out through MultiContent, using either the own text format or the box's.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.UI
{
    /// <summary>
    /// Defines a text for a HUD.
    /// </summary>
    public class TextHUD : BaseData
    {
        /// <summary>
        /// The text that will be displayed.
        /// </summary>
        [EditorHelp("Text", "The text that will be displayed.")]
        [EditorInfo(isTextArea = true)]
        [EditorArray(DataType.String)]
        public string[] text = ArrayHelper.CreateArray<string>(Maki.Languages.Count, "");

        /// <summary>
        /// The variable origin supplies the handlers whose values replace variable text codes in
        /// the text.
        /// </summary>
        [EditorInfo(separator = true, titleLabel = "Variable Origin")]
        public BaseVariableOrigin variableOrigin = new BaseVariableOrigin();

        /// <summary>
        /// Whether an own text format is used instead of the default one.
        /// </summary>
        [EditorHelp("Own Text Format", "Define a text format for this text.\nIf disabled, the text format defined in the content box settings of the GUI box is used.")]
        [EditorInfo("Text Formatting", "Define the appearance of the text, e.g. alignment, text/shadow color, font size/style.")]
        public bool ownTextFormat = false;

        /// <summary>
        /// Own text format to use for this text.
        /// </summary>
        [EditorInfo(endFoldout = true)]
        [EditorLayout("ownTextFormat", true, endCheckGroup = true)]
        public TextFormatSettings textFormat = TextFormatSettings.Default;

        /// <summary>
        /// Gets the variable handlers this HUD element needs.
        /// </summary>
        /// <param name="call">Data call object.</param>
        /// <returns>Gets the variable handlers this HUD element needs.</returns>
        public List<VariableHandler> GetUsedHandlers(DataCall call)
        {
            // Only the current language's entry is checked, so text must have an entry at index
            // Maki.Game.Language.
            if (text[Maki.Game.Language].Contains(TextCode.Variable))
            {
                return variableOrigin.GetHandlers(call);
            }
            // A null result means no handlers are needed, and RegisterChanges tests for it.
            return null;
        }

        /// <summary>
        /// Registers itself and all nested objects for change notifications to be able to refresh this HUD element upon a change.
        /// </summary>
        /// <param name="refresh">The function to execute if some changes have been made to the instance.</param>
        /// <param name="call">Data call object.</param>
        /// <param name="unregisterList">The method fills up the given unregister list for unregistering later, because otherwise the objects won't be freed.</param>
        /// <param name="isTimeUpdate">Whether a time update is needed (e.g. clock, timer, stop watch).</param>
        public void RegisterChanges(NotifyChanged refresh, DataCall call, ref List<VariableHandler> unregisterList, ref bool isTimeUpdate)
        {
            List<VariableHandler> tmp = GetUsedHandlers(call);
            // A null list means the text holds no variable code, so nothing is subscribed.
            if (tmp != null)
            {
                for (int i = 0; i < tmp.Count; i++)
                {
                    // unregisterList also acts as a guard, so a handler shared by several elements
                    // gets the refresh callback only once.
                    if (!unregisterList.Contains(tmp[i]))
                    {
                        tmp[i].Changed += refresh;
                        unregisterList.Add(tmp[i]);
                    }
                }
                // The temporary list is handed to Maki.Pooling.VariableHandlerLists after its
                // handlers have been processed, and tmp is not used afterwards.
                Maki.Pooling.VariableHandlerLists.Add(tmp);
            }

            // Game time and date codes change without any variable change, so they raise the flag
            // that asks the caller for time updates. The flag is only ever set to true here, never
            // cleared.
            if (text[Maki.Game.Language].Contains(TextCode.GameTime) || text[Maki.Game.Language].Contains(TextCode.Date))
            {
                isTimeUpdate = true;
            }
        }

        /// <summary>
        /// Creates the text labels.
        /// </summary>
        /// <param name="label">Label list to fill with text labels.</param>
        /// <param name="displayBounds">Area to display the text labels within.</param>
        /// <param name="box">The underlying GUI box.</param>
        /// <param name="call">Data call object</param>
        public void Create(ref List<BaseLabel> label, Rect displayBounds, GUIBox box, DataCall call)
        {
            // Only the first handler of the origin is used for replacing codes.
            VariableHandler handler = variableOrigin.GetFirstHandler(call);
            // The constructed MultiContent is discarded; its effect comes through the ref label
            // list it receives.
            new MultiContent(ref label, TextHelper.ReplaceSpecials(text[Maki.Game.Language], handler), null, null, displayBounds, BoxHeightAdjustment.Auto, false, ownTextFormat ? textFormat : box.Settings.textFormat, box.IconSize);
        }

        /// <summary>
        /// Creates the text labels.
        /// </summary>
        /// <param name="usedText">The text to use to create the text labels.</param>
        /// <param name="label">Label list to fill with text labels.</param>
        /// <param name="displayBounds">Area to display the text labels within.</param>
        /// <param name="box">The underlying GUI box.</param>
        /// <param name="call">Data call object</param>
        public void Create(String usedText, ref List<BaseLabel> label, Rect displayBounds, GUIBox box, DataCall call)
        {
            VariableHandler handler = variableOrigin.GetFirstHandler(call);
            // Same layout as the other overload, but with caller-supplied text instead of the
            // stored entry. GetUsedHandlers and RegisterChanges still read only the stored text,
            // so codes that appear only in usedText register no change notifications.
            new MultiContent(ref label, TextHelper.ReplaceSpecials(usedText, handler), null, null, displayBounds, BoxHeightAdjustment.Auto, false, ownTextFormat ? textFormat : box.Settings.textFormat, box.IconSize);
        }
    }
}
