/*
 * Expands text codes in strings into live values. ReplaceSpecials substitutes game time, UTC and
 * local dates, variables read from a VariableHandler, and the names, short names and descriptions
 * of languages, scene objects, scene object types and input keys given by numeric ID, then passes
 * the result to Maki.TextCodes for custom codes. ReplaceActorSpecials does the same for actor
 * codes resolved through a Schematic. Both rely on NextSpecial and NextSpecialString, which find
 * the first occurrence of a code prefix and read the content up to the next close tag. Each loop
 * replaces every identical occurrence and searches again until nothing is found. The other helpers
 * build format codes, convert colors to and from eight-digit hex, space out camel-case names and
 * list layer names.
 */
using UnityEngine;

using System.Text;
using Makinom.Schematics;

namespace Makinom {
    public static class TextHelper {

        // TextCode replacer: Replaces variables and main commands
        public static string ReplaceSpecials(string text, VariableHandler handler) {
            // The ref overload only runs when the text contains '<'. Otherwise only custom text
            // codes are replaced, and the built-in searches are skipped entirely.
            if (text.Contains("<")) {
                string toReturn = text;
                // The ref overload assigns the expanded text to toReturn, which is what the caller
                // gets back.
                ReplaceSpecials(ref toReturn, handler);
                return toReturn;
            } else {
                Maki.TextCodes.ReplaceCustomTextCodes(ref text);
                return text;
            }
        }

        /// <summary>
        /// The caller's variable is reassigned with the expanded text. The final custom code pass
        /// runs whether or not a '&lt;' was found.
        /// </summary>
        public static void ReplaceSpecials(ref string text, VariableHandler handler) {
            if (text.Contains("<")) {
                // A null handler is swapped for a fresh VariableHandler so the variable lookups
                // below have an object to call. Variable codes are then read from this new,
                // separate handler rather than skipped.
                if (handler == null) {
                    handler = new VariableHandler();
                }

                // -2 is the value NextSpecial returns when no usable code is found. Because of
                // this, an ID such as -1 written in a code still parses and is looked up, but a
                // written -2 is indistinguishable from "not found".
                int next = -2;

                // Replaces every occurrence in one call. GetTimeString is called even when the
                // code is absent.
                text = text.Replace(TextCode.GameTime, Maki.Game.GetTimeString());

                // This is a cheap gate, so the UTC and local date searches only run when the text
                // contains TextCode.Date.
                if (text.Contains(TextCode.Date)) {
                    // The content between the prefix and the close tag is used as a .NET DateTime
                    // format string. For example, content "HH:mm" becomes the current UTC time as
                    // hours and minutes.
                    string dateString = NextSpecialString(ref text, TextCode.DateUTC);
                    // An empty string means "no more codes", so a date code with nothing between
                    // the prefix and the close tag ends the loop and stays in the text.
                    while (dateString != "") {
                        // string.Replace swaps all copies of this exact code at once. Identical
                        // codes are formatted in a single pass, and the next search moves on to a
                        // different format.
                        text = text.Replace(TextCode.DateUTC + dateString + TextCode.CloseTag, System.DateTime.UtcNow.ToString(dateString));
                        dateString = NextSpecialString(ref text, TextCode.DateUTC);
                    }

                    dateString = NextSpecialString(ref text, TextCode.DateLocal);
                    while (dateString != "") {
                        text = text.Replace(TextCode.DateLocal + dateString + TextCode.CloseTag, System.DateTime.Now.ToString(dateString));
                        dateString = NextSpecialString(ref text, TextCode.DateLocal);
                    }
                }

                if (text.Contains(TextCode.Variable)) {
                    // NextSpecialString returns the raw content, here the variable key, which is
                    // used both to look up the value and to rebuild the exact code to replace.
                    string variable = NextSpecialString(ref text, TextCode.VariableString);
                    while (variable != "") {
                        // String values are expanded recursively with the same handler, so a
                        // stored string may itself contain codes. Bool, int, float and vector
                        // values are inserted as plain ToString output.
                        text = text.Replace(TextCode.VariableString + variable + TextCode.CloseTag, ReplaceSpecials(handler.GetString(variable), handler));
                        variable = NextSpecialString(ref text, TextCode.VariableString);
                    }

                    variable = NextSpecialString(ref text, TextCode.VariableBool);
                    while (variable != "") {
                        // bool.ToString gives "True" or "False".
                        text = text.Replace(TextCode.VariableBool + variable + TextCode.CloseTag, handler.GetBool(variable).ToString());
                        variable = NextSpecialString(ref text, TextCode.VariableBool);
                    }

                    variable = NextSpecialString(ref text, TextCode.VariableInt);
                    while (variable != "") {
                        text = text.Replace(TextCode.VariableInt + variable + TextCode.CloseTag, handler.GetInt(variable).ToString());
                        variable = NextSpecialString(ref text, TextCode.VariableInt);
                    }

                    variable = NextSpecialString(ref text, TextCode.VariableFloat);
                    while (variable != "") {
                        // float.ToString without a format uses the current culture, so the decimal
                        // separator can differ between machines.
                        text = text.Replace(TextCode.VariableFloat + variable + TextCode.CloseTag, handler.GetFloat(variable).ToString());
                        variable = NextSpecialString(ref text, TextCode.VariableFloat);
                    }

                    variable = NextSpecialString(ref text, TextCode.VariableIFloat);
                    while (variable != "") {
                        // The cast truncates toward zero: 3.9 becomes "3" and -3.9 becomes "-3".
                        text = text.Replace(TextCode.VariableIFloat + variable + TextCode.CloseTag, ((int)handler.GetFloat(variable)).ToString());
                        variable = NextSpecialString(ref text, TextCode.VariableIFloat);
                    }

                    variable = NextSpecialString(ref text, TextCode.VariableCFloat);
                    while (variable != "") {
                        // The content must be a key, a '#', and a numeric format string. For
                        // example, "hp#0.00" with hp holding 3.14159 splits into "hp" and "0.00"
                        // and inserts "3.14". The code that is replaced is rebuilt from the two
                        // parts joined by TextCode.FormatSeparator.
                        string[] variables = variable.Split('#');
                        float value = handler.GetFloat(variables[0]);
                        text = text.Replace(TextCode.VariableCFloat + variables[0] + TextCode.FormatSeparator + variables[1] + TextCode.CloseTag, value.ToString(variables[1]));
                        variable = NextSpecialString(ref text, TextCode.VariableCFloat);
                    }

                    variable = NextSpecialString(ref text, TextCode.VariableVector3X);
                    while (variable != "") {
                        // Only the x component of the stored Vector3 is inserted. The next two
                        // loops do the same for y and z.
                        text = text.Replace(TextCode.VariableVector3X + variable + TextCode.CloseTag, handler.GetVector3(variable).x.ToString());
                        variable = NextSpecialString(ref text, TextCode.VariableVector3X);
                    }

                    variable = NextSpecialString(ref text, TextCode.VariableVector3Y);
                    while (variable != "") {
                        text = text.Replace(TextCode.VariableVector3Y + variable + TextCode.CloseTag, handler.GetVector3(variable).y.ToString());
                        variable = NextSpecialString(ref text, TextCode.VariableVector3Y);
                    }

                    variable = NextSpecialString(ref text, TextCode.VariableVector3Z);
                    while (variable != "") {
                        text = text.Replace(TextCode.VariableVector3Z + variable + TextCode.CloseTag, handler.GetVector3(variable).z.ToString());
                        variable = NextSpecialString(ref text, TextCode.VariableVector3Z);
                    }

                    // NextSpecialString matches by prefix only. If one code's prefix begins
                    // another's, the longer code has to be processed first, which is why this loop
                    // must keep its place after the component loops.
                    variable = NextSpecialString(ref text, TextCode.VariableVector3);
                    while (variable != "") {
                        text = text.Replace(TextCode.VariableVector3 + variable + TextCode.CloseTag, handler.GetVector3(variable).ToString());
                        variable = NextSpecialString(ref text, TextCode.VariableVector3);
                    }
                }

                if (text.Contains(TextCode.Language)) {
                    // NextSpecial parses the content as an int ID and returns -2 when none is left
                    // or the content is not a number.
                    next = NextSpecial(ref text, TextCode.LanguageName);
                    while (next != -2) {
                        // The replaced code is rebuilt from the parsed number, so the ID must be
                        // written in plain form. A code written as 3 matches, but one written as
                        // 03 or +3 parses to 3 and is not found again by Replace.
                        text = text.Replace(TextCode.LanguageName + next + TextCode.CloseTag, Maki.Languages.GetName(next));
                        next = NextSpecial(ref text, TextCode.LanguageName);
                    }
                    next = NextSpecial(ref text, TextCode.LanguageShortName);
                    while (next != -2) {
                        text = text.Replace(TextCode.LanguageShortName + next + TextCode.CloseTag, Maki.Languages.GetShortName(next));
                        next = NextSpecial(ref text, TextCode.LanguageShortName);
                    }
                    next = NextSpecial(ref text, TextCode.LanguageDescription);
                    while (next != -2) {
                        text = text.Replace(TextCode.LanguageDescription + next + TextCode.CloseTag, Maki.Languages.GetDescription(next));
                        next = NextSpecial(ref text, TextCode.LanguageDescription);
                    }
                }

                if (text.Contains(TextCode.SceneObject)) {
                    next = NextSpecial(ref text, TextCode.SceneObjectName);
                    while (next != -2) {
                        text = text.Replace(TextCode.SceneObjectName + next + TextCode.CloseTag, Maki.SceneObjects.GetName(next));
                        next = NextSpecial(ref text, TextCode.SceneObjectName);
                    }
                    next = NextSpecial(ref text, TextCode.SceneObjectShortName);
                    while (next != -2) {
                        text = text.Replace(TextCode.SceneObjectShortName + next + TextCode.CloseTag, Maki.SceneObjects.GetShortName(next));
                        next = NextSpecial(ref text, TextCode.SceneObjectShortName);
                    }
                    next = NextSpecial(ref text, TextCode.SceneObjectDescription);
                    while (next != -2) {
                        text = text.Replace(TextCode.SceneObjectDescription + next + TextCode.CloseTag, Maki.SceneObjects.GetDescription(next));
                        next = NextSpecial(ref text, TextCode.SceneObjectDescription);
                    }

                    // These codes name a scene object, but the text comes from its type. The
                    // object's typeID is fetched from Maki.SceneObjects and then looked up in
                    // Maki.SceneObjectTypes.
                    next = NextSpecial(ref text, TextCode.SceneObject_TypeDescription);
                    while (next != -2) {
                        text = text.Replace(TextCode.SceneObject_TypeDescription + next + TextCode.CloseTag, Maki.SceneObjectTypes.GetDescription(Maki.SceneObjects.Get(next).typeID));
                        next = NextSpecial(ref text, TextCode.SceneObject_TypeDescription);
                    }
                    next = NextSpecial(ref text, TextCode.SceneObject_TypeName);
                    while (next != -2) {
                        text = text.Replace(TextCode.SceneObject_TypeName + next + TextCode.CloseTag, Maki.SceneObjectTypes.GetName(Maki.SceneObjects.Get(next).typeID));
                        next = NextSpecial(ref text, TextCode.SceneObject_TypeName);
                    }
                    next = NextSpecial(ref text, TextCode.SceneObject_TypeShortName);
                    while (next != -2) {
                        text = text.Replace(TextCode.SceneObject_TypeShortName + next + TextCode.CloseTag, Maki.SceneObjectTypes.GetShortName(Maki.SceneObjects.Get(next).typeID));
                        next = NextSpecial(ref text, TextCode.SceneObject_TypeShortName);
                    }
                }

                // Type codes here take a type ID directly, unlike the three loops above that go
                // through a scene object.
                if (text.Contains(TextCode.SceneObjectType)) {
                    next = NextSpecial(ref text, TextCode.SceneObjectTypeName);
                    while (next != -2) {
                        text = text.Replace(TextCode.SceneObjectTypeName + next + TextCode.CloseTag, Maki.SceneObjectTypes.GetName(next));
                        next = NextSpecial(ref text, TextCode.SceneObjectTypeName);
                    }
                    next = NextSpecial(ref text, TextCode.SceneObjectTypeShortName);
                    while (next != -2) {
                        text = text.Replace(TextCode.SceneObjectTypeShortName + next + TextCode.CloseTag, Maki.SceneObjectTypes.GetShortName(next));
                        next = NextSpecial(ref text, TextCode.SceneObjectTypeShortName);
                    }
                    next = NextSpecial(ref text, TextCode.SceneObjectTypeDescription);
                    while (next != -2) {
                        text = text.Replace(TextCode.SceneObjectTypeDescription + next + TextCode.CloseTag, Maki.SceneObjectTypes.GetDescription(next));
                        next = NextSpecial(ref text, TextCode.SceneObjectTypeDescription);
                    }
                }

                // Input key codes follow the same ID pattern, resolved through Maki.InputKeys.
                if (text.Contains(TextCode.InputKey)) {
                    next = NextSpecial(ref text, TextCode.InputKeyName);
                    while (next != -2) {
                        text = text.Replace(TextCode.InputKeyName + next + TextCode.CloseTag, Maki.InputKeys.GetName(next));
                        next = NextSpecial(ref text, TextCode.InputKeyName);
                    }
                    next = NextSpecial(ref text, TextCode.InputKeyShortName);
                    while (next != -2) {
                        text = text.Replace(TextCode.InputKeyShortName + next + TextCode.CloseTag, Maki.InputKeys.GetShortName(next));
                        next = NextSpecial(ref text, TextCode.InputKeyShortName);
                    }
                    next = NextSpecial(ref text, TextCode.InputKeyDescription);
                    while (next != -2) {
                        text = text.Replace(TextCode.InputKeyDescription + next + TextCode.CloseTag, Maki.InputKeys.GetDescription(next));
                        next = NextSpecial(ref text, TextCode.InputKeyDescription);
                    }
                }
            }

            // Runs after all built-in codes, so any custom codes brought in by variable strings
            // are also replaced.
            Maki.TextCodes.ReplaceCustomTextCodes(ref text);
        }
        
        /// <summary>
        /// The actor number inside each code selects which schematic actor to read. The index
        /// parameter is only passed on to schematic.ReplaceActorTextCodes, which both branches call
        /// last.
        /// </summary>
        public static string ReplaceActorSpecials(string text, Schematic schematic, int index) {

            // Without TextCode.Actor, only the schematic's own actor codes are applied.
            if (text.Contains(TextCode.Actor)) {
                int next = -2;
                if (text.Contains(TextCode.ActorName)) {
                    next = NextSpecial(ref text, TextCode.ActorName);
                    while (next != -2) {
                        text = text.Replace(TextCode.ActorName + next + TextCode.CloseTag, schematic.GetActorName(next));
                        next = NextSpecial(ref text, TextCode.ActorName);
                    }
                }
                if (text.Contains(TextCode.ActorShortName)) {
                    next = NextSpecial(ref text, TextCode.ActorShortName);
                    while (next != -2) {
                        text = text.Replace(TextCode.ActorShortName + next + TextCode.CloseTag, schematic.GetActorShortName(next));
                        next = NextSpecial(ref text, TextCode.ActorShortName);
                    }
                }
                if (text.Contains(TextCode.ActorDescription)) {
                    next = NextSpecial(ref text, TextCode.ActorDescription);
                    while (next != -2) {
                        // The description comes from the first IContent component on the actor's
                        // object or its children. When none is found, the code is replaced with an
                        // empty string instead of staying in the text.
                        IContent contentComponent = ComponentHelper.GetFirstContent(
                            schematic.GetActorObject(next),
                            ComponentScopeSingle.InChildren
                        );
                        text = text.Replace(
                            TextCode.ActorDescription + next + TextCode.CloseTag,
                            contentComponent != null ? contentComponent.Description : ""
                        );
                        next = NextSpecial(ref text, TextCode.ActorDescription);
                    }
                }
                if (text.Contains(TextCode.ActorIcon)) {
                    next = NextSpecial(ref text, TextCode.ActorIcon);
                    while (next != -2) {
                        IContent contentComponent = ComponentHelper.GetFirstContent(
                            schematic.GetActorObject(next),
                            ComponentScopeSingle.InChildren
                        );
                        // The inserted icon text code is not expanded further by this method.
                        // Callers that need it resolved must run a replacement pass afterwards.
                        text = text.Replace(
                            TextCode.ActorIcon + next + TextCode.CloseTag,
                            contentComponent != null ? contentComponent.IconTextCode : ""
                        );
                        next = NextSpecial(ref text, TextCode.ActorIcon);
                    }
                }

                if (text.Contains(TextCode.ActorTypeName)) {
                    next = NextSpecial(ref text, TextCode.ActorTypeName);
                    while (next != -2) {
                        IContent contentComponent = ComponentHelper.GetFirstContent(
                            schematic.GetActorObject(next),
                            ComponentScopeSingle.InChildren
                        );
                        // Type codes go through the content's TypeContent, so a missing component
                        // or a missing type both give an empty string.
                        IContentSimple contentType = contentComponent != null ? contentComponent.TypeContent : null;
                        text = text.Replace(
                            TextCode.ActorTypeName + next + TextCode.CloseTag,
                            contentType != null ? contentType.Name : ""
                        );
                        next = NextSpecial(ref text, TextCode.ActorTypeName);
                    }
                }
                if (text.Contains(TextCode.ActorTypeShortName)) {
                    next = NextSpecial(ref text, TextCode.ActorTypeShortName);
                    while (next != -2) {
                        IContent contentComponent = ComponentHelper.GetFirstContent(
                            schematic.GetActorObject(next),
                            ComponentScopeSingle.InChildren
                        );
                        IContentSimple contentType = contentComponent != null ? contentComponent.TypeContent : null;
                        text = text.Replace(
                            TextCode.ActorTypeShortName + next + TextCode.CloseTag,
                            contentType != null ? contentType.ShortName : ""
                        );
                        next = NextSpecial(ref text, TextCode.ActorTypeShortName);
                    }
                }
                if (text.Contains(TextCode.ActorTypeDescription)) {
                    next = NextSpecial(ref text, TextCode.ActorTypeDescription);
                    while (next != -2) {
                        IContent contentComponent = ComponentHelper.GetFirstContent(
                            schematic.GetActorObject(next),
                            ComponentScopeSingle.InChildren
                        );
                        IContentSimple contentType = contentComponent != null ? contentComponent.TypeContent : null;
                        text = text.Replace(
                            TextCode.ActorTypeDescription + next + TextCode.CloseTag,
                            contentType != null ? contentType.Description : ""
                        );
                        next = NextSpecial(ref text, TextCode.ActorTypeDescription);
                    }
                }
                if (text.Contains(TextCode.ActorTypeIcon)) {
                    next = NextSpecial(ref text, TextCode.ActorTypeIcon);
                    while (next != -2) {
                        IContent contentComponent = ComponentHelper.GetFirstContent(
                            schematic.GetActorObject(next),
                            ComponentScopeSingle.InChildren
                        );
                        IContentSimple contentType = contentComponent != null ? contentComponent.TypeContent : null;
                        text = text.Replace(
                            TextCode.ActorTypeIcon + next + TextCode.CloseTag,
                            contentType != null ? contentType.IconTextCode : ""
                        );
                        next = NextSpecial(ref text, TextCode.ActorTypeIcon);
                    }
                }
                // Schematic-specific actor codes are replaced after the generic ones.
                schematic.ReplaceActorTextCodes(ref text, index);
                return text;
            } else {
                schematic.ReplaceActorTextCodes(ref text, index);
                return text;
            }
        }

        // Filters for valid specials
        public static int NextSpecial(ref string text, string special, int startPosition = 0) {
            // Any exception, such as a startPosition past the end or non-numeric content, is
            // caught and logged as a warning, and the method returns -2.
            try {
                // The search is ordinal, so culture rules never affect where a prefix is matched.
                int position = text.IndexOf(special, startPosition, System.StringComparison.Ordinal);
                // The prefix must start at least three characters before the end of the text. In a
                // 10-character text a match at 7 passes (8 < 9), but a match at 8 fails (9 < 9).
                if (position != -1 && position + 1 < text.Length - 1) {
                    // The close tag is searched only after the whole prefix, so a close tag
                    // earlier in the text is ignored.
                    int nextClosingBracket = text.IndexOf(TextCode.CloseTag, position + special.Length, System.StringComparison.Ordinal);

                    if (nextClosingBracket != -1) {
                        // For prefix + "12" + close tag, this returns 12. int.Parse accepts
                        // surrounding whitespace and a sign, but throws on any other character,
                        // and that exception leads to the warning below.
                        return int.Parse(text.Substring(position + special.Length, nextClosingBracket - (position + special.Length)));
                    }
                }
            } catch {
                Debug.LogWarning("Wrong use of text code: " + special);
            }

            return -2;
        }
        
        // Filters for valid specials
        public static string NextSpecialString(ref string text, string special, int startPosition = 0) {
            // Same search as NextSpecial, but the content is returned unparsed. An empty string
            // means "not found", so callers cannot tell it apart from a code with empty content.
            try {
                int position = text.IndexOf(special, startPosition, System.StringComparison.Ordinal);
                if (position != -1 && position + 1 < text.Length - 1) {
                    int nextClosingBracket = text.IndexOf(TextCode.CloseTag, position + special.Length, System.StringComparison.Ordinal);

                    if (nextClosingBracket != -1) {
                        return text.Substring(position + special.Length, nextClosingBracket - (position + special.Length));
                    }
                }
            } catch {
                Debug.LogWarning("Wrong use of text code: " + special);
            }

            return "";
        }
        
        // Reads an icon ID and image size values from a text code in the string
        public static void GetIconSize(ref string text, string special, int startPosition, ref int id, ref int width, ref int height) {
            // The code content is split on spaces: the first token is the icon ID, and later
            // tokens that start with TextCode.IconWidth or TextCode.IconHeight carry the sizes.
            string iconInfo = NextSpecialString(ref text, special, startPosition);
            // When no code is found, id, width and height keep whatever values the caller passed
            // in.
            if (iconInfo != "") {
                string[] infos = iconInfo.Split(' ');
                if (infos.Length > 0) {
                    // An unparsable ID becomes -1 instead of TryParse's 0.
                    if (!int.TryParse(infos[0], out id)) {
                        id = -1;
                    }
                    // For content "5 " + IconWidth + "32", id becomes 5, width becomes 32 and
                    // height is left unchanged. Tokens matching neither prefix are ignored, and a
                    // prefix followed by a non-number sets that size to -1.
                    for (int i = 1; i < infos.Length; i++) {
                        if (infos[i].IndexOf(TextCode.IconWidth, 0, System.StringComparison.Ordinal) == 0) {
                            if (!int.TryParse(infos[i].Substring(TextCode.IconWidth.Length), out width)) {
                                width = -1;
                            }
                        } else if (infos[i].IndexOf(TextCode.IconHeight, 0, System.StringComparison.Ordinal) == 0) {
                            if (!int.TryParse(infos[i].Substring(TextCode.IconHeight.Length), out height)) {
                                height = -1;
                            }
                        }
                    }
                }
            }
        }

        // --- Text component formatting helpers

        // Returns the formatting as a string that contains the format including all closing tags
        public static string GetTextFormatString(TextFormat format) {
            // Produces the text color, shadow color and font size codes, each closed with
            // CloseTag, followed by the style code. Colors use the eight-digit RRGGBBAA form from
            // GetColorString.
            return
                TextCode.TextColor                  + GetColorString(format.color)          + TextCode.CloseTag +
                TextCode.TextShadow                 + GetColorString(format.shadowColor)    + TextCode.CloseTag +
                TextCode.TextSize                   + format.fontSize                       + TextCode.CloseTag +
                GetFontStyleString(format.fontStyle);
        }

        // Returns the fontStyle enum as a text code string
        public static string GetFontStyleString(FontStyle style) {
            // Any value other than the four checked ones yields an empty string, so no style code
            // is added.
            if (style == FontStyle.Normal) {
                return TextCode.TextStyle_Normal;
            } else if (FontStyle.Bold == style) {
                return TextCode.TextStyle_Bold;
            } else if (FontStyle.Italic == style) {
                return TextCode.TextStyle_Italic;
            } else if (FontStyle.BoldAndItalic == style) {
                return TextCode.TextStyle_BoldItalic;
            } return "";
        }

        // Returns the TextAlignment enum as a text code string
        public static string GetAlignmentString(TextAlignment alignment) {
            // Unchecked alignment values return an empty string.
            if (alignment == TextAlignment.Left) {
                return TextCode.TextAlign_Left;
            } else if (TextAlignment.Center == alignment) {
                return TextCode.TextAlign_Center;
            } else if (TextAlignment.Right == alignment) {
                return TextCode.TextAlign_Right;
            } return "";
        }

        // Returns the VerticalAlignment enum as a text code string
        public static string GetVAlignmentString(VerticalTextAlignment vAlignment) {
            // Unchecked vertical alignment values return an empty string.
            if (vAlignment == VerticalTextAlignment.Top) {
                return TextCode.TextAlign_Top;
            } else if (VerticalTextAlignment.Middle == vAlignment) {
                return TextCode.TextAlign_Middle;
            } else if (VerticalTextAlignment.Bottom == vAlignment) {
                return TextCode.TextAlign_Bottom;
            } return "";
        }

        /// <summary>
        /// Inserts a space before an uppercase letter that follows a lowercase one, before an
        /// uppercase letter that is followed by a lowercase one, and before '2' or '3' followed by
        /// 'D'. "MaxHPValue" becomes "Max HP Value" and "Use3DModel" becomes "Use 3D Model".
        /// </summary>
        public static string AddSpaceBeforeUpper(string text) {
            // Null and empty input both return an empty string instead of throwing.
            if (string.IsNullOrEmpty(text)) return "";
            StringBuilder newText = new StringBuilder();
            // The first character is copied as it is, since there is nothing before it to compare.
            newText.Append(text[0]);
            for (int i = 1; i < text.Length; i++) {
                // If brfore was no space:
                if (text[i - 1] != ' ') {
                    // And the case changes from lower to upper: Add space before
                    if (i < text.Length - 1) {
                        // Because the middle rule looks at the following letter, runs of capitals
                        // stay together: in "MaxHPValue", 'P' gets no space because the next
                        // letter 'V' is uppercase, while 'V' gets one because 'a' follows.
                        if (char.IsUpper(text[i]) && char.IsLower(text[i - 1]) && char.IsLetter(text[i - 1]) ||
                            char.IsUpper(text[i]) && char.IsLower(text[i + 1]) ||
                            (text[i] == '2' || text[i] == '3') && text[i + 1] == 'D') {
                            newText.Append(' ');
                        }
                    } else {
                        // For the last character there is no following letter, so only the
                        // lowercase-to-uppercase rule applies.
                        if (char.IsLower(text[i - 1]) && char.IsLetter(text[i - 1]) && char.IsUpper(text[i])) {
                            newText.Append(' ');
                        }
                    }
                }
                // Each original character is kept. The method only ever adds spaces and never adds
                // one after an existing space.
                newText.Append(text[i]);
            }
            return newText.ToString();
        }

        // --- Encloses
        public static string Enclose(string text, string begin, string end) {
            return begin + text + end;
        }

        public static string GetEnclosed(string text, string begin, string end) {
            // If begin is missing, extraction starts at index 0. The end marker is always its last
            // occurrence in the text.
            int beginIndexValue = text.IndexOf(begin, System.StringComparison.Ordinal);
            beginIndexValue = beginIndexValue < 0 ? 0 : beginIndexValue + begin.Length;
            // Returns an empty string when end is missing or lies before the start.
            // GetEnclosed("a[b]c[d]e", "[", "]") starts at 2, ends at 7 and returns "b]c[d".
            if (text.LastIndexOf(end, System.StringComparison.Ordinal) - beginIndexValue < 0) return "";

            return text.Substring(beginIndexValue, text.LastIndexOf(end, System.StringComparison.Ordinal) - beginIndexValue);
        }

        // --- Searching and Replacing

        public static string ReplaceFirst(string text, string search, string replace) {
            // Only the first ordinal match is replaced. When search is absent, the text is
            // returned unchanged.
            int pos = text.IndexOf(search, System.StringComparison.Ordinal);
            if (pos < 0) return text;

            return text.Substring(0, pos) + replace + text.Substring(pos + search.Length);
        }

        // --- Hex Colors

        public static string GetColorString(Color32 color) {
            // Writes uppercase RRGGBBAA hex, two digits per channel. Color32(255, 128, 0, 255)
            // gives "FF8000FF".
            return
                color.r.ToString("X2") +
                color.g.ToString("X2") +
                color.b.ToString("X2") +
                color.a.ToString("X2");
        }

        public static Color GetColor(string hex) {
            // Only an exact eight-character RRGGBBAA string is parsed. Six-digit "FF8000" and null
            // both return white, and non-hex characters make byte.Parse throw.
            if (hex != null && hex.Length == 8) {
                // The Color32 is converted implicitly to a Color, so channel 255 becomes 1.0 and
                // 128 becomes about 0.5.
                return new Color32(
                    byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber),
                    byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber),
                    byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber),
                    byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber)
                );
            }
            return Color.white;
        }

        // --- Layers

        public static string GetLayerMaskNames(LayerMask layerMask) {
            // -1 has all 32 bits set, so every layer is included. 0 has none set.
            if (layerMask.value == -1) {
                return "Everything";
            } else if (layerMask.value == 0) {
                return "Nothing";
            } else {
                StringBuilder builder = new StringBuilder();
                // Checks all 32 layer bits. At i = 31 the shift gives int.MinValue, which still
                // works with the mask test.
                for (int i = 0; i < 32; i++) {
                    int shifted = 1 << i;
                    if ((layerMask & shifted) == shifted) {
                        string layerName = LayerMask.LayerToName(i);
                        // Layers without a name are skipped. A mask of only unnamed layers
                        // therefore returns an empty string, and a mask with bits 0 and 2 set
                        // lists those two layer names separated by ", ".
                        if (!string.IsNullOrEmpty(layerName)) {
                            if (builder.Length > 0) {
                                builder.Append(", ");
                            }
                            builder.Append(layerName);
                        }
                    }
                }
                return builder.ToString();
            }
        }

    }
}
