/*
 * Reads a string from a global variable list. GetValue checks that the game's global variables
 * have lists, then fetches the entry under key value using listOrigin, the index from listIndex,
 * and the removeFromList flag. When no lists exist, it returns an empty string.
 */
using Makinom;
using UnityEngine;

namespace Makinom.Schematics {
    // String variable get schematic type.
    [EditorSettingInfo("Global Variable List", "The string value of a global variable list.", "", listName = "Variable List/Global")]
    public class SchematicString_GlobalVariableListType: SchematicString_BaseType {
        [EditorHelp("Variable Key", "The key (name) of a string variable that holds the value that will be used.", "")]
        [EditorInfo(expandWidth = true, isVariableField = true, noHorizontal = true, hideName = true, hide = true)]
        public string value = "";

        [EditorHelp("List Origin", "Select which list index will be used:\n- Index: The value of a defined index.\n- Random: The value of a random index in the list.\n- Last: The last value of the list.", "")]
        public VariableListGetType listOrigin = VariableListGetType.Index;

        [EditorHelp("List Index", "Define the index that will be used.", "")]
        [EditorLayout("listOrigin", VariableListGetType.Index, endCheckGroup = true)]
        public SchematicFloat listIndex = new SchematicFloat();

        [EditorHelp("Remove From List", "Removes the used value from the list.", "")]
		public bool removeFromList = false;

        // Get the value the type is holding.
        public override string GetValue(Schematic schematic) {
            if(Maki.Game.Variables.HasLists) {
                // listIndex is evaluated on every call, even when listOrigin is not Index. Its
                // float result is truncated by the int cast, so 2.7 becomes index 2. A null
                // listIndex passes -1 instead.
                return Maki.Game.Variables.Lists.GetString(value, listOrigin, (listIndex != null ? (int)listIndex.GetValue(schematic) : -1), removeFromList);
            }
            return "";
        }

		// Get a string value that defines the type.
		public override string ToString () {
			// Shows only the key, not the origin, index or remove setting.
			return value + "(Global Variable List)";
		}
    }
}
