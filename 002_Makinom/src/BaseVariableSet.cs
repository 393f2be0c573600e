/*
 * Works out which variable handlers a variable change targets, and applies that change either to a
 * single variable or to an element of a variable list. BaseVariableOriginSet adds list origins to
 * the plain origins, and uses listChange and listIndex to choose where a list change goes. A
 * caller first gets handlers through GetHandlers or GetFirstHandler, then calls Remove or one of
 * the Change methods for each handler with a key. IsList decides in every one of these methods
 * whether handler.Lists or the handler itself is used. BaseVariableSet adds the variable key and
 * shows it in ToString.
 */
using System;
using System.Collections.Generic;
using static Makinom.Maki;
using UnityEngine;
using Makinom.Behaviours;

namespace Makinom
{
    /// <summary>
    /// Each list origin resolves handlers the same way as its non-list counterpart; the two differ
    /// only when IsList routes a change to handler.Lists.
    /// </summary>
    public class BaseVariableOriginSet : BaseData
    {
        /// <summary>
        /// Read for both SelectedData and SelectedDataList; its key names the variables taken from
        /// each selected handler.
        /// </summary>
        [EditorLayout(new string[] { "origin", "origin" }, new object[] { ListVariableOrigin.SelectedData, ListVariableOrigin.SelectedDataList }, endCheckGroup = true, needed = Needed.Basic, autoInit = true)]
        public BaseSelectedData selectedData;
        /// <summary>
        /// Read for both Object and ObjectList to find the game objects whose object variable
        /// components are used.
        /// </summary>
        [EditorLayout(new string[] { "origin", "origin" }, new object[] { ListVariableOriginSimple.Object, ListVariableOriginSimple.ObjectList }, endCheckGroup = true, needed = Needed.Basic, autoInit = true)]
        public GameObjectSelection fromObject;
        /// <summary>
        /// Converted to int by truncation before use, so a value of 2.7 becomes index 2. When the
        /// field is null, -1 is passed instead.
        /// </summary>
        [EditorHelp("List Index", "Define the index that will be used.\nThe minimum index is 0, an index exceeding the current list will fill it with empty values (e.g. 0, false).", "")]
        [EditorLayout(new string[] { "listChange", "listChange" }, new object[] { VariableListChangeType.Insert, VariableListChangeType.Set }, endCheckGroup = true, endGroups = 2, needed = Needed.Basic, autoInit = true)]
        public FloatValue listIndex;
        /// <summary>
        /// The chosen value decides both where handlers come from and, through IsList, whether
        /// changes go to lists.
        /// </summary>
        [EditorHelp("Variable Origin", "Select the origin of the variable:\n- Global: A global variable, they are persistent and available everywhere, everytime.\n- Object: An object variable, they are bound to objects in the scene by an object ID (uses a game object with an 'Object Variables' component).\n- Object ID: An object variable, they are bound to objects in the scene by an object ID (uses an 'Object ID').\n- Global List: A global variable list, they are persistent and available everywhere, everytime.\n- Object List: An object variable list, they are bound to objects in the scene by an object ID (uses a game object with an 'Object Variables' component).\n- Object ID List: An object variable list, they are bound to objects in the scene by an object ID (uses an 'Object ID').\n- Selected Data: Variable handlers stored in selected data.\n- Selected Data List: Variable lists of variable handlers stored in selected data.", "")]
        public ListVariableOriginSimple origin = ListVariableOriginSimple.Global;
        /// <summary>
        /// Shared by the Object and SelectedData origins in both the plain and list forms;
        /// GetFirstHandler narrows it to a single-component scope.
        /// </summary>
        [EditorHelp("Scope", "Select the scope of object variable components that will be used:\n- Single: A single object variable component attached to the game object.\n- In Children: A single object variable component attached to the game object or any child object.\n- In Parent: A single object variable component attached to the game object or any parent object.\n- From Root: A single object variable component attached to the game object's root or any child object (from the root).\n- All: All object variable components attached to the game object.\n- All In Children: All object variable components attached to the game object and child objects.\n- All In Parent: All object variable components attached to the game object and parent objects.\n- All From Root: All object variable components attached to the game object's root and child objects (from the root).", "")]
        [EditorLayout(new string[] { "origin", "origin", "origin", "origin" }, new object[] { ListVariableOriginSimple.Object, ListVariableOriginSimple.ObjectList, ListVariableOriginSimple.SelectedData, ListVariableOriginSimple.SelectedDataList }, endCheckGroup = true, needed = Needed.Basic)]
        public ComponentScope objectScope = ComponentScope.InChildren;
        [EditorHelp("Object ID", "Define the object ID of the object variable.\nIf the object ID doesn't exist yet, it will be created.", "")]
        [EditorInfo(expandWidth=true)]
        [EditorLayout(new string[] { "origin", "origin" }, new object[] { ListVariableOriginSimple.ObjectID, ListVariableOriginSimple.ObjectIDList }, endCheckGroup = true, setDefault = true, defaultValue = "", needed = Needed.Basic)]
        public string objectID = "";
        /// <summary>
        /// Passed with listIndex to every handler.Lists call; it has no effect on non-list origins.
        /// </summary>
        [EditorHelp("List Change", "Select how the list will be changed:\n- Add: The value will be added at the end of the list. Removing will remove the whole list.\n- Insert: The value will be inserted at a defined index. Removing will remove the index.\n- Set: The value will be set to a defined index.\n- Random: The value will be set to a random index in the list.\n- Last: The value will be set to the last index of the list.", "")]
        [EditorLayout(new string[] { "origin", "origin", "origin", "origin" }, new object[] { ListVariableOriginSimple.GlobalList, ListVariableOriginSimple.ObjectList, ListVariableOriginSimple.ObjectIDList, ListVariableOriginSimple.SelectedDataList }, needed = Needed.Basic)]
        public VariableListChangeType listChange = VariableListChangeType.Add;

        /// <summary>
        /// The base load runs first so that origin is known before the "fromObject" check.
        /// </summary>
        public override void SetData(DataObject data)
        {
            base.SetData(data);
            // When "fromObject" is stored as an int, the selection is rebuilt from it for both
            // object origins. A selected-data type also takes its global key from "objectKey".
            if (data.Contains<int>("fromObject") && (ListVariableOriginSimple.Object == origin || ListVariableOriginSimple.ObjectList == origin))
            {
                fromObject = new GameObjectSelection();
                data.Get<GameObjectType>("fromObject", ref fromObject.type);
                if (GameObjectType.SelectedData == fromObject.type)
                {
                    string key = "";
                    data.Get<string>("objectKey", ref key);
                    fromObject.selectedData = new BaseSelectedData();
                    fromObject.selectedData.origin = SelectedDataOriginSimple.Global;
                    fromObject.selectedData.key = new StringValue(key);
                }
            }
        }

        #region Getters
        /// <summary>
        /// True for the four list origins (GlobalList, ObjectList, ObjectIDList, SelectedDataList);
        /// every Remove and Change method branches on this.
        /// </summary>
        public bool IsList
        { get { return ListVariableOriginSimple.GlobalList == origin || ListVariableOriginSimple.ObjectList == origin || ListVariableOriginSimple.ObjectIDList == origin || ListVariableOriginSimple.SelectedDataList == origin; } }

        /// <summary>
        /// True for the origins whose GetHandlers branch adds exactly one handler: the global store
        /// or a single object ID, in plain or list form.
        /// </summary>
        public bool IsSingleHandler
        { get { return ListVariableOriginSimple.Global == origin || ListVariableOriginSimple.GlobalList == origin || ListVariableOriginSimple.ObjectID == origin || ListVariableOriginSimple.ObjectIDList == origin; } }

        /// <summary>
        /// Gets a list from Maki.Pooling.VariableHandlerLists and fills it through the overload
        /// below.
        /// </summary>
        public List<VariableHandler> GetHandlers(DataCall call)
        {
            List<VariableHandler> handlers = Maki.Pooling.VariableHandlerLists.Get();
            GetHandlers(call, handlers);
            return handlers;
        }

        /// <summary>
        /// Appends to the list it is given without clearing it first.
        /// </summary>
        public void GetHandlers(DataCall call, List<VariableHandler> handlers)
        {
            // The list and non-list forms of each origin share a branch, so both produce the same
            // handlers.
            if (ListVariableOriginSimple.Global == origin || ListVariableOriginSimple.GlobalList == origin)
            {
                handlers.Add(Game.Variables);
            }
            else if (ListVariableOriginSimple.Object == origin || ListVariableOriginSimple.ObjectList == origin)
            {
                fromObject.GetObjectVariables(call, handlers, objectScope);
            }
            else if (ListVariableOriginSimple.ObjectID == origin || ListVariableOriginSimple.ObjectIDList == origin)
            {
                handlers.Add(Game.GetObjectVariables(objectID));
            }
            else if (ListVariableOriginSimple.SelectedData == origin || ListVariableOriginSimple.SelectedDataList == origin)
            {
                // Collects handlers for one key from each non-null selected entry; null entries
                // are skipped.
                List<SelectedDataHandler> selected = selectedData.GetHandlers(call);
                if (selected.Count > 0)
                {
                    string key = selectedData.key.GetValue(call);
                    for (int i = 0; i < selected.Count; i++)
                    {
                        if (selected[i] != null)
                        {
                            selected[i].GetVariableHandlers(key, ref handlers, objectScope);
                        }
                    }
                }
                // The selected list is passed to Maki.Pooling.SelectedDataHandlerLists whether or
                // not it had entries.
                Maki.Pooling.SelectedDataHandlerLists.Add(selected);
            }
        }

        /// <summary>
        /// Returns null when an object or selected-data origin finds no handler.
        /// </summary>
        public VariableHandler GetFirstHandler(DataCall call)
        {
            if (ListVariableOriginSimple.Global == origin || ListVariableOriginSimple.GlobalList == origin)
            {
                return Game.Variables;
            }
            else if (ListVariableOriginSimple.Object == origin || ListVariableOriginSimple.ObjectList == origin)
            {
                // ToSingleScope limits the search to one component even when objectScope is an All
                // scope.
                ObjectVariablesComponent c = fromObject.GetFirstComponent<ObjectVariablesComponent>(call, ComponentHelper.ToSingleScope(objectScope));
                if (c != null)
                { return c.Handler; }
            }
            else if (ListVariableOriginSimple.ObjectID == origin || ListVariableOriginSimple.ObjectIDList == origin)
            {
                return Game.GetObjectVariables(objectID);
            }
            else if (ListVariableOriginSimple.SelectedData == origin || ListVariableOriginSimple.SelectedDataList == origin)
            {
                // Stops at the first selected entry that returns a non-null handler for the key.
                List<SelectedDataHandler> selected = selectedData.GetHandlers(call);
                if (selected.Count > 0)
                {
                    string key = selectedData.key.GetValue(call);
                    for (int i = 0; i < selected.Count; i++)
                    {
                        if (selected[i] != null)
                        {
                            VariableHandler variableHandler = selected[i].GetVariableHandler(key, objectScope);
                            if (variableHandler != null)
                            {
                                // This early return has to hand the selected list back itself,
                                // because it skips the hand-back after the loop.
                                Maki.Pooling.SelectedDataHandlerLists.Add(selected);
                                return variableHandler;
                            }
                        }
                    }
                }
                Maki.Pooling.SelectedDataHandlerLists.Add(selected);
            }
            // Reached when an Object origin finds no component, or when no selected entry gives a
            // handler.
            return null;
        }
        #endregion

        #region Change
        /// <summary>
        /// For list origins the removal depends on listChange. Going by its editor help, Add
        /// removes the whole list and Insert removes the entry at listIndex.
        /// </summary>
        public void Remove(DataCall call, VariableHandler handler, string key, VariableRemoveType removeType)
        {
            if (IsList)
            {
                // A handler without lists is left unchanged when the origin is a list.
                if (handler.HasLists)
                { handler.Lists.Remove(key, listChange, listIndex != null ? (int)listIndex.GetValue(call) : -1, removeType); }
            }
            else
            {
                // Non-list origins remove the plain variable with the given key.
                handler.Remove(key, removeType);
            }
        }

        /// <summary>
        /// For lists, value, op and value2 are applied at the position chosen by listChange and
        /// listIndex.
        /// </summary>
        public void ChangeString(DataCall call, VariableHandler handler, string key, string value, StringOperator op, string value2)
        {
            if (IsList)
            {
                handler.Lists.ChangeString(key, listChange, listIndex != null ? (int)listIndex.GetValue(call) : -1, value, op, value2);
            }
            else
            {
                handler.ChangeString(key, value, op, value2);
            }
        }

        /// <summary>
        /// Bools take no operator: a list origin changes the element picked by listChange, and a
        /// plain origin sets the variable directly.
        /// </summary>
        public void ChangeBool(DataCall call, VariableHandler handler, string key, bool value)
        {
            if (IsList)
            {
                handler.Lists.ChangeBool(key, listChange, listIndex != null ? (int)listIndex.GetValue(call) : -1, value);
            }
            else
            {
                // Plain bool variables are assigned through handler.Set rather than a Change
                // method.
                handler.Set(key, value);
            }
        }

        /// <summary>
        /// For lists, op combines value with the element chosen by listChange, using index -1 when
        /// listIndex is unset.
        /// </summary>
        public void ChangeInt(DataCall call, VariableHandler handler, string key, int value, FloatOperator op)
        {
            if (IsList)
            {
                handler.Lists.ChangeInt(key, listChange, listIndex != null ? (int)listIndex.GetValue(call) : -1, value, op);
            }
            else
            {
                handler.ChangeInt(key, value, op);
            }
        }

        /// <summary>
        /// Behaves like ChangeInt but for float values.
        /// </summary>
        public void ChangeFloat(DataCall call, VariableHandler handler, string key, float value, FloatOperator op)
        {
            if (IsList)
            {
                handler.Lists.ChangeFloat(key, listChange, listIndex != null ? (int)listIndex.GetValue(call) : -1, value, op);
            }
            else
            {
                handler.ChangeFloat(key, value, op);
            }
        }

        /// <summary>
        /// The normalize flag is passed on unchanged to the list or plain handler call.
        /// </summary>
        public void ChangeVector3(DataCall call, VariableHandler handler, string key, Vector3 value, Vector3Operator op, bool normalize)
        {
            if (IsList)
            {
                handler.Lists.ChangeVector3(key, listChange, listIndex != null ? (int)listIndex.GetValue(call) : -1, value, op, normalize);
            }
            else
            {
                handler.ChangeVector3(key, value, op, normalize);
            }
        }

        /// <summary>
        /// Changes one axis of a Vector3 variable with a float value and operator.
        /// </summary>
        public void ChangeAxisVector3(DataCall call, VariableHandler handler, AxisType axis, string key, float value, FloatOperator op)
        {
            if (IsList)
            {
                // The list method takes the axis first and listChange and the index after the key.
                handler.Lists.ChangeAxisVector3(axis, key, listChange, listIndex != null ? (int)listIndex.GetValue(call) : -1, value, op);
            }
            else
            {
                handler.ChangeAxisVector3(axis, key, value, op);
            }
        }
        #endregion

        /// <summary>
        /// Describes the origin through its own settings; Global and GlobalList fall back to the
        /// enum name.
        /// </summary>
        public override string ToString() {
            if (ListVariableOriginSimple.Object == origin || ListVariableOriginSimple.ObjectList == origin)
            {
                return fromObject.ToString();
            }
            else if (ListVariableOriginSimple.ObjectID == origin || ListVariableOriginSimple.ObjectIDList == origin)
            {
                return objectID;
            }
            else if (ListVariableOriginSimple.SelectedData == origin || ListVariableOriginSimple.SelectedDataList == origin)
            {
                return selectedData.ToString();
            }
            else
            {
                return origin.ToString();
            }
        }

        /// <summary>
        /// Builds a short marker for the list change, for example "[+]" for Add, "[?]" for Random
        /// and "[&gt;]" for Last.
        /// </summary>
        public string GetListChangeString() {
            if (listChange == VariableListChangeType.Add) {
                return "[+]";
            }
            else if (VariableListChangeType.Insert == listChange) {
                // Insert shows the index text after a plus sign, so an index displayed as 3 gives
                // "[+3]"; Set gives "[3]".
                return "[+"+ listIndex.ToString()+"]";
            }
            else if (VariableListChangeType.Set == listChange) {
                return "["+listIndex.ToString()+"]";
            }
            else if (VariableListChangeType.Random == listChange) {
                return "[?]";
            }
            else if (VariableListChangeType.Last == listChange) {
                return "[>]";
            }
            // Any other listChange value produces an empty string.
            return "";
        }
    }

    /// <summary>
    /// Adds the variable key to the origin and list settings inherited from BaseVariableOriginSet.
    /// </summary>
    [Serializable]
    public class BaseVariableSet : BaseVariableOriginSet
    {
        [EditorHelp("Variable Key", "Define the key of the variable.", "")]
        public StringValue key = new StringValue();

        /// <summary>
        /// Produces the key's text followed by the origin description in parentheses.
        /// </summary>
        public override string ToString()
        {
            return key.ToString()+"("+base.ToString()+")";
        }
    }
}
