/*
 * Reads a string from a variable list stored on a game object's object variables component.
 * GetValue resolves the game object through fromObject, looks up one ObjectVariablesComponent
 * within objectScope, takes its Handler, and fetches the entry under key value by listOrigin,
 * listIndex and removeFromList. Each step can fail, and a failure at any point makes the result an
 * empty string. Unlike the other list types here, the source is found per call from the scene, so
 * the result follows whichever object the selection resolves to at that moment.
 */
using Makinom;
using Makinom.Behaviours;
using UnityEngine;

namespace Makinom.Schematics {
    // String variable get schematic type.
    [EditorSettingInfo("Object Variable List", "The string value of an object variable list (from a game object).", "", listName = "Variable List/Object")]
    public class SchematicString_ObjectVariableListType: SchematicString_BaseType {
        [EditorHelp("Variable Key", "The key (name) of a string variable that holds the value that will be used.", "")]
        [EditorInfo(expandWidth = true, isVariableField = true, noHorizontal = true, hideName = true, hide = true)]
        public string value = "";

        /// <summary>
        /// Chooses the game object whose component supplies the variables, resolved anew on every
        /// GetValue call.
        /// </summary>
        public SchematicObjectSelection fromObject = new SchematicObjectSelection();

        /// <summary>
        /// GetValue passes this through ComponentHelper.ToSingleScope and looks up a single
        /// component, so values come from one component even when an All scope is chosen.
        /// </summary>
        [EditorHelp("Scope", "Select the scope of object variable components that will be used:\n- Single: A single object variable component attached to the game object.\n- In Children: A single object variable component attached to the game object or any child object.\n- In Parent: A single object variable component attached to the game object or any parent object.\n- From Root: A single object variable component attached to the game object's root or any child object (from the root).\n- All: All object variable components attached to the game object.\n- All In Children: All object variable components attached to the game object and child objects.\n- All In Parent: All object variable components attached to the game object and parent objects.\n- All From Root: All object variable components attached to the game object's root and child objects (from the root).", "")]
        public ComponentScope objectScope = ComponentScope.InChildren;

        [EditorHelp("List Origin", "Select which list index will be used:\n- Index: The value of a defined index.\n- Random: The value of a random index in the list.\n- Last: The last value of the list.", "")]
        public VariableListGetType listOrigin = VariableListGetType.Index;

        [EditorHelp("List Index", "Define the index that will be used.", "")]
        [EditorLayout("listOrigin", VariableListGetType.Index, endCheckGroup = true)]
        public SchematicFloat listIndex = new SchematicFloat();

        [EditorHelp("Remove From List", "Removes the used value from the list.", "")]
		public bool removeFromList = false;

        // Get the value the type is holding.
        public override string GetValue(Schematic schematic) {
            // Stays null unless both the game object and its component are found. The check below
            // relies on that.
            VariableHandler handler = null;
            GameObject useObject = fromObject.GetObject(schematic);
            if(useObject != null) {
                // Get returns a single ObjectVariablesComponent, so only the first match under the
                // converted scope is used.
                ObjectVariablesComponent useObjectVariables = ComponentHelper.Get<ObjectVariablesComponent>(useObject, ComponentHelper.ToSingleScope(objectScope));
                if(useObjectVariables != null) {
                    handler = useObjectVariables.Handler;
                }
            }
            // Both checks are needed: a missing component leaves handler null, and a handler
            // without list variables has no Lists to read.
            if(handler != null) {
                if(handler.HasLists) {
                    // The float index is truncated by the int cast, so 0.9 becomes 0. A null
                    // listIndex passes -1.
                    return handler.Lists.GetString(value, listOrigin, (listIndex != null ? (int)listIndex.GetValue(schematic) : -1), removeFromList);
                }
            }
            // Reached when the object, component, handler or lists are missing.
            return "";
        }

		// Get a string value that defines the type.
		public override string ToString () {
			// Shows the key and the object selection, but not the scope or list settings.
			return value + " (" + fromObject + ")";
		}
    }
}
