/*
 * Describes where a schematic reads or writes variables. The origin can be local, global, an
 * object's variable components, an object ID, or variable handlers held in selected data, and each
 * origin has a matching list variant. GetHandlers and GetFirstHandler resolve the origin to
 * concrete VariableHandler instances for a running schematic. Remove and the Change methods then
 * apply an edit to a given handler. For list origins the edit goes through handler.Lists with
 * listChange and listIndex; otherwise it goes to the handler's single variables. The ToString
 * helpers build short labels, and SchematicVariableSet adds the variable key.
 */
using Makinom.Schematics;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Makinom.Schematics
{
    public class SchematicVariableOriginSet : BaseData
    {
        [EditorHelp("Variable Origin", "Select the origin of the variable:" +
            "\n- Local: A local variable, they are only used in a running schematic." +
            "\n- Global: A global variable, they are persistent and available everywhere, everytime." +
            "\n- Object: An object variable, they are bound to objects in the scene by an object ID (uses a game object with an 'Object Variables' component)." +
            "\n- Object ID: An object variable, they are bound to objects in the scene by an object ID (uses an 'Object ID')." +
            "\n- Local List: A local variable list, they are only used in a running schematic." +
            "\n- Global List: A global variable, they are persistent and available everywhere, everytime." +
            "\n- Object List: An object variable list, they are bound to objects in the scene by an object ID (uses a game object with an 'Object Variables' component)." +
            "\n- Object ID List: An object variable list, they are bound to objects in the scene by an object ID (uses an 'Object ID')." +
            "\n- Selected Data: Variable handlers stored in selected data." +
            "\n- Selected Data List: Variable lists of variable handlers stored in selected data.",
            "")]
        public ListVariableOrigin origin = ListVariableOrigin.Global;

        /// <summary>
        /// Only used, and only auto-created, for the SelectedData and SelectedDataList origins.
        /// </summary>
        [EditorLayout(new string[] { "origin", "origin" }, new object[] { ListVariableOrigin.SelectedData, ListVariableOrigin.SelectedDataList }, needed = Needed.One, endCheckGroup = true, autoInit = true)]
        public SchematicSelectedData selectedData;

        /// <summary>
        /// Only used, and only auto-created, for the Object and ObjectList origins.
        /// </summary>
        [EditorLayout(new string[] { "origin", "origin" }, new object[] { ListVariableOrigin.Object, ListVariableOrigin.ObjectList }, needed = Needed.One, endCheckGroup = true, autoInit = true)]
        public SchematicObjectSelection fromObject;

        [EditorHelp("Scope", "Select the scope of object variable components that will be used:" +
            "\n- Single: A single object variable component attached to the game object." +
            "\n- In Children: A single object variable component attached to the game object or any child object." +
            "\n- In Parent: A single object variable component attached to the game object or any parent object." +
            "\n- From Root: A single object variable component attached to the game object's root or any child object (from the root)." +
            "\n- All: All object variable components attached to the game object." +
            "\n- All In Children: All object variable components attached to the game object and child objects." +
            "\n- All In Parent: All object variable components attached to the game object and parent objects." +
            "\n- All From Root: All object variable components attached to the game object's root and child objects (from the root).",
            "")]
        [EditorLayout(new string[] { "origin", "origin", "origin", "origin" }, new object[] { ListVariableOrigin.Object, ListVariableOrigin.ObjectList, ListVariableOrigin.SelectedData, ListVariableOrigin.SelectedDataList }, needed = Needed.One, endCheckGroup = true)]
        public ComponentScope objectScope = ComponentScope.InChildren;

        [EditorHelp("Object ID", "Define the object ID of the object variable." +
            "\nIf the object ID doesn't exist yet, it will be created.",
            "")]
        [EditorInfo(expandWidth = true)]
        [EditorLayout(new string[] { "origin", "origin" }, new object[] { ListVariableOrigin.ObjectID, ListVariableOrigin.ObjectIDList }, needed = Needed.One, endCheckGroup = true, setDefault = true, defaultValue = "")]
        public string objectID = "";

        [EditorHelp("List Change", "Select how the list will be changed:" +
            "\n- Add: The value will be added at the end of the list. Removing will remove the whole list." +
            "\n- Insert: The value will be inserted at a defined index. Removing will remove the index." +
            "\n- Set: The value will be set to a defined index." +
            "\n- Random: The value will be set to a random index in the list." +
            "\n- Last: The value will be set to the last index of the list.",
            "")]
        [EditorLayout(new string[] { "origin", "origin", "origin", "origin", "origin" }, new object[] { ListVariableOrigin.LocalList, ListVariableOrigin.GlobalList, ListVariableOrigin.ObjectList, ListVariableOrigin.ObjectIDList, ListVariableOrigin.SelectedDataList }, needed = Needed.One)]
        public VariableListChangeType listChange = VariableListChangeType.Add;

        [EditorHelp("List Index", "Define the index that will be used." +
            "\nThe minimum index is 0, an index exceeding the current list will fill it with empty values (e.g. 0, false).",
            "")]
        [EditorLayout(new string[] { "listChange", "listChange" }, new object[] { VariableListChangeType.Insert, VariableListChangeType.Set }, needed = Needed.One, endCheckGroup = true, endGroups = 2, autoInit = true)]
        public SchematicFloat listIndex;

        public SchematicVariableOriginSet()
        {

        }

        /// <summary>
        /// True only when the origin is an object origin and the object selection equals the one
        /// given. Every other origin returns false without touching fromObject.
        /// </summary>
        public bool IsSameObject(SchematicObjectSelection check)
        {
            return (ListVariableOrigin.Object == origin || ListVariableOrigin.ObjectList == origin) && fromObject.Equals(check);
        }

        /// <summary>
        /// True for the five list origins: Local List, Global List, Object List, Object ID List and
        /// Selected Data List.
        /// </summary>
        public bool IsList { get { return ListVariableOrigin.LocalList == origin || ListVariableOrigin.GlobalList == origin || ListVariableOrigin.ObjectList == origin || ListVariableOrigin.ObjectIDList == origin || ListVariableOrigin.SelectedDataList == origin; } }
        /// <summary>
        /// True for the origins that always resolve to exactly one handler: local, global and
        /// object ID, each with its list form. Object and selected data origins can yield several
        /// handlers, so they are excluded.
        /// </summary>
        public bool IsSingleHandler { get { return ListVariableOrigin.Local == origin || ListVariableOrigin.LocalList == origin || ListVariableOrigin.Global == origin || ListVariableOrigin.GlobalList == origin || ListVariableOrigin.ObjectID == origin || ListVariableOrigin.ObjectIDList == origin; } }

        /// <summary>
        /// Takes the result list from the variable handler list pool instead of allocating it, then
        /// fills it with the overload below.
        /// </summary>
        public List<VariableHandler> GetHandlers(Schematic schematic)
        {
            List<VariableHandler> handlers = Maki.Pooling.VariableHandlerLists.Get();

            GetHandlers(schematic, handlers);

            return handlers;
        }

        /// <summary>
        /// Appends the handlers for the current origin to the list without clearing it first, so
        /// existing entries remain. Local and global each add one handler, and object ID adds the
        /// handler for that ID. Object origins let fromObject add every component handler found
        /// within objectScope, which may be none or many.
        /// </summary>
        public void GetHandlers(Schematic schematic, List<VariableHandler> handlers)
        {
            if (ListVariableOrigin.Local == origin || ListVariableOrigin.LocalList == origin)
            {
                handlers.Add(schematic.Variables);
            }
            else if (ListVariableOrigin.Global == origin || ListVariableOrigin.GlobalList == origin)
            {
                handlers.Add(Maki.Game.Variables);
            }
            else if (ListVariableOrigin.Object == origin || ListVariableOrigin.ObjectList == origin)
            {
                fromObject.GetObjectVariables(schematic, handlers, objectScope);
            }
            else if (ListVariableOrigin.ObjectID == origin || ListVariableOrigin.ObjectIDList == origin)
            {
                handlers.Add(Maki.Game.GetObjectVariables(objectID));
            }
            else if (ListVariableOrigin.SelectedData == origin || ListVariableOrigin.SelectedDataList == origin)
            {
                // The selected data handlers come from a pool. They are returned to it after use,
                // including when the list is empty.
                List<SelectedDataHandler> selectedHandlers = selectedData.GetHandlers(schematic);
                if (selectedHandlers.Count > 0)
                {
                    // The key is read once and then used for every selected data handler.
                    string key = selectedData.key.GetValue(schematic);
                    for (int i = 0; i < selectedHandlers.Count; i++)
                    {
                        // Null entries in the selected data list are skipped.
                        if (selectedHandlers[i] != null)
                        {
                            selectedHandlers[i].GetVariableHandlers(key, ref handlers, objectScope);
                        }
                    }
                }
                Maki.Pooling.SelectedDataHandlerLists.Add(selectedHandlers);
            }
        }

        /// <summary>
        /// Returns a single handler for the origin, or null when none can be found. This is the
        /// one-handler counterpart of GetHandlers.
        /// </summary>
        public VariableHandler GetFirstHandler(Schematic schematic)
        {
            if (ListVariableOrigin.Local == origin || ListVariableOrigin.LocalList == origin)
            {
                return schematic.Variables;
            }
            else if (ListVariableOrigin.Global == origin || ListVariableOrigin.GlobalList == origin)
            {
                return Maki.Game.Variables;
            }
            else if (ListVariableOrigin.Object == origin || ListVariableOrigin.ObjectList == origin)
            {
                // Object origins use only the first ObjectVariablesComponent found, after the
                // scope has been passed through ComponentHelper.ToSingleScope. When no component
                // is found, the method falls through to return null.
                Behaviours.ObjectVariablesComponent component = fromObject.GetFirstComponent<Behaviours.ObjectVariablesComponent>(schematic, ComponentHelper.ToSingleScope(objectScope));
                if (component != null)
                {
                    return component.Handler;
                }
            }
            else if (ListVariableOrigin.ObjectID == origin || ListVariableOrigin.ObjectIDList == origin)
            {
                return Maki.Game.GetObjectVariables(objectID);
            }
            else if (ListVariableOrigin.SelectedData == origin || ListVariableOrigin.SelectedDataList == origin)
            {
                // Walks the selected data handlers and stops at the first non-null entry that
                // yields a handler for the key.
                List<SelectedDataHandler> selectedHandlers = selectedData.GetHandlers(schematic);
                if (selectedHandlers.Count > 0)
                {
                    string key = selectedData.key.GetValue(schematic);
                    for (int i = 0; i < selectedHandlers.Count; i++)
                    {
                        if (selectedHandlers[i] != null)
                        {
                            VariableHandler handler = selectedHandlers[i].GetVariableHandler(key, objectScope);
                            if (handler != null)
                            {
                                // The pooled list is handed back before the early return, so it is
                                // released on both the found path and the not-found path.
                                Maki.Pooling.SelectedDataHandlerLists.Add(selectedHandlers);
                                return handler;
                            }
                        }
                    }
                }
                Maki.Pooling.SelectedDataHandlerLists.Add(selectedHandlers);
            }
            return null;
        }

        /// <summary>
        /// For list origins, the key is removed from handler.Lists using listChange and the index.
        /// This happens only when the handler has lists; otherwise nothing is removed. For other
        /// origins, the key is removed from the handler's single variables.
        /// </summary>
        public void Remove(Schematic schematic, VariableHandler handler, string key, VariableRemoveType removeType)
        {
            if (IsList)
            {
                if (handler.HasLists)
                {
                    handler.Lists.Remove(key, listChange, (listIndex != null) ? (int)listIndex.GetValue(schematic) : -1, removeType);
                }
            }
            else
            {
                handler.Remove(key, removeType);
            }
        }

        /// <summary>
        /// Like the other Change methods, it dispatches on IsList. List origins edit the list entry
        /// chosen by listChange and listIndex, or -1 when there is no index. Other origins edit the
        /// single variable named by the key.
        /// </summary>
        public void ChangeString(Schematic schematic, VariableHandler handler, string key, string value, StringOperator op, string value2)
        {
            if (IsList)
            {
                handler.Lists.ChangeString(key, listChange, (listIndex != null) ? (int)listIndex.GetValue(schematic) : -1, value, op, value2);
            }
            else
            {
                handler.ChangeString(key, value, op, value2);
            }
        }
        /// <summary>
        /// For non-list origins the bool is simply set, because bools take no operator.
        /// </summary>
        public void ChangeBool(Schematic schematic, VariableHandler handler, string key, bool value)
        {
            if (IsList)
            {
                handler.Lists.ChangeBool(key, listChange, (listIndex != null) ? (int)listIndex.GetValue(schematic) : -1, value);
            }
            else
            {
                handler.Set(key, value);
            }
        }
        public void ChangeInt(Schematic schematic, VariableHandler handler, string key, int value, FloatOperator op)
        {
            if (IsList)
            {
                handler.Lists.ChangeInt(key, listChange, (listIndex != null) ? (int)listIndex.GetValue(schematic) : -1, value, op);
            }
            else
            {
                handler.ChangeInt(key, value, op);
            }
        }
        /// <summary>
        /// The index is computed the same way as in the other Change methods, so a listIndex of 3.9
        /// edits index 3.
        /// </summary>
        public void ChangeFloat(Schematic schematic, VariableHandler handler, string key, float value, FloatOperator op)
        {
            if (IsList)
            {
                handler.Lists.ChangeFloat(key, listChange, (listIndex != null) ? (int)listIndex.GetValue(schematic) : -1, value, op);
            }
            else
            {
                handler.ChangeFloat(key, value, op);
            }
        }
        public void ChangeVector3(Schematic schematic, VariableHandler handler, string key, Vector3 value, Vector3Operator op, bool normalize)
        {
            if (IsList)
            {
                handler.Lists.ChangeVector3(key, listChange, (listIndex != null) ? (int)listIndex.GetValue(schematic) : -1, value, op, normalize);
            }
            else
            {
                handler.ChangeVector3(key, value, op, normalize);
            }
        }
        /// <summary>
        /// The axis selects which Vector3 component the float operation changes, in both the list
        /// branch and the single branch.
        /// </summary>
        public void ChangeAxisVector3(Schematic schematic, VariableHandler handler, AxisType axis, string key, float value, FloatOperator op)
        {
            if (IsList)
            {
                handler.Lists.ChangeAxisVector3(axis, key, listChange, (listIndex != null) ? (int)listIndex.GetValue(schematic) : -1, value, op);
            }
            else
            {
                handler.ChangeAxisVector3(axis, key, value, op);
            }
        }

        /// <summary>
        /// Builds a short label. Object origins use the object selection's text, object ID origins
        /// the ID itself, and selected data origins the selected data's text. Local and global
        /// origins fall back to the enum name, such as Global.
        /// </summary>
        public override string ToString()
        {
            if (ListVariableOrigin.Object == origin || ListVariableOrigin.ObjectList == origin)
            {
                return fromObject.ToString();
            }
            else if (ListVariableOrigin.ObjectID == origin || ListVariableOrigin.ObjectIDList == origin)
            {
                return objectID;
            }
            else if (ListVariableOrigin.SelectedData == origin || ListVariableOrigin.SelectedDataList == origin)
            {
                return selectedData.ToString();
            }
            return origin.ToString();
        }

        /// <summary>
        /// Builds a short marker for the list change. Add gives [+], Insert gives [+ followed by
        /// listIndex's text and ], Set gives that text in brackets, Random gives [?], and Last
        /// gives [&gt;]. Any other value gives an empty string.
        /// </summary>
        public string GetListChangeString()
        {
            if (listChange == VariableListChangeType.Add)
            {
                return "[+]";
            }
            else if (VariableListChangeType.Insert == listChange)
            {
                return "[+" + listIndex + "]";
            }
            else if (VariableListChangeType.Set == listChange)
            {
                return "[" + listIndex + "]";
            }
            else if (VariableListChangeType.Random == listChange)
            {
                return "[?]";
            }
            else if (VariableListChangeType.Last == listChange)
            {
                return "[>]";
            }
            return "";
        }
    }

    /// <summary>
    /// Pairs a variable origin with the key of the variable to use there.
    /// </summary>
    public class SchematicVariableSet : SchematicVariableOriginSet
    {
        [EditorHelp("Variable Key", "Define the key of the variable.", "")]
        public SchematicString key = new SchematicString();

        public SchematicVariableSet()
        {
        }

        /// <summary>
        /// Puts the origin label in parentheses after the key, so a Global origin shows the key
        /// text followed by (Global).
        /// </summary>
        public override string ToString()
        {
            return key + "(" + base.ToString() + ")";
        }
    }
}
