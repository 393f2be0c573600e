/*
 * Resolves which variable handlers a variable reference points to: the global store, components on
 * a game object, an object ID or handlers kept in selected data. BaseVariableOrigin holds the
 * origin choice and the settings that go with it, and BaseVariable adds the variable key. A caller
 * uses GetHandlers to collect every matching handler, or GetFirstHandler to get one handler or
 * null. Only the settings that belong to the current origin are read, so the other fields may be
 * unset.
 */
using System;
using System.Collections.Generic;
using static Makinom.Maki;
using UnityEngine;
using Makinom.Behaviours;

namespace Makinom
{
    /// <summary>
    /// Pairs a variable key with the origin that says where to look up that key.
    /// </summary>
    [Serializable]
    public class BaseVariable : BaseVariableOrigin
    {
        [EditorHelp("Variable Key", "Define the key of the variable.", "")]
        public StringValue key = new StringValue();

        /// <summary>
        /// Produces the key's text followed by the origin description in parentheses, using
        /// BaseVariableOrigin.ToString for the part inside.
        /// </summary>
        public override string ToString()
        {
            return key.ToString()+"("+base.ToString()+")";
        }
    }

    /// <summary>
    /// Each origin value picks exactly one branch in GetHandlers, GetFirstHandler and ToString, and
    /// reads only its own field: selectedData, fromObject or objectID.
    /// </summary>
    public class BaseVariableOrigin : BaseData
    {
        /// <summary>
        /// Read only when origin is SelectedData; its key names the variables looked up in each
        /// selected handler.
        /// </summary>
        [EditorLayout("origin",VariableOriginSimple.SelectedData, endCheckGroup = true, autoInit = true)]
        public BaseSelectedData selectedData;
        /// <summary>
        /// Read only when origin is Object; it finds the game objects whose object variable
        /// components are used.
        /// </summary>
        [EditorLayout("origin",VariableOriginSimple.Object, endCheckGroup = true, autoInit = true)]
        public GameObjectSelection fromObject;
        [EditorHelp("Variable Origin", "Select the origin of the variable:\n- Global: Global variables are persistent and available everywhere, everytime. They can be saved in save games.\n- Object: Object variables are bound to objects in the scene by an object ID (uses a game object). They can be saved in save games.\n- Object ID: Object variables are bound to objects in the scene by an object ID (uses an 'Object ID'). They can be saved in save games.\n- Selected Data: Variable handlers stored in selected data.", "")]
        public VariableOriginSimple origin = VariableOriginSimple.Global;
        /// <summary>
        /// Used by both the Object and SelectedData origins; GetFirstHandler narrows it to a
        /// single-component scope.
        /// </summary>
        [EditorHelp("Scope", "Select the scope of object variable components that will be used:\n- Single: A single object variable component attached to the game object.\n- In Children: A single object variable component attached to the game object or any child object.\n- In Parent: A single object variable component attached to the game object or any parent object.\n- From Root: A single object variable component attached to the game object's root or any child object (from the root).\n- All: All object variable components attached to the game object.\n- All In Children: All object variable components attached to the game object and child objects.\n- All In Parent: All object variable components attached to the game object and parent objects.\n- All From Root: All object variable components attached to the game object's root and child objects (from the root).", "")]
        [EditorLayout(new string[]{"origin", "origin"}, new object[]{VariableOriginSimple.Object, VariableOriginSimple.SelectedData}, endCheckGroup = true, needed = Needed.Basic)]
        public ComponentScope objectScope = ComponentScope.InChildren;
        /// <summary>
        /// Read only when origin is ObjectID and passed directly to Game.GetObjectVariables.
        /// </summary>
        [EditorHelp("Object ID", "Define the object ID of the object variable.\nIf the object ID doesn't exist yet, it will be created.", "")]
        [EditorInfo(expandWidth=true)]
        [EditorLayout("origin",VariableOriginSimple.ObjectID, endCheckGroup = true, setDefault = true, defaultValue = "")]
        public string objectID = "";

        /// <summary>
        /// Loads the fields through the base class first, so origin is already set when the check
        /// below runs.
        /// </summary>
        public override void SetData(DataObject data)
        {
            base.SetData(data);
            // When the data holds "fromObject" as an int instead of a nested selection, the
            // selection is rebuilt from that int and replaces whatever the base load produced.
            if (data.Contains<int>("fromObject") && VariableOriginSimple.Object == origin)
            {
                fromObject = new GameObjectSelection();
                data.Get<GameObjectType>("fromObject", ref fromObject.type);
                // A selected-data object type also needs a key; it is read from "objectKey" and
                // used as a global selected-data key.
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

        /// <summary>
        /// The list comes from Maki.Pooling.VariableHandlerLists rather than being constructed, and
        /// it is filled by the overload below.
        /// </summary>
        public List<VariableHandler> GetHandlers(DataCall call)
        {
            List<VariableHandler> handlers = Maki.Pooling.VariableHandlerLists.Get();
            GetHandlers(ref handlers, call);
            return handlers;
        }

        /// <summary>
        /// Appends to the given list without clearing it, so handlers from several calls can be
        /// collected in one list.
        /// </summary>
        public void GetHandlers(ref List<VariableHandler> handlers, DataCall call)
        {
            if (origin == VariableOriginSimple.Global)
            {
                handlers.Add(Game.Variables);
            }
            else if (VariableOriginSimple.Object == origin)
            {
                // The component scope decides whether one component or all matching components are
                // added.
                fromObject.GetObjectVariables(call, handlers, objectScope);
            }
            else if (VariableOriginSimple.ObjectID == origin)
            {
                handlers.Add(Game.GetObjectVariables(objectID));
            }
            else if (VariableOriginSimple.SelectedData == origin)
            {
                // Each non-null selected handler adds its variable handlers for the same key; null
                // entries are skipped.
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
                // The selected list goes to Maki.Pooling.SelectedDataHandlerLists whether or not
                // it contained entries.
                Maki.Pooling.SelectedDataHandlerLists.Add(selected);
            }
        }

        /// <summary>
        /// Returns null when an Object or SelectedData origin finds nothing, so callers have to
        /// check the result.
        /// </summary>
        public VariableHandler GetFirstHandler(DataCall call)
        {
            if (origin == VariableOriginSimple.Global)
            {
                return Game.Variables;
            }
            else if (VariableOriginSimple.Object == origin)
            {
                // ToSingleScope is applied because only the first component is wanted, even when
                // objectScope is one of the All scopes.
                ObjectVariablesComponent c = fromObject.GetFirstComponent<ObjectVariablesComponent>(call, ComponentHelper.ToSingleScope(objectScope));
                if (c != null)
                { return c.Handler; }
            }
            else if (VariableOriginSimple.ObjectID == origin)
            {
                return Game.GetObjectVariables(objectID);
            }
            else if (VariableOriginSimple.SelectedData == origin)
            {
                List<SelectedDataHandler> selected = selectedData.GetHandlers(call);
                if (selected.Count > 0)
                {
                    string key = selectedData.key.GetValue(call);
                    for (int i = 0; i < selected.Count; i++)
                    {
                        if (selected[i] != null)
                        {
                            // Returns at the first non-null handler, so later selected entries are
                            // never queried.
                            VariableHandler variableHandler = selected[i].GetVariableHandler(key, objectScope);
                            if (variableHandler != null)
                            {
                                // The selected list has to be handed back here as well, because
                                // this return skips the hand-back after the loop.
                                Maki.Pooling.SelectedDataHandlerLists.Add(selected);
                                return variableHandler;
                            }
                        }
                    }
                }
                Maki.Pooling.SelectedDataHandlerLists.Add(selected);
            }
            return null;
        }

        /// <summary>
        /// Describes the origin by its own settings, falling back to the enum name for Global.
        /// </summary>
        public override string ToString() {
            if (VariableOriginSimple.Object == origin)
            {
                return fromObject.ToString();
            }
            else if (VariableOriginSimple.ObjectID == origin)
            {
                return objectID;
            }
            else if (VariableOriginSimple.SelectedData == origin)
            {
                return selectedData.ToString();
            }
            else
            {
                return origin.ToString();
            }
        }
    }
}
