/*
 * Reads a single string variable from the object variable set addressed by objectID. GetValue gets
 * the handler from Maki.Game.GetObjectVariables and reads the key value from it. Equals treats two
 * instances as equal when both the key and the object ID match.
 */
using Makinom;
using UnityEngine;

namespace Makinom.Schematics {
    // String variable get schematic type.
    [EditorSettingInfo("Object ID Variable", "The string value of an object variable (found by 'Object ID').", "", listName = "Variable/Object ID")]
    public class SchematicString_ObjectIDVariableType: SchematicString_BaseType {
        [EditorHelp("Variable Key", "The key (name) of a string variable that holds the value that will be used.", "")]
        [EditorInfo(expandWidth = true, isVariableField = true, noHorizontal = true, hideName = true, hide = true)]
        public string value = "";

        [EditorHelp("Object ID", "Define the object ID of the object variable.\nIf the object ID doesn't exist yet, it will be created.", "")]
        [EditorInfo(expandWidth = true)]
        public string objectID = "";

        // Is the type the same as the defined check.
        public override bool Equals(SchematicString_BaseType check) {
            // Any other subclass, or null, fails this type test and gives false.
            if(check is SchematicString_ObjectIDVariableType) {
                SchematicString_ObjectIDVariableType typedCheck = (SchematicString_ObjectIDVariableType)check;
                // Both fields must match. The same key under a different objectID is a different
                // source.
                return value == typedCheck.value && objectID == typedCheck.objectID;
            }
            return false;
        }

        // Get the value the type is holding.
        public override string GetValue(Schematic schematic) {
            // A null handler skips the read and gives an empty string.
            VariableHandler handler = Maki.Game.GetObjectVariables(objectID);
            if(handler != null) {
                // The string under this key is read directly, with no list access.
                return handler.GetString(value);
            }
            return "";
        }

		// Get a string value that defines the type.
		public override string ToString () {
			return value + " (" + objectID + ")";
		}
    }
}
