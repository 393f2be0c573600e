/*
 * Yields the tag of a game object picked by the object selection, or an empty string when no
 * object is found. Two instances are equal when their selections are.
 */
using UnityEngine;

namespace Makinom.Formulas
{
	[EditorSettingInfo("Game Object Tag", "The tag of a game object.", "", listName="Game Object/Tag")]
	public class FormulaString_GameObjectTagType : FormulaString_BaseType 
	{
        public FormulaObjectSelection fromObject = new FormulaObjectSelection();

        public override bool Equals(FormulaString_BaseType check)
        {
            if (check is FormulaString_GameObjectTagType)
            {
                return fromObject.Equals((check as FormulaString_GameObjectTagType).fromObject);
            }
            return false;
        }
		
		public override string GetValue(FormulaCall call)
		{
            GameObject gObj = (GameObject)fromObject.GetObject(call);
            if (gObj != null)
            {
                // An object without an assigned tag reports Unity's default "Untagged", not an
                // empty string.
                return gObj.tag;
            }
            return "";
		}
		
		public override string ToString ()
		{
			return "Tag("+fromObject+")";
		}
	}
}
