/*
 * Reads a single string variable reached through selected data. GetValue gets the selected data
 * handlers for the schematic, asks each for variable handlers under the resolved key and
 * objectScope, and reads from the first handler that has a string under value. Each temporary list
 * is added to Maki.Pooling once the search through it ends, whether or not a match was found.
 * Equals compares the key and the selected data setting but not objectScope.
 */
using Makinom;
using System.Collections.Generic;

namespace Makinom.Schematics {
    // String variable get schematic type.
    [EditorSettingInfo("Selected Data Variable", "The string value of a variable stored in selected data.", "", listName = "Variable/Selected Data")]
    public class SchematicString_SelectedDataVariableType: SchematicString_BaseType {

        [EditorHelp("Variable Key", "The key (name) of a string variable that holds the value that will be used.", "")]
        [EditorInfo(expandWidth = true, isVariableField = true, noHorizontal = true, hideName = true, hide = true)]
        public string value = "";

        /// <summary>
        /// Provides the selected data handlers and the key passed to GetVariableHandlers.
        /// </summary>
        public SchematicSelectedData selectedData = new SchematicSelectedData();

        [EditorHelp("Scope", "Select the scope of object variable components that will be used:\n- Single: A single object variable component attached to the game object.\n- In Children: A single object variable component attached to the game object or any child object.\n- In Parent: A single object variable component attached to the game object or any parent object.\n- From Root: A single object variable component attached to the game object's root or any child object (from the root).\n- All: All object variable components attached to the game object.\n- All In Children: All object variable components attached to the game object and child objects.\n- All In Parent: All object variable components attached to the game object and parent objects.\n- All From Root: All object variable components attached to the game object's root and child objects (from the root).", "")]
        public ComponentScope objectScope = ComponentScope.InChildren;

        /// <summary>
        /// Keeps all field defaults.
        /// </summary>
        public SchematicString_SelectedDataVariableType(): base() {}

        /// <summary>
        /// Sets only the variable key; the other fields keep their defaults.
        /// </summary>
        public SchematicString_SelectedDataVariableType(string value): base() {
            this.value = value;
        }

        // Is the type the same as the defined check.
        public override bool Equals(SchematicString_BaseType check) {
            // Any other subclass, or null, fails the type test and gives false.
            if(check is SchematicString_SelectedDataVariableType) {
                SchematicString_SelectedDataVariableType typedCheck = (SchematicString_SelectedDataVariableType)check;
                // objectScope is ignored, so instances that differ only in scope compare equal.
                return value == typedCheck.value && selectedData.Equals(typedCheck.selectedData);
            }
            return false;
        }

        // Get the value the type is holding.
        public override string GetValue(Schematic schematic) {
            // This list is added to the pool on every path out, so it is not kept after the call.
            List<SelectedDataHandler> selected = selectedData.GetHandlers(schematic);
            if(selected.Count > 0) {
                // Resolved once and used for all selected entries.
                string key = selectedData.key.GetValue(schematic);
                for(int i=0;i<selected.Count;i++) {
                    if(selected[i] != null) {
                        List<VariableHandler> handlers = selected[i].GetVariableHandlers(key, objectScope);
                        for(int j=0;j<handlers.Count;j++) {
                            // KeyExistsString makes the search skip handlers lacking this string
                            // key. The first handler that has it wins, in entry order, then
                            // handler order.
                            if(handlers[j] != null && handlers[j].KeyExistsString(value)) {
                                VariableHandler use = handlers[j];
                                // Both lists are pooled before the read. The handler was copied to
                                // use first, so the read does not touch the pooled list.
                                Maki.Pooling.SelectedDataHandlerLists.Add(selected);
                                Maki.Pooling.VariableHandlerLists.Add(handlers);
                                return use.GetString(value);
                            }
                        }
                        // Pools this entry's handler list when none of its handlers had the key.
                        Maki.Pooling.VariableHandlerLists.Add(handlers);
                    }
                }
            }
            // Also reached for an empty selection, so that list is pooled as well.
            Maki.Pooling.SelectedDataHandlerLists.Add(selected);
            return "";
        }

		// Get a string value that defines the type.
		public override string ToString () {
			// Shows the key and selected data setting, not the scope.
			return value + " (" + selectedData + ")";
		}
    }
}
