/*
 * Resolves a variable origin to handlers and writes to them: local, global, object, object ID or
 * selected data, each with a list variant. GetHandlers and GetFirstHandler find the handlers.
 * Remove and the Change methods then apply one key to a given handler, going through handler.Lists
 * with listChange and listIndex for list origins. IsSingleHandler tells callers whether an origin
 * always resolves to exactly one handler. FormulaVariableSet adds the key and a combined text
 * form.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Makinom;
using Makinom.Behaviours;
using Makinom.Schematics;

namespace Makinom.Formulas
{
    // Variable set origin

    public class FormulaVariableOriginSet : BaseData
    {     
        public FormulaVariableOriginSet()
        {
        }
        
        /// <summary>
        /// Only the object origins compare their selection with `check`. Every other origin gives
        /// false.
        /// </summary>
        public bool IsSameObject(FormulaObjectSelection check)
        {
            if (ListVariableOrigin.Object == origin ||
                ListVariableOrigin.ObjectList == origin)
            {
                return this.fromObject.Equals(check);
            }

            return false;
        }

        /// <summary>
        /// These five origins make Remove and the Change methods write through handler.Lists
        /// instead of the plain variable.
        /// </summary>
        public bool IsList
        {
            get
            {
                return (ListVariableOrigin.LocalList == origin ||
                ListVariableOrigin.GlobalList == origin ||
                ListVariableOrigin.ObjectList == origin ||
                ListVariableOrigin.ObjectIDList == origin ||
                ListVariableOrigin.SelectedDataList == origin);
            }
        }

        /// <summary>
        /// True for the origins whose GetHandlers branch adds exactly one handler: local, global
        /// and object ID, plus their lists. Object and selected data origins may yield zero or
        /// many.
        /// </summary>
        public bool IsSingleHandler
        {
            get
            {
                return ( (ListVariableOrigin.Local == origin) ||
                (ListVariableOrigin.LocalList == origin) ||
                (ListVariableOrigin.Global == origin) ||
                (ListVariableOrigin.GlobalList == origin) ||
                (ListVariableOrigin.ObjectID == origin) ||
                (ListVariableOrigin.ObjectIDList == origin));
            }
        }

        /// <summary>
        /// Fills a list from Maki.Pooling.VariableHandlerLists and hands it to the caller without
        /// returning it to the pool.
        /// </summary>
        public List<VariableHandler> GetHandlers(FormulaCall call)
        {
            List<VariableHandler> list = Maki.Pooling.VariableHandlerLists.Get();

            GetHandlers(call, list);

            return list;
        }

        /// <summary>
        /// Appends to `handlers` without clearing it, so several calls can collect handlers into
        /// one list. An origin outside these branches adds nothing.
        /// </summary>
        public void GetHandlers(FormulaCall call, List<VariableHandler> handlers)
        {
            if ((ListVariableOrigin.Local == origin) ||
                (ListVariableOrigin.LocalList == origin))
            {
                handlers.Add(call.localVariables);
            }
            else if ((ListVariableOrigin.Global == origin) ||
                (ListVariableOrigin.GlobalList == origin))
            {
                handlers.Add(Maki.Game.Variables);
            }
            else if ((ListVariableOrigin.Object == origin) ||
                (ListVariableOrigin.ObjectList == origin))
            {
                // The object selection appends whatever handlers it finds within objectScope.
                fromObject.GetObjectVariables(call, handlers, objectScope);
            }
            else if ((ListVariableOrigin.ObjectID == origin) ||
                (ListVariableOrigin.ObjectIDList == origin))
            {
                // Adds the handler for objectID from Maki.Game.
                handlers.Add(Maki.Game.GetObjectVariables(objectID));
            }
            else if ((ListVariableOrigin.SelectedData == origin) ||
                (ListVariableOrigin.SelectedDataList == origin))
            {
                // Pooled list of selected data handlers. The key is evaluated only when the list
                // is not empty, null entries are skipped, and the list is returned to the pool at
                // the end of this branch.
                List<SelectedDataHandler> list = selectedData.GetHandlers(call);

                if (list.Count > 0)
                {
                    String key = selectedData.key.GetValue(call);

                    for (int i = 0; i < list.Count; i++)
                    {
                        if (list[i] != null)
                        {
                            list[i].GetVariableHandlers(key, ref handlers, objectScope);
                        }
                    }
                }

                Maki.Pooling.SelectedDataHandlerLists.Add(list);
            }
        }

        /// <summary>
        /// Returns a single handler or null, like the get-side version. Only object and selected
        /// data origins can come back empty.
        /// </summary>
        public VariableHandler GetFirstHandler(FormulaCall call)
        {
            if ((ListVariableOrigin.Local == origin) ||
                (ListVariableOrigin.LocalList == origin))
            {
                return call.localVariables;
            }
            else if ((ListVariableOrigin.Global == origin) ||
                (ListVariableOrigin.GlobalList == origin))
            {
                return Maki.Game.Variables;
            }
            else if ((ListVariableOrigin.Object == origin) ||
                (ListVariableOrigin.ObjectList == origin))
            {
                // The scope is narrowed to a single component before the first
                // ObjectVariablesComponent is looked up. No component means the result is null.
                var comp = fromObject.GetFirstComponent<ObjectVariablesComponent>(call, ComponentHelper.ToSingleScope(objectScope));

                if (comp != null)
                {
                    return comp.Handler;
                }
            }
            else if ((ListVariableOrigin.ObjectID == origin) ||
                (ListVariableOrigin.ObjectIDList == origin))
            {
                return Maki.Game.GetObjectVariables(objectID);
            }
            else if ((ListVariableOrigin.SelectedData == origin) ||
                (ListVariableOrigin.SelectedDataList == origin))
            {
                // The selected data handlers are asked in order with one evaluated key, and the
                // first non-null handler wins.
                List<SelectedDataHandler> list = selectedData.GetHandlers(call);

                if (list.Count > 0)
                {
                    String key = selectedData.key.GetValue(call);

                    for (int i = 0; i < list.Count; i++)
                    {
                        if (list[i] != null)
                        {
                            var got = list[i].GetVariableHandler(key, objectScope);

                            if (got != null)
                            {
                                // The early return skips the shared pool return below, so the list
                                // is given back here first.
                                Maki.Pooling.SelectedDataHandlerLists.Add(list);
                                return got;
                            }
                        }
                    }

                }

                Maki.Pooling.SelectedDataHandlerLists.Add(list);
            }

            return null;
        }

        /// <summary>
        /// For list origins the removal uses listChange and the truncated listIndex value, or -1
        /// when there is no listIndex. It does nothing if the handler has no lists. Other origins
        /// remove the key from the handler with removeType.
        /// </summary>
        public void Remove(FormulaCall call,
                    VariableHandler handler, String key,
                    VariableRemoveType removeType)
        {
            if (IsList)
            {
                if (handler.HasLists)
                {
                    // The help for listChange describes Add as removing the whole list and Insert
                    // as removing one index. The handling itself happens in handler.Lists.
                    handler.Lists.Remove(key,
                    listChange, (listIndex != null ? (int)listIndex.GetValue(call) : -1),
                    removeType);
                }
            }
            else
            {
                handler.Remove(key, removeType);
            }
        }

        /// <summary>
        /// Applies `op` with value and value2 to a string. List origins go through handler.Lists
        /// with listChange and the index; other origins change the plain variable.
        /// </summary>
        public void ChangeString(FormulaCall call, VariableHandler handler, String key, string value, StringOperator op, string value2)
        {
            if (IsList)
            {
                // A float index formula is truncated to int here, so 1.9 writes to index 1.
                handler.Lists.ChangeString(key, listChange, (listIndex != null ? (int)listIndex.GetValue(call) : -1), value, op, value2);
            }
            else
            {
                handler.ChangeString(key, value, op, value2);
            }
        }

        /// <summary>
        /// List origins change a list entry according to listChange. Other origins overwrite the
        /// plain bool with Set.
        /// </summary>
        public void ChangeBool(FormulaCall call, VariableHandler handler, String key, bool value)
        {
            if (IsList)
            {
                handler.Lists.ChangeBool(key, listChange, (listIndex != null ? (int)listIndex.GetValue(call) : -1), value);
            }
            else
            {
                handler.Set(key, value);
            }
        }

        /// <summary>
        /// Combines the stored int with `value` using `op`, either in a list entry chosen by
        /// listChange or in the plain variable.
        /// </summary>
        public void ChangeInt(FormulaCall call, VariableHandler handler, String key, int value, FloatOperator op)
        {
            if (IsList)
            {
                handler.Lists.ChangeInt(key, listChange, (listIndex != null ? (int)listIndex.GetValue(call) : -1), value, op);
            }
            else
            {
                handler.ChangeInt(key, value, op);
            }
        }

        /// <summary>
        /// Float version of ChangeInt, with the same list and non-list routing.
        /// </summary>
        public void ChangeFloat(FormulaCall call, VariableHandler handler, String key, float value, FloatOperator op)
        {
            if (IsList)
            {
                handler.Lists.ChangeFloat(key, listChange, (listIndex != null ? (int)listIndex.GetValue(call) : -1), value, op);
            }
            else
            {
                handler.ChangeFloat(key, value, op);
            }
        }

        /// <summary>
        /// Vector3 version. `normalize` is passed along with the operator to either target.
        /// </summary>
        public void ChangeVector3(FormulaCall call, VariableHandler handler, String key, Vector3 value, Vector3Operator op, bool normalize)
        {
            if (IsList)
            {
                handler.Lists.ChangeVector3(key, listChange, (listIndex != null ? (int)listIndex.GetValue(call) : -1), value, op, normalize);
            }
            else
            {
                handler.ChangeVector3(key, value, op, normalize);
            }
        }

        /// <summary>
        /// Changes only the component of a stored Vector3 picked by `axis`. The list variant takes
        /// the axis before the key.
        /// </summary>
        public void ChangeAxisVector3(FormulaCall call, VariableHandler handler, AxisType axis, String key, float value, FloatOperator op)
        {
            if (IsList)
            {
                handler.Lists.ChangeAxisVector3(axis, key, listChange, (listIndex != null ? (int)listIndex.GetValue(call) : -1), value, op);
            }
            else
            {
                handler.ChangeAxisVector3(axis, key, value, op);
            }
        }

        /// <summary>
        /// Object selection text, raw object ID or selected data text, depending on the origin.
        /// Other origins show the enum name.
        /// </summary>
        public override string ToString()
        {
            if ((ListVariableOrigin.Object == origin) ||
                (ListVariableOrigin.ObjectList == origin))
            {
                return fromObject + "";
            }
            else if ((ListVariableOrigin.ObjectID == origin) ||
                (ListVariableOrigin.ObjectIDList == origin))
            {
                return objectID;
            }
            else if ((ListVariableOrigin.SelectedData == origin) ||
                (ListVariableOrigin.SelectedDataList == origin))
            {
                return selectedData + "";
            }

            return origin + "";
        }

        /// <summary>
        /// Suffix for the list change mode: "[+]" for Add, "[+" plus the index text plus "]" for
        /// Insert, the index text in brackets for Set, "[?]" for Random and "[&gt;]" for Last. Any
        /// other value gives an empty string.
        /// </summary>
        public string GetListChangeString()
        {
            if (listChange == VariableListChangeType.Add)
            {
                return "[+]";
            }
            else if (VariableListChangeType.Insert == listChange)
            {
                // With an index formula shown as 3, Insert produces "[+3]" while Set produces
                // "[3]".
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

        /// <summary>
        /// Chooses the branch that GetHandlers, GetFirstHandler, IsSingleHandler and ToString
        /// follow. It defaults to global variables.
        /// </summary>
        [EditorHelp("Variable Origin", "Select the origin of the variable:\n- Local: A local variable, they are only used in a running schematic.\n- Global: A global variable, they are persistent and available everywhere, everytime.\n- Object: An object variable, they are bound to objects in the scene by an object ID (uses a game object with an 'Object Variables' component).\n- Object ID: An object variable, they are bound to objects in the scene by an object ID (uses an 'Object ID').\n- Local List: A local variable list, they are only used in a running schematic.\n- Global List: A global variable, they are persistent and available everywhere, everytime.\n- Object List: An object variable list, they are bound to objects in the scene by an object ID (uses a game object with an 'Object Variables' component).\n- Object ID List: An object variable list, they are bound to objects in the scene by an object ID (uses an 'Object ID').\n- Selected Data: Variable handlers stored in selected data.\n- Selected Data List: Variable lists of variable handlers stored in selected data.")]
        public ListVariableOrigin origin = ListVariableOrigin.Global;
        /// <summary>
        /// Shown only for the selected data origins. Its handlers and key decide which variable
        /// handlers are found.
        /// </summary>
        [EditorLayout(new string[] { "origin", "origin" }, new object[] { ListVariableOrigin.SelectedData, ListVariableOrigin.SelectedDataList}, needed = Needed.JustParent, endCheckGroup = true, autoInit = true)]
        public FormulaSelectedData selectedData;
        [EditorLayout(new string[] { "origin", "origin" }, new object[] { ListVariableOrigin.Object, ListVariableOrigin.ObjectList}, needed = Needed.JustParent, endCheckGroup = true, autoInit = true)]
        public FormulaObjectSelection fromObject;
        /// <summary>
        /// Scope of the object variable components for object and selected data origins. It is
        /// narrowed to a single component in GetFirstHandler.
        /// </summary>
        [EditorLayout(new string[] { "origin", "origin", "origin", "origin" }, new object[] { ListVariableOrigin.Object, ListVariableOrigin.ObjectList, ListVariableOrigin.SelectedData, ListVariableOrigin.SelectedDataList }, needed = Needed.JustParent, endCheckGroup = true)]
        [EditorHelp("Scope", "Select the scope of object variable components that will be used:\n- Single: A single object variable component attached to the game object.\n- In Children: A single object variable component attached to the game object or any child object.\n- In Parent: A single object variable component attached to the game object or any parent object.\n- From Root: A single object variable component attached to the game object's root or any child object (from the root).\n- All: All object variable components attached to the game object.\n- All In Children: All object variable components attached to the game object and child objects.\n- All In Parent: All object variable components attached to the game object and parent objects.\n- All From Root: All object variable components attached to the game object's root and child objects (from the root).")]
        public ComponentScope objectScope = ComponentScope.InChildren;
        /// <summary>
        /// Key for Maki.Game.GetObjectVariables with the object ID origins.
        /// </summary>
        [EditorLayout(new string[] { "origin", "origin" }, new object[] { ListVariableOrigin.ObjectID, ListVariableOrigin.ObjectIDList }, needed = Needed.JustParent, endCheckGroup = true, setDefault = true, defaultValue = "")]
        [EditorInfo(expandWidth = true)]
        [EditorHelp("Object ID", "Define the object ID of the object variable.\nIf the object ID doesn't exist yet, it will be created.")]
        public String objectID = "";
        /// <summary>
        /// Shown only for the Insert and Set change modes. Without it, the list calls receive -1.
        /// </summary>
        [EditorLayout(new string[] { "listChange", "listChange" }, new object[] { VariableListChangeType.Insert, VariableListChangeType.Set }, needed = Needed.JustParent, endCheckGroup = true, endGroups = 2, autoInit = true)]
        [EditorHelp("List Index", "Define the index that will be used.\nThe minimum index is 0, an index exceeding the current list will fill it with empty values (e.g. 0, false).")]
        public FormulaFloat listIndex;
        /// <summary>
        /// Shown for the five list origins and passed to Remove and every list change.
        /// </summary>
        [EditorLayout(new string[] { "origin", "origin", "origin", "origin", "origin" }, new object[] { ListVariableOrigin.LocalList, ListVariableOrigin.GlobalList, ListVariableOrigin.ObjectList, ListVariableOrigin.ObjectIDList, ListVariableOrigin.SelectedDataList }, needed = Needed.JustParent)]
        [EditorHelp("List Change", "Select how the list will be changed:\n- Add: The value will be added at the end of the list. Removing will remove the whole list.\n- Insert: The value will be inserted at a defined index. Removing will remove the index.\n- Set: The value will be set to a defined index.\n- Random: The value will be set to a random index in the list.\n- Last: The value will be set to the last index of the list.")]
        public VariableListChangeType listChange = VariableListChangeType.Add;
    }

    // Variable set

    public class FormulaVariableSet : FormulaVariableOriginSet
    {
        /// <summary>
        /// Evaluated by callers into the `key` passed to Remove and the Change methods.
        /// </summary>
        [EditorHelp("Variable Key", "Define the key of the variable.")]
        public FormulaString key = new FormulaString();

        public FormulaVariableSet()
        {
        }

        /// <summary>
        /// Shows the key text followed by the origin description in parentheses, for example
        /// "hp(Global)".
        /// </summary>
        public override string ToString()
        {
            return key + "(" + base.ToString() + ")";
        }
    }
}
