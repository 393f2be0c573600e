/*
 * Each type here supplies a string from one source a designer picks: a fixed text, a PlayerPrefs
 * key, or a string variable or string variable list reached through a game object or through
 * selected data. Every type overrides GetValue(DataCall) and resolves its source each time it is
 * called. When the object, component, handler or key can't be found, it falls back to an empty
 * string. The selected-data types take handler lists from shared pools and hand every list back on
 * each exit path, so the string is read before the lists are released. SetData on the object-based
 * types rebuilds their GameObjectSelection from a stored objectOrigin/objectKey pair.
 */
using static Makinom.Maki;
using Makinom.Behaviours;
using Makinom;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Makinom
{
    #region Object Variable List
    /// <summary>
    /// Reads one entry of a string variable list held by the first ObjectVariablesComponent found
    /// on or below the selected game object.
    /// </summary>
    [EditorSettingInfo("Object Variable List", "The string value of an object variable list (from a game object).", "", listName = "Variable List/Object")]
    public class StringValue_ObjectVariableListType : StringValue_BaseType
    {
        /// <summary>
        /// Key of the string list inside the handler's Lists; passed unchanged to Lists.GetString.
        /// </summary>
        [EditorHelp("Variable Key", "The key (name) of a string variable that holds the value that will be used.", "")]
        [EditorInfo(expandWidth = true, isVariableField = true, noHorizontal = true, hideName = true, hide = true)]
        public string value = "";
        /// <summary>
        /// Chooses the game object per call; GetValue resolves it again on every call, so a
        /// changing selection is followed.
        /// </summary>
        public GameObjectSelection objectOrigin = new GameObjectSelection();
        [EditorHelp("Scope", "Select the scope of object variable components that will be used:\n- Single: A single object variable component attached to the game object.\n- In Children: A single object variable component attached to the game object or any child object.\n- In Parent: A single object variable component attached to the game object or any parent object.\n- From Root: A single object variable component attached to the game object's root or any child object (from the root).\n- All: All object variable components attached to the game object.\n- All In Children: All object variable components attached to the game object and child objects.\n- All In Parent: All object variable components attached to the game object and parent objects.\n- All From Root: All object variable components attached to the game object's root and child objects (from the root).", "")]
        public ComponentScope objectScope = ComponentScope.InChildren;
        /// <summary>
        /// Forwarded to Lists.GetString, which decides between the given index, a random entry or
        /// the last entry.
        /// </summary>
        [EditorHelp("List Origin", "Select which list index will be used:\n- Index: The value of a defined index.\n- Random: The value of a random index in the list.\n- Last: The last value of the list.", "")]
        public VariableListGetType listOrigin = VariableListGetType.Index;
        /// <summary>
        /// Only shown in the editor for Index, but GetValue evaluates it on every call regardless;
        /// the float is truncated toward zero by the int cast, so 2.9 becomes index 2.
        /// </summary>
        [EditorHelp("List Index", "Define the index that will be used.", "")]
        [EditorLayout("listOrigin", VariableListGetType.Index, endCheckGroup=true)]
        public FloatValue listIndex=new FloatValue();
        /// <summary>
        /// Forwarded to Lists.GetString, so with true each read also changes the stored list.
        /// </summary>
        [EditorHelp("Remove From List", "Removes the used value from the list.", "")]
        public bool removeFromList = false;

        /// <summary>
        /// Calls the base first, then replaces objectOrigin entirely when the data holds an int
        /// "objectOrigin" entry; without that entry the current selection is kept.
        /// </summary>
        public override void SetData(DataObject data)
        {
            base.SetData(data);
            if (data.Contains<int>("objectOrigin"))
            {
                objectOrigin = new GameObjectSelection();
                // The enum is read through the ref into the fresh selection's type field,
                // overwriting its default.
                data.Get<GameObjectType>("objectOrigin", ref objectOrigin.type);
                // Only a SelectedData origin needs a key: a new BaseSelectedData with Global
                // origin is keyed by the stored "objectKey" string, which starts out empty before
                // the read.
                if (GameObjectType.SelectedData == objectOrigin.type)
                {
                    string objectKey = "";
                    data.Get<string>("objectKey", ref objectKey);
                    objectOrigin.selectedData = new BaseSelectedData();
                    objectOrigin.selectedData.origin = SelectedDataOriginSimple.Global;
                    objectOrigin.selectedData.key = new StringValue(objectKey);
                }
            }
        }

        /// <summary>
        /// Resolves object, then component, then handler; any missing link, or a handler without
        /// lists, ends in the empty-string return at the bottom.
        /// </summary>
        public override string GetValue(DataCall call)
        {
            VariableHandler handler = null;
            GameObject gameObject = objectOrigin.GetObject(call);
            if (gameObject != null)
            {
                // The scope's single form finds the first match, so only one component's variables
                // are ever consulted.
                ObjectVariablesComponent objectVariablesComponent = ComponentHelper.Get<ObjectVariablesComponent>(gameObject, ComponentHelper.ToSingleScope(objectScope));
                if (objectVariablesComponent != null)
                {
                    handler = objectVariablesComponent.Handler;
                }
            }
            if (handler != null)
            {
                // Guards the Lists access; a handler without lists yields an empty string instead
                // of reaching Lists.
                if (handler.HasLists)
                {
                    // A null listIndex is passed as -1; otherwise e.g. a FloatValue of 3.0 gives
                    // index 3.
                    return handler.Lists.GetString(value, listOrigin, listIndex != null ? (int)listIndex.GetValue(call) : -1, removeFromList);
                }
            }
            // Shared result for every failure, so it can't be told apart from a stored empty
            // string.
            return "";
        }

        /// <summary>
        /// Editor label: the key followed by the object selection in parentheses.
        /// </summary>
        public override string ToString()
        {
            return value + " (" + objectOrigin.ToString() + ")";
        }
    }
    #endregion
    #region Object Variable
    /// <summary>
    /// Reads a single string variable from the first ObjectVariablesComponent found on or below the
    /// selected game object.
    /// </summary>
    [EditorSettingInfo("Object Variable", "The string value of an object variable (from a game object).", "", listName = "Variable/Object")]
    public class StringValue_ObjectVariableType : StringValue_BaseType
    {
        [EditorHelp("Variable Key", "The key (name) of a string variable that holds the value that will be used.", "")]
        [EditorInfo(expandWidth = true, isVariableField = true, noHorizontal = true, hideName = true, hide = true)]
        public string value = "";
        public GameObjectSelection objectOrigin = new GameObjectSelection();
        [EditorHelp("Scope", "Select the scope of object variable components that will be used:\n- Single: A single object variable component attached to the game object.\n- In Children: A single object variable component attached to the game object or any child object.\n- In Parent: A single object variable component attached to the game object or any parent object.\n- From Root: A single object variable component attached to the game object's root or any child object (from the root).\n- All: All object variable components attached to the game object.\n- All In Children: All object variable components attached to the game object and child objects.\n- All In Parent: All object variable components attached to the game object and parent objects.\n- All From Root: All object variable components attached to the game object's root and child objects (from the root).", "")]
        public ComponentScope objectScope = ComponentScope.InChildren;

        /// <summary>
        /// Same conversion as the list type: only an int "objectOrigin" entry triggers a rebuild,
        /// and a SelectedData origin gets a Global key from "objectKey".
        /// </summary>
        public override void SetData(DataObject data)
        {
            base.SetData(data);
            if (data.Contains<int>("objectOrigin"))
            {
                objectOrigin = new GameObjectSelection();
                data.Get<GameObjectType>("objectOrigin", ref objectOrigin.type);
                if (GameObjectType.SelectedData == objectOrigin.type)
                {
                    string objectKey = "";
                    data.Get<string>("objectKey", ref objectKey);
                    objectOrigin.selectedData = new BaseSelectedData();
                    objectOrigin.selectedData.origin = SelectedDataOriginSimple.Global;
                    objectOrigin.selectedData.key = new StringValue(objectKey);
                }
            }
        }

        /// <summary>
        /// Returns an empty string when no object or component is found; otherwise the handler's
        /// answer is returned as is.
        /// </summary>
        public override string GetValue(DataCall call)
        {
            VariableHandler handler = null;
            GameObject gameObject = objectOrigin.GetObject(call);
            if (gameObject != null)
            {
                ObjectVariablesComponent objectVariablesComponent = ComponentHelper.Get<ObjectVariablesComponent>(gameObject, ComponentHelper.ToSingleScope(objectScope));
                if (objectVariablesComponent != null)
                {
                    handler = objectVariablesComponent.Handler;
                }
            }
            if (handler != null)
            {
                // Whatever the handler returns for an unknown key is passed through unchanged.
                return handler.GetString(value);
            }
            return "";
        }

        public override string ToString()
        {
            return value + " (" + objectOrigin.ToString() + ")";
        }
    }
    #endregion
    #region PlayerPrefs
    /// <summary>
    /// Reads a string directly from Unity's PlayerPrefs, with no game object or handler involved.
    /// </summary>
    [EditorSettingInfo("Player Prefs", "The string value of a PlayerPrefs variable.", "", listName = "Variable/Player Prefs")]
    public class StringValue_PlayerPrefsType : StringValue_BaseType
    {
        [EditorHelp("PlayerPrefs Key", "The key (name) of a string PlayerPrefs variable that holds the value that will be used.", "")]
        [EditorInfo(expandWidth = true, isVariableField = true, noHorizontal = true, hideName = true, hide = true)]
        public string value = "";

        public override string GetValue(DataCall call)
        {
            // Unity's PlayerPrefs.GetString returns an empty string when the key has never been
            // set.
            return PlayerPrefs.GetString(value);
        }

        public override string ToString()
        {
            return value + " (PlayerPrefs)";
        }
    }
    #endregion
    #region Selected Data Variable List
    /// <summary>
    /// Searches every handler in the selected data for the first variable list that holds the key,
    /// and reads one entry from it.
    /// </summary>
    [EditorSettingInfo("Selected Data Variable List", "The string value of a variable list stored in selected data.", "", listName = "Variable List/Selected Data")]
    public class StringValue_SelectedDataVariableListType : StringValue_BaseType
    {
        [EditorHelp("Variable Key", "The key (name) of a string variable that holds the value that will be used.", "")]
        [EditorInfo(expandWidth = true, isVariableField = true, noHorizontal = true, hideName = true, hide = true)]
        public string value = "";
        /// <summary>
        /// Supplies both the list of SelectedDataHandlers and the key used to look up variable
        /// handlers inside each of them.
        /// </summary>
        public BaseSelectedData selectedData = new BaseSelectedData();
        [EditorHelp("Scope", "Select the scope of object variable components that will be used:\n- Single: A single object variable component attached to the game object.\n- In Children: A single object variable component attached to the game object or any child object.\n- In Parent: A single object variable component attached to the game object or any parent object.\n- From Root: A single object variable component attached to the game object's root or any child object (from the root).\n- All: All object variable components attached to the game object.\n- All In Children: All object variable components attached to the game object and child objects.\n- All In Parent: All object variable components attached to the game object and parent objects.\n- All From Root: All object variable components attached to the game object's root and child objects (from the root).", "")]
        public ComponentScope objectScope = ComponentScope.InChildren;
        [EditorHelp("List Origin", "Select which list index will be used:\n- Index: The value of a defined index.\n- Random: The value of a random index in the list.\n- Last: The last value of the list.", "")]
        public VariableListGetType listOrigin = VariableListGetType.Index;
        [EditorHelp("List Index", "Define the index that will be used.", "")]
        [EditorLayout("listOrigin", VariableListGetType.Index, endCheckGroup = true)]
        public FloatValue listIndex = new FloatValue();
        [EditorHelp("Remove From List", "Removes the used value from the list.", "")]
        public bool removeFromList = false;

        /// <summary>
        /// Walks the selected-data handlers in order, then each one's variable handlers in order;
        /// the first match wins, so handler order decides the result when several hold the key.
        /// </summary>
        public override string GetValue(DataCall call)
        {
            List<SelectedDataHandler> selectedDataHandlers = selectedData.GetHandlers(call);
            if (selectedDataHandlers.Count > 0)
            {
                // Evaluated once before the loop and reused for every handler, so a changing key
                // value is read only once per call.
                string key = selectedData.key.GetValue(call);
                for (int i = 0; i < selectedDataHandlers.Count; i++)
                {
                    if (selectedDataHandlers[i] != null)
                    {
                        // Each call yields a fresh pooled list that is handed back either on a
                        // match or after its inner loop.
                        List<VariableHandler> variableHandlers = selectedDataHandlers[i].GetVariableHandlers(key, objectScope);
                        for (int j = 0; j < variableHandlers.Count; j++)
                        {
                            // Requires lists and an existing string list under the key before
                            // reading, so a handler that lacks the key is skipped rather than
                            // returning an empty result.
                            if (variableHandlers[j] != null && variableHandlers[j].HasLists && variableHandlers[j].Lists.KeyExistsString(value))
                            {
                                VariableHandler variableHandler = variableHandlers[j];
                                // Both pooled lists are handed back before the return; the local
                                // variableHandler keeps the match reachable after its list is
                                // released.
                                Pooling.SelectedDataHandlerLists.Add(selectedDataHandlers);
                                Pooling.VariableHandlerLists.Add(variableHandlers);
                                return variableHandler.Lists.GetString(value, listOrigin, listIndex != null ? (int)listIndex.GetValue(call) : -1, removeFromList);
                            }
                        }
                        // No match in this handler: its list is handed back before moving on to
                        // the next selected-data handler.
                        Pooling.VariableHandlerLists.Add(variableHandlers);
                    }
                }
            }
            // Also reached when GetHandlers returned an empty list, so that list is handed back
            // too.
            Pooling.SelectedDataHandlerLists.Add(selectedDataHandlers);
            return "";
        }

        public override string ToString()
        {
            return value + " (" + selectedData.ToString() + ")";
        }
    }
    #endregion
    #region Selected Data Variable
    /// <summary>
    /// Same search as the list type, but reads a single string variable from the first handler
    /// whose variables contain the key.
    /// </summary>
    [EditorSettingInfo("Selected Data Variable", "The string value of a variable stored in selected data.", "", listName = "Variable/Selected Data")]
    public class StringValue_SelectedDataVariableType : StringValue_BaseType
    {
        [EditorHelp("Variable Key", "The key (name) of a string variable that holds the value that will be used.", "")]
        [EditorInfo(expandWidth = true, isVariableField = true, noHorizontal = true, hideName = true, hide = true)]
        public string value = "";
        public BaseSelectedData selectedData = new BaseSelectedData();
        [EditorHelp("Scope", "Select the scope of object variable components that will be used:\n- Single: A single object variable component attached to the game object.\n- In Children: A single object variable component attached to the game object or any child object.\n- In Parent: A single object variable component attached to the game object or any parent object.\n- From Root: A single object variable component attached to the game object's root or any child object (from the root).\n- All: All object variable components attached to the game object.\n- All In Children: All object variable components attached to the game object and child objects.\n- All In Parent: All object variable components attached to the game object and parent objects.\n- All From Root: All object variable components attached to the game object's root and child objects (from the root).", "")]
        public ComponentScope objectScope = ComponentScope.InChildren;

        public override string GetValue(DataCall call)
        {
            List<SelectedDataHandler> selectedDataHandlers = selectedData.GetHandlers(call);
            if (selectedDataHandlers.Count > 0)
            {
                string key = selectedData.key.GetValue(call);
                for (int i = 0; i < selectedDataHandlers.Count; i++)
                {
                    if (selectedDataHandlers[i] != null)
                    {
                        List<VariableHandler> variableHandlers = selectedDataHandlers[i].GetVariableHandlers(key, objectScope);
                        for (int j = 0; j < variableHandlers.Count; j++)
                        {
                            // KeyExistsString prevents a handler without the key from ending the
                            // search early with a default value.
                            if (variableHandlers[j] != null && variableHandlers[j].KeyExistsString(value))
                            {
                                VariableHandler variableHandler = variableHandlers[j];
                                Pooling.SelectedDataHandlerLists.Add(selectedDataHandlers);
                                Pooling.VariableHandlerLists.Add(variableHandlers);
                                return variableHandler.GetString(value);
                            }
                        }
                        Pooling.VariableHandlerLists.Add(variableHandlers);
                    }
                }
            }
            // Hands back the outer list on the not-found path, including when it was empty.
            Pooling.SelectedDataHandlerLists.Add(selectedDataHandlers);
            return "";
        }

        public override string ToString()
        {
            return value + " (" + selectedData.ToString() + ")";
        }
    }
    #endregion
    #region Value
    /// <summary>
    /// Returns the stored text unchanged; the parameterless constructor keeps the empty default.
    /// </summary>
    [EditorSettingInfo("Value", "A defined value.", "", listName = "Value/Value")]
    public class StringValue_ValueType : StringValue_BaseType
    {
        [EditorHelp("Value", "The text will be used as value.", "")]
        [EditorInfo(expandWidth = true, isVariableField = true, noHorizontal = true, hideName = true, hide = true)]
        public string value = "";

        public StringValue_ValueType() { }

        /// <summary>
        /// Lets code build a fixed value directly, e.g. new StringValue_ValueType("Start") always
        /// yields "Start".
        /// </summary>
        public StringValue_ValueType(string value)
        {
            this.value = value;
        }

        public override string GetValue(DataCall call)
        {
            return value;
        }

        public override string ToString()
        {
            return value;
        }
    }
    #endregion
}
