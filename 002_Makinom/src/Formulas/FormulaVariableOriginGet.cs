/*
 * Reads and tests variables from a configured origin: local, global, object, object ID or selected
 * data, each with a list variant. GetHandlers and GetFirstHandler turn the origin into variable
 * handlers, and the Get and Check methods then read one key from a given handler. The list origins
 * route those reads through the handler's lists, using listOrigin, listIndex and removeFromList.
 * The non-list origins read the key directly. FormulaVariableGet adds the variable key and a
 * combined text form.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Makinom;
using Makinom.Behaviours;
using Makinom.Schematics;

namespace Makinom.Formulas
{
    // Variable get origin

    public class FormulaVariableOriginGet : BaseData
    {
        public FormulaVariableOriginGet()
        {
        }

        /// <summary>
        /// Only object origins have an object selection to compare. For every other origin the
        /// answer is false, whatever `check` is.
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

        public bool IsList
        {
            get
            {
                // Exactly these five origins make the Get and Check methods go through
                // handler.Lists. A list origin and its non-list partner resolve to the same
                // handlers.
                return (ListVariableOrigin.LocalList == origin ||
                ListVariableOrigin.GlobalList == origin ||
                ListVariableOrigin.ObjectList == origin ||
                ListVariableOrigin.ObjectIDList == origin ||
                ListVariableOrigin.SelectedDataList == origin);
            }
        }

        /// <summary>
        /// Collects every handler the origin refers to. Local, global and object ID origins each
        /// add one handler. Object and selected data origins may add none or several. An origin
        /// outside these branches returns the list empty.
        /// </summary>
        public List<VariableHandler> GetHandlers(FormulaCall call)
        {
            // The list comes from Maki.Pooling.VariableHandlerLists and is returned to the caller.
            // This method does not give it back to the pool.
            List<VariableHandler> list = Maki.Pooling.VariableHandlerLists.Get();

            if ((ListVariableOrigin.Local == origin) ||
                (ListVariableOrigin.LocalList == origin))
            {
                list.Add(call.localVariables);
            }
            else if ((ListVariableOrigin.Global == origin) ||
                (ListVariableOrigin.GlobalList == origin))
            {
                list.Add(Maki.Game.Variables);
            }
            else if ((ListVariableOrigin.Object == origin) ||
                (ListVariableOrigin.ObjectList == origin))
            {
                // The object selection appends the variable handlers found within objectScope
                // straight into `list`.
                fromObject.GetObjectVariables(call, list, objectScope);
            }
            else if ((ListVariableOrigin.ObjectID == origin) ||
                (ListVariableOrigin.ObjectIDList == origin))
            {
                list.Add(Maki.Game.GetObjectVariables(objectID));
            }
            else if ((ListVariableOrigin.SelectedData == origin) ||
                (ListVariableOrigin.SelectedDataList == origin))
            {
                // Gets the selected data handlers, which arrive as a pooled list that is given
                // back once the loop is done.
                List<SelectedDataHandler> handlerList = selectedData.GetHandlers(call);

                if(handlerList.Count > 0)
                {
                    // The selected data key is evaluated only once, and only when there is at
                    // least one handler to ask.
                    String key = selectedData.key.GetValue(call);

                    for (int i = 0; i < handlerList.Count; i++ )
                    {
                        // Null entries in the selected data are skipped, so they add nothing to
                        // the result.
                        if (handlerList[i] != null)
                        {
                            handlerList[i].GetVariableHandlers(key, ref list, objectScope);
                        }
                    }
                }

                // Returns the temporary selected data list to its pool on every path through this
                // branch, including when it was empty.
                Maki.Pooling.SelectedDataHandlerLists.Add(handlerList);
            }

            return list;
        }
        
        /// <summary>
        /// Returns one handler for the origin, or null when none is found. The object and selected
        /// data origins can return null; the other branches return their handler directly.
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
                // ToSingleScope narrows objectScope to a scope that looks for one component, since
                // only the first component is wanted. If no component is found, the method falls
                // through to null.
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
                // Takes a pooled list of selected data handlers. Both exits of this branch put it
                // back into Maki.Pooling.SelectedDataHandlerLists.
                List<SelectedDataHandler> list = selectedData.GetHandlers(call);

                if (list.Count > 0)
                {
                    // Handlers are asked in list order with the same key. Null entries and
                    // handlers without a match are passed over.
                    String key = selectedData.key.GetValue(call);

                    for (int i = 0; i < list.Count; i++)
                    {
                        if (list[i] != null)
                        {
                            var got = list[i].GetVariableHandler(key, objectScope);

                            if (got != null)
                            {
                                // The pooled list goes back before the early return, because the
                                // shared return-to-pool below is skipped on this path.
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
        /// Reads a string by key from `handler`, which must be non-null. List origins evaluate
        /// listIndex with `call`, cast it to int and pass it with listOrigin and removeFromList. A
        /// null listIndex becomes -1. Non-list origins read the plain variable.
        /// </summary>
        public String GetString(FormulaCall call,
                    VariableHandler handler, String key)
        {
            if (IsList)
            {
                // A list origin on a handler without lists yields the empty string further down
                // instead of reading.
                if (handler.HasLists)
                {
                    // The cast truncates the index, so a formula value of 2.7 gives index 2.
                    return handler.Lists.GetString(key,
                        listOrigin, (listIndex != null ? (int)listIndex.GetValue(call) : -1), removeFromList);
                }
            }
            else
            {
                return handler.GetString(key);
            }

            return "";
        }

        /// <summary>
        /// Same routing as GetString for bools. A list origin on a handler without lists returns
        /// false.
        /// </summary>
        public bool GetBool(FormulaCall call,
                    VariableHandler handler, String key)
        {
            if (IsList)
            {
                if (handler.HasLists)
                {
                    return handler.Lists.GetBool(key,
                        listOrigin, (listIndex != null ? (int)listIndex.GetValue(call) : -1), removeFromList);
                }
            }
            else
            {
                return handler.GetBool(key);
            }

            return false;
        }

        /// <summary>
        /// Same routing as GetString for ints. A list origin on a handler without lists returns 0.
        /// </summary>
        public int GetInt(FormulaCall call,
                    VariableHandler handler, String key)
        {
            if (IsList)
            {
                if (handler.HasLists)
                {
                    return handler.Lists.GetInt(key,
                        listOrigin, (listIndex != null ? (int)listIndex.GetValue(call) : -1), removeFromList);
                }
            }
            else
            {
                return handler.GetInt(key);
            }

            return 0;
        }

        /// <summary>
        /// Same routing as GetString for floats. A list origin on a handler without lists returns
        /// 0f.
        /// </summary>
        public float GetFloat(FormulaCall call,
                    VariableHandler handler, String key)
        {
            if (IsList)
            {
                if (handler.HasLists)
                {
                    return handler.Lists.GetFloat(key,
                        listOrigin, (listIndex != null ? (int)listIndex.GetValue(call) : -1), removeFromList);
                }
            }
            else
            {
                return handler.GetFloat(key);
            }

            return 0f;
        }

        /// <summary>
        /// Same routing as GetString for Vector3 values. A list origin on a handler without lists
        /// returns Vector3.zero.
        /// </summary>
        public Vector3 GetVector3(FormulaCall call,
                    VariableHandler handler, String key)
        {
            if (IsList)
            {
                if (handler.HasLists)
                {
                    return handler.Lists.GetVector3(key,
                        listOrigin, (listIndex != null ? (int)listIndex.GetValue(call) : -1), removeFromList);
                }
            }
            else
            {
                return handler.GetVector3(key);
            }

            return Vector3.zero;
        }

        /// <summary>
        /// Tests a string variable. The result is true only when the existence test passes, or is
        /// turned off by checkExist, and the comparison result equals isValid. So isValid false
        /// inverts the check: a comparison that fails then counts as a match.
        /// </summary>
        public bool CheckString(FormulaCall call,
                    VariableHandler handler, bool checkExist, bool isValid,
                    String key, String value, StringValueCheck type)
        {
            if (IsList)
            {
                if (handler.HasLists)
                {
                    // With checkExist true and no such list key, this returns false before the
                    // list comparison is evaluated.
                    return ((!checkExist || handler.Lists.KeyExistsString(key)) &&
                        (isValid == handler.Lists.CheckString(key, listOrigin, (listIndex != null ? (int)listIndex.GetValue(call) : -1), removeFromList,
                        value, type)));
                }
            }
            else
            {
                // Example: checkExist false, isValid true and CheckString true give true. The same
                // comparison with isValid false gives false.
                return ((!checkExist || handler.KeyExistsString(key)) &&
                    (isValid == handler.CheckString(key, value, type)));
            }

            // Reached only for a list origin whose handler has no lists, which always counts as a
            // failed check.
            return false;
        }

        /// <summary>
        /// Here isValid acts as the expected value. With isValid true the stored bool must be true,
        /// and with isValid false it must be false. checkExist additionally requires the key to
        /// exist.
        /// </summary>
        public bool CheckBool(FormulaCall call,
                    VariableHandler handler, bool checkExist, bool isValid,
                    String key)
        {
            if (IsList)
            {
                if (handler.HasLists)
                {
                    // For lists the bool is read with listOrigin, the truncated index and
                    // removeFromList. It is then compared with isValid.
                    return ((!checkExist || handler.Lists.KeyExistsBool(key)) &&
                        (isValid == handler.Lists.GetBool(key,
                        listOrigin, (listIndex != null ? (int)listIndex.GetValue(call) : -1), removeFromList)));
                }
            }
            else
            {
                // Reads the plain bool. The comparison with isValid only runs when the existence
                // test passed or was skipped.
                return ((!checkExist || handler.KeyExistsBool(key)) &&
                    (isValid == handler.GetBool(key)));
            }

            return false;
        }

        /// <summary>
        /// Integer check with the same existence and isValid rules as CheckString. The values and
        /// check type go to the handler's or the list's CheckInt.
        /// </summary>
        public bool CheckInt(FormulaCall call,
                    VariableHandler handler, bool checkExist, bool isValid,
                    String key, int value, int value2, ValueCheckType type)
        {
            if (IsList)
            {
                if (handler.HasLists)
                {
                    return ((!checkExist || handler.Lists.KeyExistsInt(key)) &&
                        (isValid == handler.Lists.CheckInt(key, listOrigin, (listIndex != null ? (int)listIndex.GetValue(call) : -1), removeFromList,
                        value, value2, type)));
                }
            }
            else
            {
                return ((!checkExist || handler.KeyExistsInt(key)) &&
                    (isValid == handler.CheckInt(key, value, value2, type)));
            }

            return false;
        }

        /// <summary>
        /// Float check with the same existence and isValid rules as CheckString. A list origin on a
        /// handler without lists gives false.
        /// </summary>
        public bool CheckFloat(FormulaCall call,
                    VariableHandler handler, bool checkExist, bool isValid,
                    String key, float value, float value2, ValueCheckType type)
        {
            if (IsList)
            {
                if (handler.HasLists)
                {
                    return ((!checkExist || handler.Lists.KeyExistsFloat(key)) &&
                        (isValid == handler.Lists.CheckFloat(key, listOrigin, (listIndex != null ? (int)listIndex.GetValue(call) : -1), removeFromList,
                        value, value2, type)));
                }
            }
            else
            {
                return ((!checkExist || handler.KeyExistsFloat(key)) &&
                    (isValid == handler.CheckFloat(key, value, value2, type)));
            }

            return false;
        }

        /// <summary>
        /// Vector3 check against `value` using two distance bounds and the check type. The
        /// existence and isValid rules are the same as in CheckString.
        /// </summary>
        public bool CheckVector3(FormulaCall call,
                    VariableHandler handler, bool checkExist, bool isValid,
                    String key, Vector3 value, float distance, float distance2, ValueCheckType type)
        {
            if (IsList)
            {
                if (handler.HasLists)
                {
                    return ((!checkExist || handler.Lists.KeyExistsVector3(key)) &&
                        (isValid == handler.Lists.CheckVector3(key, 
                        listOrigin, (listIndex != null ? (int)listIndex.GetValue(call) : -1), removeFromList, 
                        value, distance, distance2, type)));
                }
            }
            else
            {
                return ((!checkExist || handler.KeyExistsVector3(key)) &&
                    (isValid == handler.CheckVector3(key, value, distance, distance2, type)));
            }

            return false;
        }

        /// <summary>
        /// Checks one axis of a stored Vector3, chosen by `axis`. The existence test uses the
        /// Vector3 key set, and isValid inverts the result as in the other checks.
        /// </summary>
        public bool CheckAxisVector3(FormulaCall call, 
                    VariableHandler handler, bool checkExist, bool isValid,
                    AxisType axis, String key, float value, float value2, ValueCheckType type)
        {
            if (IsList)
            {
                if (handler.HasLists)
                {
                    // The axis is passed first to the list variant and the key after it, while the
                    // non-list variant below takes them in its own order.
                    return ((!checkExist || handler.Lists.KeyExistsVector3(key)) &&
                        (isValid == handler.Lists.CheckAxisVector3(
                        axis, key, listOrigin, (listIndex != null ? (int)listIndex.GetValue(call) : -1), removeFromList, 
                        value, value2, type)));
                }
            }
            else
            {
                return ((!checkExist || handler.KeyExistsVector3(key)) &&
                    (isValid == handler.CheckAxisVector3(axis, key, value, value2, type)));
            }

            return false;
        }

        /// <summary>
        /// Describes where the variable comes from. Object origins show the selection, object ID
        /// origins show the raw ID, and selected data origins show that setting. All other origins
        /// show the enum name.
        /// </summary>
        public override string ToString()
        {
            if ((ListVariableOrigin.Object == origin) ||
                (ListVariableOrigin.ObjectList == origin))
            {
                return fromObject+"";
            }
            else if ((ListVariableOrigin.ObjectID == origin) ||
                (ListVariableOrigin.ObjectIDList == origin))
            {
                // Returns objectID unchanged, so an empty ID gives an empty description.
                return objectID;
            }
            else if ((ListVariableOrigin.SelectedData == origin) ||
                (ListVariableOrigin.SelectedDataList == origin))
            {
                return selectedData+"";
            }

            return origin+"";
        }

        /// <summary>
        /// Short suffix for the list access mode: "[" plus the index formula text plus "]" for
        /// Index, "[?]" for Random, "[&gt;]" for Last. Any other mode gives an empty string.
        /// </summary>
        public string GetListString()
        {
            if (listOrigin == VariableListGetType.Index)
            {
                return "["+listIndex+"]";
            }
            else if (VariableListGetType.Random == listOrigin)
            {
                return "[?]";
            }
            else if (VariableListGetType.Last == listOrigin)
            {
                return "[>]";
            }

            return "";
        }

        /// <summary>
        /// Selects which branch every handler lookup and ToString take. It defaults to the global
        /// variables.
        /// </summary>
        [EditorHelp("Variable Origin", "Select the origin of the variable:\n- Local: A local variable, they are only used in a calculating formula.\n- Global: A global variable, they are persistent and available everywhere, everytime.\n- Object: An object variable, they are bound to objects in the scene by an object ID (uses a game object with an 'Object Variables' component).\n- Object ID: An object variable, they are bound to objects in the scene by an object ID (uses an 'Object ID').\n- Local List: A local variable list, they are only used in a calculating formula.\n- Global List: A global variable, they are persistent and available everywhere, everytime.\n- Object List: An object variable list, they are bound to objects in the scene by an object ID (uses a game object with an 'Object Variables' component).\n- Object ID List: An object variable list, they are bound to objects in the scene by an object ID (uses an 'Object ID').\n- Selected Data: Variable handlers stored in selected data.\n- Selected Data List: Variable lists of variable handlers stored in selected data.")]
        public ListVariableOrigin origin = ListVariableOrigin.Global;
        /// <summary>
        /// Shown in the editor only for the two selected data origins, and initialised when it is
        /// shown.
        /// </summary>
        [EditorLayout(new string[] { "origin", "origin" }, new object[] { ListVariableOrigin.SelectedData, ListVariableOrigin.SelectedDataList }, needed = Needed.JustParent, endCheckGroup = true, autoInit = true)]
        public FormulaSelectedData selectedData;
        /// <summary>
        /// Shown only for the two object origins. GetHandlers, GetFirstHandler, IsSameObject and
        /// ToString use it there.
        /// </summary>
        [EditorLayout(new string[] { "origin", "origin" }, new object[] { ListVariableOrigin.Object, ListVariableOrigin.ObjectList }, needed = Needed.JustParent, endCheckGroup = true, autoInit = true)]
        public FormulaObjectSelection fromObject;
        /// <summary>
        /// Used only by object and selected data lookups. GetFirstHandler narrows it to a
        /// single-component scope.
        /// </summary>
        [EditorLayout(new string[] { "origin", "origin", "origin", "origin" }, new object[] { ListVariableOrigin.Object, ListVariableOrigin.ObjectList, ListVariableOrigin.SelectedData, ListVariableOrigin.SelectedDataList }, needed = Needed.JustParent, endCheckGroup = true)]
        [EditorHelp("Scope", "Select the scope of object variable components that will be used:\n- Single: A single object variable component attached to the game object.\n- In Children: A single object variable component attached to the game object or any child object.\n- In Parent: A single object variable component attached to the game object or any parent object.\n- From Root: A single object variable component attached to the game object's root or any child object (from the root).\n- All: All object variable components attached to the game object.\n- All In Children: All object variable components attached to the game object and child objects.\n- All In Parent: All object variable components attached to the game object and parent objects.\n- All From Root: All object variable components attached to the game object's root and child objects (from the root).")]
        public ComponentScope objectScope = ComponentScope.InChildren;
        /// <summary>
        /// Used for the object ID origins to look up the handler through
        /// Maki.Game.GetObjectVariables.
        /// </summary>
        [EditorLayout(new string[] { "origin", "origin" }, new object[] { ListVariableOrigin.ObjectID, ListVariableOrigin.ObjectIDList }, needed = Needed.JustParent, endCheckGroup = true, setDefault = true, defaultValue = "")]
        [EditorInfo(expandWidth = true)]
        [EditorHelp("Object ID", "Define the object ID of the object variable.\nIf the object ID doesn't exist yet, it will be created.")]
        public String objectID = "";
        /// <summary>
        /// Shown only when listOrigin is Index. When it is null, the Get and Check methods pass -1.
        /// </summary>
        [EditorLayout("listOrigin", VariableListGetType.Index, endCheckGroup = true, autoInit = true)]
        [EditorHelp("List Index", "Define the index that will be used.")]
        public FormulaFloat listIndex;
        /// <summary>
        /// Shown for the five list origins and passed along with every list read.
        /// </summary>
        [EditorLayout(new string[] { "origin", "origin", "origin", "origin", "origin" }, new object[] { ListVariableOrigin.LocalList, ListVariableOrigin.GlobalList, ListVariableOrigin.ObjectList, ListVariableOrigin.ObjectIDList, ListVariableOrigin.SelectedDataList }, needed = Needed.JustParent)]
        [EditorHelp("List Origin", "Select which list index will be used:\n- Index: The value of a defined index.\n- Random: The value of a random index in the list.\n- Last: The last value of the list.")]
        public VariableListGetType listOrigin = VariableListGetType.Index;
        /// <summary>
        /// Passed to every list read and list check, so even a Check call can carry the flag.
        /// </summary>
        [EditorHelp("Remove From List", "Removes the used value from the list.")]
        [EditorLayout(endCheckGroup = true)]
        public bool removeFromList = false;
    }

    // Variable get

    public class FormulaVariableGet : FormulaVariableOriginGet
    {
        /// <summary>
        /// Evaluated by callers to get the variable name that is passed as `key` to the Get and
        /// Check methods.
        /// </summary>
        [EditorHelp("Variable Key", "Define the key of the variable.")]
        public FormulaString key = new FormulaString();

        public FormulaVariableGet()
        {
        }

        /// <summary>
        /// Example: key text "hp" with a global origin gives "hp(Global)", assuming the enum name
        /// prints that way.
        /// </summary>
        public override string ToString()
        {
            return key + "(" + base.ToString() + ")";
        }
    }
}
