/*
 * Holds the tags of an angle-bracket text markup as public static string fields. The tags are
 * grouped by area: game time and dates, paging and waiting, icons with their position, offset and
 * size, text color, shadow, size, style and alignment, the "<!" and "<-" families, variables,
 * scene objects, actors, languages and input keys. Several groups begin with a short prefix field
 * that every full tag in that group starts with. None of the fields is const or readonly, so any
 * code can reassign a tag at run time, and every later reader of that field then sees the new
 * text.
 */
namespace Makinom
{
    public static class TextCode
    {
        /// <summary>
        /// Constants that end in "=" or "." are open prefixes with no closing "&gt;", while
        /// constants that end in "&gt;" are complete tags on their own.
        /// </summary>
        public static string CloseTag = ">";
        public static string FormatSeparator = "#";

        public static string GameTime = "<time>";

        /// <summary>
        /// Date is a prefix of both DateLocal and DateUTC, so a test for Date alone also matches
        /// those two tags.
        /// </summary>
        public static string Date = "<date.";
        public static string DateLocal = "<date.local=";
        public static string DateUTC = "<date.utc=";

        /// <summary>
        /// NextPage is a complete tag, and it contains the same "#" character used by
        /// FormatSeparator.
        /// </summary>
        public static string NextPage = "<#>";
        public static string Wait = "<wait=";

        public static string ContentIcon = "<content.icon=";
        public static string ResourcesIcon = "<resources.icon=";
        public static string X = "<x=";
        public static string Y = "<y=";
        public static string OffsetX = "<+x=";
        public static string OffsetY = "<+y=";

        /// <summary>
        /// IconSize ends with neither "=" nor "&gt;". The width and height parts differ from their
        /// Attach forms only by a leading space.
        /// </summary>
        public static string IconSize = "<iconsize";
        public static string IconWidth = "w=";
        public static string IconHeight = "h=";
        public static string IconWidthAttach = " w=";
        public static string IconHeightAttach = " h=";

        /// <summary>
        /// Text is a prefix of every tag from TextColor down to TextAlign_Bottom, including the
        /// style and alignment tags that carry no value.
        /// </summary>
        public static string Text = "<text.";
        public static string TextColor = "<text.color=";
        public static string TextShadow = "<text.shadow=";
        public static string TextSize = "<text.size=";

        public static string TextStyle_Normal = "<text.normal>";
        public static string TextStyle_Bold = "<text.bold>";
        public static string TextStyle_Italic = "<text.italic>";
        public static string TextStyle_BoldItalic = "<text.bolditalic>";
        public static string TextAlign_Left = "<text.left>";
        public static string TextAlign_Center = "<text.center>";
        public static string TextAlign_Right = "<text.right>";
        public static string TextAlign_Top = "<text.top>";
        public static string TextAlign_Middle = "<text.middle>";
        public static string TextAlign_Bottom = "<text.bottom>";

        /// <summary>
        /// Reset is a prefix of all seven Reset tags below it, and Last plays the same role for the
        /// seven Last tags.
        /// </summary>
        public static string Reset = "<!";
        public static string ResetFormat = "<!all>";
        public static string ResetColor = "<!color>";
        public static string ResetShadow = "<!shadow>";
        public static string ResetSize = "<!size>";
        public static string ResetStyle = "<!style>";
        public static string ResetAlignment = "<!alignment>";
        public static string ResetVAlignment = "<!valignment>";

        public static string Last = "<-";
        public static string LastFormat = "<-all>";
        public static string LastColor = "<-color>";
        public static string LastShadow = "<-shadow>";
        public static string LastSize = "<-size>";
        public static string LastStyle = "<-style>";
        public static string LastAlignment = "<-alignment>";
        public static string LastVAlignment = "<-valignment>";

        /// <summary>
        /// Variable is a prefix of every var tag. VariableFloat is not a prefix of VariableIFloat
        /// or VariableCFloat, and VariableVector3 is not a prefix of the X, Y and Z forms, because
        /// "=" follows its type name directly.
        /// </summary>
        public static string Variable = "<var.";
        public static string VariableString = "<var.string=";
        public static string VariableBool = "<var.bool=";
        public static string VariableInt = "<var.int=";
        public static string VariableFloat = "<var.float=";
        public static string VariableIFloat = "<var.ifloat=";
        public static string VariableCFloat = "<var.cfloat=";
        public static string VariableVector3 = "<var.vector3=";
        public static string VariableVector3X = "<var.vector3x=";
        public static string VariableVector3Y = "<var.vector3y=";
        public static string VariableVector3Z = "<var.vector3z=";

        /// <summary>
        /// SceneObject is not a prefix of SceneObjectType, because "." comes right after
        /// "sceneobject" in one and "type" in the other.
        /// </summary>
        public static string SceneObject = "<sceneobject.";
        public static string SceneObjectName = "<sceneobject.name=";
        public static string SceneObjectShortName = "<sceneobject.shortname=";
        public static string SceneObjectDescription = "<sceneobject.desc=";
        public static string SceneObjectIcon = "<sceneobject.icon=";
        public static string SceneObject_TypeName = "<sceneobject.type=";
        public static string SceneObject_TypeShortName = "<sceneobject.typeshort=";
        public static string SceneObject_TypeDescription = "<sceneobject.typedesc=";
        public static string SceneObject_TypeIcon = "<sceneobject.icontype=";

        public static string SceneObjectType = "<sceneobjecttype.";
        public static string SceneObjectTypeName = "<sceneobjecttype.name=";
        public static string SceneObjectTypeShortName = "<sceneobjecttype.shortname=";
        public static string SceneObjectTypeDescription = "<sceneobjecttype.desc=";
        public static string SceneObjectTypeIcon = "<sceneobjecttype.icon=";

        /// <summary>
        /// Actor is also a prefix of the four actor type tags, which have no prefix field of their
        /// own.
        /// </summary>
        public static string Actor = "<actor.";
        public static string ActorName = "<actor.name=";
        public static string ActorShortName = "<actor.shortname=";
        public static string ActorDescription = "<actor.desc=";
        public static string ActorIcon = "<actor.icon=";

        public static string ActorTypeName = "<actor.typename=";
        public static string ActorTypeShortName = "<actor.typeshortname=";
        public static string ActorTypeDescription = "<actor.typedesc=";
        public static string ActorTypeIcon = "<actor.typeicon=";

        /// <summary>
        /// Language and InputKey follow the same pattern: a prefix field, then name, shortname,
        /// desc and icon tags.
        /// </summary>
        public static string Language = "<language.";
        public static string LanguageName = "<language.name=";
        public static string LanguageShortName = "<language.shortname=";
        public static string LanguageDescription = "<language.desc=";
        public static string LanguageIcon = "<language.icon=";

        public static string InputKey = "<inputkey.";
        public static string InputKeyName = "<inputkey.name=";
        public static string InputKeyShortName = "<inputkey.shortname=";
        public static string InputKeyDescription = "<inputkey.desc=";
        public static string InputKeyIcon = "<inputkey.icon=";
    }
}
