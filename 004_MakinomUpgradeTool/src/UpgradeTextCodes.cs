/*
 * Rewrites a text's ID-based text codes into tags that name assets by GUID, then stores the result
 * and the assets it refers to in a Makinom DataObject. SetUpgradedTextContent first strips codes
 * that are no longer needed, using Remove and NextSpecialString. It then trims leading zeros from
 * IDs and converts scene object, scene object type, language and input key codes, in that order.
 * Each pass reads an ID with TextHelper.NextSpecial, or with GetIconID for icon codes, looks the
 * asset up through UpgradeDataHandler.GetAsset, and replaces the matching tag, writing UNKNOWN
 * when no asset is found. The finished text goes under "text", and the assets still named in it go
 * under "assets".
 */
using GamingIsLove.Makinom;
using Makinom;
using System.Collections.Generic;
using UnityEngine;
using TextCode = Makinom.TextCode;
using TextHelper = Makinom.TextHelper;
using DataType = Makinom.DataType;

namespace MakinomUpgradeTool
{
    /// <summary>
    /// Holds no state of its own; each call works only on the string and DataObject it is given.
    /// </summary>
    public static class UpgradeTextCodes
    {
        /// <summary>
        /// Writes into data in place: "text" is set on every call, while "assets" is added only
        /// when at least one looked-up asset's GUID is still in the final text. Reassigning the
        /// text parameter changes only the local copy, so the caller's string stays as it was.
        /// </summary>
        public static void SetUpgradedTextContent(GamingIsLove.Makinom.DataObject data, string text)
        {
            // *** Should be in this order, since it will test for codes that will be added in for example <_sceneobject.icon>

            // Remove some codes not required anymore (but maybe still used in the assets)
            text = Remove(text, TextCode.ContentIcon);
            // Each Remove call deletes every tag that starts with its code, from the code through
            // the close tag, so any options written inside the tag go with it.
            text = Remove(text, TextCode.ResourcesIcon);
            text = Remove(text, TextCode.X);
            text = Remove(text, TextCode.Y);
            text = Remove(text, TextCode.OffsetX);
            text = Remove(text, TextCode.OffsetY);
            text = Remove(text, TextCode.IconSize);
            text = Remove(text, TextCode.Text);
            text = Remove(text, TextCode.Reset);
            // An ID with leading zeros is read as the number, so the code is found again by the number's digits
            text = System.Text.RegularExpressions.Regex.Replace(text, @"(<(sceneobject|sceneobjecttype|language|inputkey)\.[a-z]+=)0+(?=\d)", "$1");

            // Create a list of any generic assets to save with this text
            List<IMakinomGenericAsset> referencedAssets = new List<IMakinomGenericAsset>();

            // Scene Object
            if (text.Contains(TextCode.SceneObject))
            {
                // Scene Object Name
                int index = TextHelper.NextSpecial(ref text, TextCode.SceneObjectName);
                // The loop stops when the search returns -2. It relies on each pass replacing the
                // exact code just found (code, ID digits, close tag), so the next search moves on.
                // Because the rebuilt string uses the ID's digits, an ID written "=007" must
                // already read "=7" for the Replace to match; the zero trim above does that, and
                // turns "=000" into "=0", since one digit must remain.
                while (index != -2)
                {
                    // Scene object codes are looked up as DataType.SceneObject; a null result
                    // means no asset is known for that ID, and the tag goes to the UNKNOWN branch.
                    IMakinomGenericAsset obj = UpgradeDataHandler.GetAsset(DataType.SceneObject, index);
                    if (obj != null)
                    {
                        // Replace changes every copy of this exact code at once, so repeated uses
                        // of one ID take a single pass. The new tag begins with "<_" until the end
                        // of the method, so the later searches for the old codes do not match it.
                        text = text.Replace(TextCode.SceneObjectName + index + TextCode.CloseTag, "<_sceneobject.name=" + obj.EditorSettings.GUID + ">");
                        // referencedAssets holds no duplicates, so an asset named by several codes
                        // is stored once.
                        if (!referencedAssets.Contains(obj))
                        {
                            referencedAssets.Add(obj);
                        }
                    }
                    else
                    {
                        // Even without an asset the old code is replaced, here by the UNKNOWN
                        // form, so the loop can go on; nothing is added to referencedAssets.
                        text = text.Replace(TextCode.SceneObjectName + index + TextCode.CloseTag, "<_sceneobject.name=UNKNOWN>");
                    }

                    // Searching again from the start is enough, because the code just handled is
                    // no longer in the text.
                    index = TextHelper.NextSpecial(ref text, TextCode.SceneObjectName);
                }

                // Scene Object Short Name
                index = TextHelper.NextSpecial(ref text, TextCode.SceneObjectShortName);
                while (index != -2)
                {
                    IMakinomGenericAsset obj = UpgradeDataHandler.GetAsset(DataType.SceneObject, index);
                    if (obj != null)
                    {
                        // For an ID of 3, the short name code followed by "3" and the close tag
                        // becomes "<_sceneobject.shortname=", the asset's GUID and ">".
                        text = text.Replace(TextCode.SceneObjectShortName + index + TextCode.CloseTag, "<_sceneobject.shortname=" + obj.EditorSettings.GUID + ">");
                        if (!referencedAssets.Contains(obj))
                        {
                            referencedAssets.Add(obj);
                        }
                    }
                    else
                    {
                        text = text.Replace(TextCode.SceneObjectShortName + index + TextCode.CloseTag, "<_sceneobject.shortname=UNKNOWN>");
                    }

                    index = TextHelper.NextSpecial(ref text, TextCode.SceneObjectShortName);
                }

                // Scene Object Description
                index = TextHelper.NextSpecial(ref text, TextCode.SceneObjectDescription);
                while (index != -2)
                {
                    IMakinomGenericAsset obj = UpgradeDataHandler.GetAsset(DataType.SceneObject, index);
                    if (obj != null)
                    {
                        text = text.Replace(TextCode.SceneObjectDescription + index + TextCode.CloseTag, "<_sceneobject.description=" + obj.EditorSettings.GUID + ">");
                        if (!referencedAssets.Contains(obj))
                        {
                            referencedAssets.Add(obj);
                        }
                    }
                    else
                    {
                        // An unresolved description is marked with UNKNOWN like names are, so
                        // every ID that had no asset can be found in the upgraded text by that
                        // word.
                        text = text.Replace(TextCode.SceneObjectDescription + index + TextCode.CloseTag, "<_sceneobject.description=UNKNOWN>");
                    }

                    index = TextHelper.NextSpecial(ref text, TextCode.SceneObjectDescription);
                }

                // Scene Object Icon
                index = GetIconID(ref text, TextCode.SceneObjectIcon);
                // Icon codes may carry options after the ID, so GetIconID reads only the first
                // space-separated piece as the ID. The pass must replace the whole tag rather than
                // just code, ID and close tag.
                while (index != -2)
                {
                    IMakinomGenericAsset obj = UpgradeDataHandler.GetAsset(DataType.SceneObject, index);
                    if (obj != null)
                    {
                        // NextSpecialString gets the code plus the ID, so it returns the first tag
                        // for that icon including its options, and Replace changes every identical
                        // copy. A copy of the same ID with different options is left for a later
                        // pass.
                        text = text.Replace(NextSpecialString(ref text, TextCode.SceneObjectIcon + index), "<_sceneobject.icon=" + obj.EditorSettings.GUID + ">");
                        if (!referencedAssets.Contains(obj))
                        {
                            referencedAssets.Add(obj);
                        }
                    }
                    else
                    {
                        // An icon with no known asset also loses its options, since the whole tag
                        // becomes the UNKNOWN form.
                        text = text.Replace(NextSpecialString(ref text, TextCode.SceneObjectIcon + index), "<_sceneobject.icon=UNKNOWN>");
                    }

                    index = GetIconID(ref text, TextCode.SceneObjectIcon);
                }

                // Scene Object Type Description
                index = TextHelper.NextSpecial(ref text, TextCode.SceneObject_TypeDescription);
                while (index != -2)
                {
                    // The type codes in the scene object block are still looked up as
                    // DataType.SceneObject, so the GUID written is the scene object's.
                    IMakinomGenericAsset obj = UpgradeDataHandler.GetAsset(DataType.SceneObject, index);
                    if (obj != null)
                    {
                        text = text.Replace(TextCode.SceneObject_TypeDescription + index + TextCode.CloseTag, "<_sceneobject.type.description=" + obj.EditorSettings.GUID + ">");
                        if (!referencedAssets.Contains(obj))
                        {
                            referencedAssets.Add(obj);
                        }
                    }
                    else
                    {
                        text = text.Replace(TextCode.SceneObject_TypeDescription + index + TextCode.CloseTag, "<_sceneobject.type.description=UNKNOWN>");
                    }

                    index = TextHelper.NextSpecial(ref text, TextCode.SceneObject_TypeDescription);
                }

                // Scene Object Type Name
                index = TextHelper.NextSpecial(ref text, TextCode.SceneObject_TypeName);
                while (index != -2)
                {
                    IMakinomGenericAsset obj = UpgradeDataHandler.GetAsset(DataType.SceneObject, index);
                    if (obj != null)
                    {
                        text = text.Replace(TextCode.SceneObject_TypeName + index + TextCode.CloseTag, "<_sceneobject.type.name=" + obj.EditorSettings.GUID + ">");
                        if (!referencedAssets.Contains(obj))
                        {
                            referencedAssets.Add(obj);
                        }
                    }
                    else
                    {
                        text = text.Replace(TextCode.SceneObject_TypeName + index + TextCode.CloseTag, "<_sceneobject.type.name=UNKNOWN>");
                    }

                    index = TextHelper.NextSpecial(ref text, TextCode.SceneObject_TypeName);
                }

                // Scene Object Type Short Name
                index = TextHelper.NextSpecial(ref text, TextCode.SceneObject_TypeShortName);
                while (index != -2)
                {
                    IMakinomGenericAsset obj = UpgradeDataHandler.GetAsset(DataType.SceneObject, index);
                    if (obj != null)
                    {
                        text = text.Replace(TextCode.SceneObject_TypeShortName + index + TextCode.CloseTag, "<_sceneobject.type.shortname=" + obj.EditorSettings.GUID + ">");
                        if (!referencedAssets.Contains(obj))
                        {
                            referencedAssets.Add(obj);
                        }
                    }
                    else
                    {
                        text = text.Replace(TextCode.SceneObject_TypeShortName + index + TextCode.CloseTag, "<_sceneobject.type.shortname=UNKNOWN>");
                    }

                    index = TextHelper.NextSpecial(ref text, TextCode.SceneObject_TypeShortName);
                }

                // Scene Object Type Icon
                index = GetIconID(ref text, TextCode.SceneObject_TypeIcon);
                // Type icon codes may also carry options after the ID and are handled like the
                // scene object icon pass above.
                while (index != -2)
                {
                    IMakinomGenericAsset obj = UpgradeDataHandler.GetAsset(DataType.SceneObject, index);
                    if (obj != null)
                    {
                        text = text.Replace(NextSpecialString(ref text, TextCode.SceneObject_TypeIcon + index), "<_sceneobject.type.icon=" + obj.EditorSettings.GUID + ">");
                        if (!referencedAssets.Contains(obj))
                        {
                            referencedAssets.Add(obj);
                        }
                    }
                    else
                    {
                        text = text.Replace(NextSpecialString(ref text, TextCode.SceneObject_TypeIcon + index), "<_sceneobject.type.icon=UNKNOWN>");
                    }

                    index = GetIconID(ref text, TextCode.SceneObject_TypeIcon);
                }
            }

            // Scene Object Type
            if (text.Contains(TextCode.SceneObjectType))
            {
                // Scene Object Type Name
                int index = TextHelper.NextSpecial(ref text, TextCode.SceneObjectTypeName);
                // This block runs only when the scene object type prefix is in the text, and its
                // IDs are looked up as DataType.SceneObjectType.
                while (index != -2)
                {
                    IMakinomGenericAsset obj = UpgradeDataHandler.GetAsset(DataType.SceneObjectType, index);
                    if (obj != null)
                    {
                        // For an ID of 4 with a known asset, the code, "4" and the close tag
                        // become "<_sceneobjecttype.name=" followed by the asset's GUID and ">".
                        text = text.Replace(TextCode.SceneObjectTypeName + index + TextCode.CloseTag, "<_sceneobjecttype.name=" + obj.EditorSettings.GUID + ">");
                        if (!referencedAssets.Contains(obj))
                        {
                            referencedAssets.Add(obj);
                        }
                    }
                    else
                    {
                        text = text.Replace(TextCode.SceneObjectTypeName + index + TextCode.CloseTag, "<_sceneobjecttype.name=UNKNOWN>");
                    }

                    index = TextHelper.NextSpecial(ref text, TextCode.SceneObjectTypeName);
                }

                // Scene Object Type Short Name
                index = TextHelper.NextSpecial(ref text, TextCode.SceneObjectTypeShortName);
                while (index != -2)
                {
                    IMakinomGenericAsset obj = UpgradeDataHandler.GetAsset(DataType.SceneObjectType, index);
                    if (obj != null)
                    {
                        text = text.Replace(TextCode.SceneObjectTypeShortName + index + TextCode.CloseTag, "<_sceneobjecttype.shortname=" + obj.EditorSettings.GUID + ">");
                        if (!referencedAssets.Contains(obj))
                        {
                            referencedAssets.Add(obj);
                        }
                    }
                    else
                    {
                        text = text.Replace(TextCode.SceneObjectTypeShortName + index + TextCode.CloseTag, "<_sceneobjecttype.shortname=UNKNOWN>");
                    }

                    index = TextHelper.NextSpecial(ref text, TextCode.SceneObjectTypeShortName);
                }

                // Scene Object Type Description
                index = TextHelper.NextSpecial(ref text, TextCode.SceneObjectTypeDescription);
                while (index != -2)
                {
                    IMakinomGenericAsset obj = UpgradeDataHandler.GetAsset(DataType.SceneObjectType, index);
                    if (obj != null)
                    {
                        text = text.Replace(TextCode.SceneObjectTypeDescription + index + TextCode.CloseTag, "<_sceneobjecttype.description=" + obj.EditorSettings.GUID + ">");
                        if (!referencedAssets.Contains(obj))
                        {
                            referencedAssets.Add(obj);
                        }
                    }
                    else
                    {
                        text = text.Replace(TextCode.SceneObjectTypeDescription + index + TextCode.CloseTag, "<_sceneobjecttype.description=UNKNOWN>");
                    }

                    index = TextHelper.NextSpecial(ref text, TextCode.SceneObjectTypeDescription);
                }

                // Scene Object Type Icon
                index = GetIconID(ref text, TextCode.SceneObjectTypeIcon);
                while (index != -2)
                {
                    // Icon IDs here are scene object type IDs, read by GetIconID the same way as
                    // in the scene object icon pass.
                    IMakinomGenericAsset obj = UpgradeDataHandler.GetAsset(DataType.SceneObjectType, index);
                    if (obj != null)
                    {
                        text = text.Replace(NextSpecialString(ref text, TextCode.SceneObjectTypeIcon + index), "<_sceneobjecttype.icon=" + obj.EditorSettings.GUID + ">");
                        if (!referencedAssets.Contains(obj))
                        {
                            referencedAssets.Add(obj);
                        }
                    }
                    else
                    {
                        text = text.Replace(NextSpecialString(ref text, TextCode.SceneObjectTypeIcon + index), "<_sceneobjecttype.icon=UNKNOWN>");
                    }

                    index = GetIconID(ref text, TextCode.SceneObjectTypeIcon);
                }
            }

            // Language
            if (text.Contains(TextCode.Language))
            {
                // Language Name
                int index = TextHelper.NextSpecial(ref text, TextCode.LanguageName);
                // Each language pass mirrors the scene object passes, with DataType.Language as
                // the lookup and "<_language." as the start of the new tag.
                while (index != -2)
                {
                    IMakinomGenericAsset obj = UpgradeDataHandler.GetAsset(DataType.Language, index);
                    if (obj != null)
                    {
                        text = text.Replace(TextCode.LanguageName + index + TextCode.CloseTag, "<_language.name=" + obj.EditorSettings.GUID + ">");
                        if (!referencedAssets.Contains(obj))
                        {
                            referencedAssets.Add(obj);
                        }
                    }
                    else
                    {
                        // An unknown language ID leaves "<_language.name=UNKNOWN>", which the
                        // final "<_" trim turns into "<language.name=UNKNOWN>".
                        text = text.Replace(TextCode.LanguageName + index + TextCode.CloseTag, "<_language.name=UNKNOWN>");
                    }

                    index = TextHelper.NextSpecial(ref text, TextCode.LanguageName);
                }

                // Language Short Name
                index = TextHelper.NextSpecial(ref text, TextCode.LanguageShortName);
                while (index != -2)
                {
                    IMakinomGenericAsset obj = UpgradeDataHandler.GetAsset(DataType.Language, index);
                    if (obj != null)
                    {
                        text = text.Replace(TextCode.LanguageShortName + index + TextCode.CloseTag, "<_language.shortname=" + obj.EditorSettings.GUID + ">");
                        if (!referencedAssets.Contains(obj))
                        {
                            referencedAssets.Add(obj);
                        }
                    }
                    else
                    {
                        text = text.Replace(TextCode.LanguageShortName + index + TextCode.CloseTag, "<_language.shortname=UNKNOWN>");
                    }

                    index = TextHelper.NextSpecial(ref text, TextCode.LanguageShortName);
                }

                // Language Description
                index = TextHelper.NextSpecial(ref text, TextCode.LanguageDescription);
                while (index != -2)
                {
                    IMakinomGenericAsset obj = UpgradeDataHandler.GetAsset(DataType.Language, index);
                    if (obj != null)
                    {
                        text = text.Replace(TextCode.LanguageDescription + index + TextCode.CloseTag, "<_language.description=" + obj.EditorSettings.GUID + ">");
                        if (!referencedAssets.Contains(obj))
                        {
                            referencedAssets.Add(obj);
                        }
                    }
                    else
                    {
                        text = text.Replace(TextCode.LanguageDescription + index + TextCode.CloseTag, "<_language.description=UNKNOWN>");
                    }

                    index = TextHelper.NextSpecial(ref text, TextCode.LanguageDescription);
                }

                // Language Icon
                index = GetIconID(ref text, TextCode.LanguageIcon);
                while (index != -2)
                {
                    IMakinomGenericAsset obj = UpgradeDataHandler.GetAsset(DataType.Language, index);
                    if (obj != null)
                    {
                        // The whole language icon tag, options included, is swapped for the GUID
                        // form, so options such as a size written in the old tag are not kept.
                        text = text.Replace(NextSpecialString(ref text, TextCode.LanguageIcon + index), "<_language.icon=" + obj.EditorSettings.GUID + ">");
                        if (!referencedAssets.Contains(obj))
                        {
                            referencedAssets.Add(obj);
                        }
                    }
                    else
                    {
                        text = text.Replace(NextSpecialString(ref text, TextCode.LanguageIcon + index), "<_language.icon=UNKNOWN>");
                    }

                    index = GetIconID(ref text, TextCode.LanguageIcon);
                }
            }

            // Input Key
            if (text.Contains(TextCode.InputKey))
            {
                // Input Key Name
                int index = TextHelper.NextSpecial(ref text, TextCode.InputKeyName);
                // Input key codes are converted last, in four passes: name, short name,
                // description and icon.
                while (index != -2)
                {
                    // The lookup is keyed by data type as well as by ID, so the DataType passed
                    // here has to match the code being converted.
                    IMakinomGenericAsset obj = UpgradeDataHandler.GetAsset(DataType.InputKey, index);
                    if (obj != null)
                    {
                        text = text.Replace(TextCode.InputKeyName + index + TextCode.CloseTag, "<_inputkey.name=" + obj.EditorSettings.GUID + ">");
                        if (!referencedAssets.Contains(obj))
                        {
                            referencedAssets.Add(obj);
                        }
                    }
                    else
                    {
                        text = text.Replace(TextCode.InputKeyName + index + TextCode.CloseTag, "<_inputkey.name=UNKNOWN>");
                    }

                    index = TextHelper.NextSpecial(ref text, TextCode.InputKeyName);
                }

                // Input Key Short Name
                index = TextHelper.NextSpecial(ref text, TextCode.InputKeyShortName);
                while (index != -2)
                {
                    IMakinomGenericAsset obj = UpgradeDataHandler.GetAsset(DataType.InputKey, index);
                    if (obj != null)
                    {
                        text = text.Replace(TextCode.InputKeyShortName + index + TextCode.CloseTag, "<_inputkey.shortname=" + obj.EditorSettings.GUID + ">");
                        if (!referencedAssets.Contains(obj))
                        {
                            referencedAssets.Add(obj);
                        }
                    }
                    else
                    {
                        text = text.Replace(TextCode.InputKeyShortName + index + TextCode.CloseTag, "<_inputkey.shortname=UNKNOWN>");
                    }

                    index = TextHelper.NextSpecial(ref text, TextCode.InputKeyShortName);
                }

                // Input Key Description
                index = TextHelper.NextSpecial(ref text, TextCode.InputKeyDescription);
                while (index != -2)
                {
                    IMakinomGenericAsset obj = UpgradeDataHandler.GetAsset(DataType.InputKey, index);
                    if (obj != null)
                    {
                        text = text.Replace(TextCode.InputKeyDescription + index + TextCode.CloseTag, "<_inputkey.description=" + obj.EditorSettings.GUID + ">");
                        if (!referencedAssets.Contains(obj))
                        {
                            referencedAssets.Add(obj);
                        }
                    }
                    else
                    {
                        text = text.Replace(TextCode.InputKeyDescription + index + TextCode.CloseTag, "<_inputkey.description=UNKNOWN>");
                    }

                    index = TextHelper.NextSpecial(ref text, TextCode.InputKeyDescription);
                }

                // Input Key Icon
                index = GetIconID(ref text, TextCode.InputKeyIcon);
                while (index != -2)
                {
                    IMakinomGenericAsset obj = UpgradeDataHandler.GetAsset(DataType.InputKey, index);
                    if (obj != null)
                    {
                        // As in the other icon passes, the tag found for this exact ID, with its
                        // options, is replaced as a whole.
                        text = text.Replace(NextSpecialString(ref text, TextCode.InputKeyIcon + index), "<_inputkey.icon=" + obj.EditorSettings.GUID + ">");
                        if (!referencedAssets.Contains(obj))
                        {
                            referencedAssets.Add(obj);
                        }
                    }
                    else
                    {
                        text = text.Replace(NextSpecialString(ref text, TextCode.InputKeyIcon + index), "<_inputkey.icon=UNKNOWN>");
                    }

                    index = GetIconID(ref text, TextCode.InputKeyIcon);
                }
            }
            
            // Remove weird remaining '_' characters
            text = text.Replace("<_", "<");
            
            // Set the new text content
            data.Set("text", text);

            // If there are any assets referenced, add them to the text object data
            if (referencedAssets.Count > 0)
            {
                // Keys are each asset's position in referencedAssets as a string, so a skipped
                // entry leaves a gap: with three assets where the second is skipped, the keys are
                // "0" and "2".
                Dictionary<string, Object> dictionary = new Dictionary<string, Object>();
                for (int i = 0; i < referencedAssets.Count; i++)
                {
                    // An asset is kept only if its GUID appears in the final text; the null check
                    // guards entries of the list.
                    if (referencedAssets[i] != null && text.Contains(referencedAssets[i].EditorSettings.GUID))
                    {
                        // Object here is UnityEngine.Object, so the as cast gives null for an
                        // asset that is not one.
                        dictionary.Add(i.ToString(), referencedAssets[i] as Object);
                    }
                }

                // If we actually have any assets in the dictionary, add it to the data
                if (dictionary.Count > 0)
                {
                    // The assets go into a nested DataObject, built from the dictionary with
                    // UnityEngine.Object as element type and stored next to the text under
                    // "assets".
                    GamingIsLove.Makinom.DataObject dataAssets = new GamingIsLove.Makinom.DataObject();
                    dataAssets.SetData(dictionary, typeof(Object));
                    data.Set("assets", dataAssets);
                }
            }
        }

        #region Text handling functions

        /// <summary>
        /// Returns the first tag that starts with code, matching case-insensitively, from the code
        /// up to and including the character where the first close tag after it begins. Returns ""
        /// when nothing is found or when an exception was logged.
        /// </summary>
        private static string NextSpecialString(ref string text, string code)
        {
            try
            {
                // A match starting in the last two characters of the text counts as not found,
                // because the guard below needs startIndex to be less than text.Length - 2.
                int startIndex = text.IndexOf(code, 0, System.StringComparison.OrdinalIgnoreCase);

                // Some text codes will contain other text codes inside, so can't use the beginning of the found code

                if (startIndex != -1 && startIndex + 1 < text.Length - 1)
                {
                    int endIndex = text.IndexOf(TextCode.CloseTag, startIndex + code.Length, System.StringComparison.OrdinalIgnoreCase);

                    // Found text + specified codes
                    if (endIndex != -1)
                    {
                        // For text "x<a=5 b>y", code "<a=5" and close tag ">", the start is 1 and
                        // the end is 7, giving the 7-character "<a=5 b>"; only the close tag's
                        // first character is included.
                        return text.Substring(startIndex, endIndex + 1 - startIndex);
                    }
                }
            }
            catch
            {
                // Any exception in the search is logged as a warning, and the method falls through
                // to return "".
                Debug.LogWarning("Wrong use of text code: " + code);
            }

            // Not found
            return "";
        }

        /// <summary>
        /// Deletes every tag starting with code, one distinct tag at a time. Replace removes all
        /// exact copies of the tag found, so each pass makes progress, and the loop stops once
        /// NextSpecialString returns "".
        /// </summary>
        private static string Remove(string text, string code)
        {
            // This Contains check is case-sensitive and skips the loop entirely when the exact
            // code is absent.
            if (text.Contains(code))
            {
                string tag = NextSpecialString(ref text, code);
                while (tag != "")
                {
                    text = text.Replace(tag, "");
                    tag = NextSpecialString(ref text, code);
                }
            }
            return text;
        }

        /// <summary>
        /// Returns the icon's ID, or -2 when no tag is found or the first space-separated piece is
        /// not an integer; the calling loops treat -2 as done. A returned string of "12 size" gives
        /// 12; "big 12" gives -2.
        /// </summary>
        private static int GetIconID(ref string text, string code)
        {
            // Text code can have options after it
            string tag = TextHelper.NextSpecialString(ref text, code);

            // An empty string from TextHelper.NextSpecialString is taken to mean that no tag with
            // this code is left.
            if (tag != "")
            {
                // Split into "info"
                string[] split = tag.Split(' ');
                if (split.Length > 0)
                {
                    // Return first text code option, should be the number
                    int id = -2;
                    // TryParse accepts a leading sign, so a negative number is returned as it
                    // stands, and "-2" ends the calling loop.
                    if (int.TryParse(split[0], out id))
                    {
                        return id;
                    }
                }
            }

            return -2;
        }

        #endregion
    }
}
