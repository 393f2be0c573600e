/*
 * Yields the name of a game object picked by the object selection, or an empty string when none is
 * found. Equality depends only on that selection.
 */
using UnityEngine;
using Makinom;

namespace Makinom.Formulas
{
	[EditorSettingInfo("Game Object Name", "The name of a game object.", "", listName="Game Object/Name")]
	public class FormulaString_GameObjectNameType : FormulaString_BaseType 
	{
        public FormulaObjectSelection fromObject = new FormulaObjectSelection();

        public override bool Equals(FormulaString_BaseType check)
        {
            if (check is FormulaString_GameObjectNameType)
            {
                return fromObject.Equals((check as FormulaString_GameObjectNameType).fromObject);
            }
            return false;
        }
		
		public override string GetValue(FormulaCall call)
		{
            GameObject gObj = (GameObject)fromObject.GetObject(call);
            // Unity's overloaded null check also treats a destroyed object as missing, so it gives
            // "" instead of a name.
            if (gObj != null)
            {
                return gObj.name;
            }
            return "";
		}
		
		public override string ToString ()
		{
			return "Name("+fromObject+")";
		}
	}
}
