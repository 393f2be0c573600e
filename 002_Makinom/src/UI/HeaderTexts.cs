/*
 * Stores optional header texts, one entry per language, shown above the title, content and info of
 * choices. It also holds an optional icon size override. GetContent builds a HeaderContent from
 * the entries for the current language, or returns null when headers are off, so callers must
 * handle a null result.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Makinom;

namespace Makinom.UI
{
    public class HeaderTexts : BaseData
    {
        [EditorHelp("Use Headers", "Display header texts above the choices.\nThe used GUI box must also have headers enabled.")]
        public bool useHeaders = false;
        [EditorHelp("Title Text", "The header text displayed above the title of the choices.")]
        [EditorInfo("Title Text", "The header text displayed above the title of the choices.", "", endFoldout = true, isTextArea = true)]
        [EditorArray(DataType.LanguageElement)]
        [EditorLayout("useHeaders", true, autoInit = true, autoLangSize = true)]
        public string[] title;
        [EditorHelp("Content Text", "The header text displayed above the content of the choices.")]
        [EditorInfo("Content Text", "The header text displayed above the content of the choices.", "", endFoldout = true, isTextArea = true)]
        [EditorArray(DataType.LanguageElement)]
        [EditorLayout(autoInit = true, autoLangSize = true)]
        public string[] content;
        [EditorHelp("Info Text", "The header text displayed above the info of the choices.")]
        [EditorInfo("Info Text", "The header text displayed above the info of the choices.", "", endFoldout = true, isTextArea = true)]
        [EditorArray(DataType.LanguageElement)]
        [EditorLayout(autoInit = true, autoLangSize = true)]
        public string[] info;

        [EditorHelp("Set Icon Size", "Set a different icon size for this header.")]
        [EditorInfo(separator = true, titleLabel = "Icon Size")]
        public bool setIconSize = false;
        [EditorLayout("setIconSize", true, endCheckGroup = true, endGroups = 2, autoInit = true)]
        public IconSizeSetting iconSize;

        /// <summary>
        /// Only works if useHeaders is true!
        /// Only uses the text of the currently used language.
        /// </summary>
        public HeaderContent GetContent()
        {
            if (useHeaders)
            {
                // All three arrays are read with the same language index, so each must have an
                // entry at that index or the lookup throws.
                HeaderContent headerContent = new HeaderContent(title[Maki.Game.Language], content[Maki.Game.Language], info[Maki.Game.Language]);
                // The icon size is only set when the override is on; otherwise IconSize is left
                // untouched.
                if (setIconSize)
                {
                    headerContent.IconSize = iconSize;
                }
                return headerContent;
            }
            // Null tells the caller that no header should be shown.
            return null;
        }
    }
}
