/*
 * Works out which variable handlers a schematic reads from or writes to, based on the chosen
 * origin. GetHandlers gathers every matching handler into a list taken from
 * Maki.Pooling.VariableHandlerLists, while GetFirstHandler returns a single handler or null.
 * Object origins go through fromObject together with objectScope. Selected data origins evaluate
 * the selectedData key and then ask each selected data handler in turn. Either way, the temporary
 * SelectedDataHandler list is handed back to its pool before returning. ToString builds an editor
 * label from the same origin switch.
 */
using System;
using System.Collections.Generic;
using Makinom;
using Makinom.Behaviours;

namespace Makinom.Schematics {
    /// <summary>A variable get origin.</summary>
    public class SchematicVariableOrigin : BaseData {
        /// <summary>The "SchematicSelectedData" of selected data.</summary>
        [EditorLayout("origin", VariableOrigin.SelectedData, endCheckGroup=true, autoInit=true)]
        public SchematicSelectedData selectedData;

        /// <summary>The "SchematicObjectSelection" of an object.</summary>
        [EditorLayout("origin", VariableOrigin.Object, endCheckGroup=true, autoInit=true)]
        public SchematicObjectSelection fromObject;

        /// <summary>The origin of the variable.</summary>
        [EditorHelp("Variable Origin", "Select the origin of the variable:\n- Local: Local variables are only used in a running schematic and don't interfere with global variables. The variable will be gone once the schematic ends.\n- Global: Global variables are persistent and available everywhere, everytime. They can be saved in save games.\n- Object: Object variables are bound to objects in the scene by an object ID (uses a game object). They can be saved in save games.\n- Object ID: Object variables are bound to objects in the scene by an object ID (uses an 'Object ID'). They can be saved in save games.\n- Selected Data: Variable handlers stored in selected data.", "")]
        public VariableOrigin origin = VariableOrigin.Global;

        /// <summary>The scope of object variable components.</summary>
        [EditorHelp("Scope", "Select the scope of object variable components that will be used:\n- Single: A single object variable component attached to the game object.\n- In Children: A single object variable component attached to the game object or any child object.\n- In Parent: A single object variable component attached to the game object or any parent object.\n- From Root: A single object variable component attached to the game object's root or any child object (from the root).\n- All: All object variable components attached to the game object.\n- All In Children: All object variable components attached to the game object and child objects.\n- All In Parent: All object variable components attached to the game object and parent objects.\n- All From Root: All object variable components attached to the game object's root and child objects (from the root).", "")]
        [EditorLayout(new string[] { "origin", "origin" }, new object[] { VariableOrigin.Object, VariableOrigin.SelectedData}, needed=Needed.One, endCheckGroup=true)]
        public ComponentScope objectScope = ComponentScope.InChildren;

        /// <summary>The object ID of an object.</summary>
        [EditorHelp("Object ID", "Define the object ID of the object variable.\nIf the object ID doesn't exist yet, it will be created.", "")]
        [EditorInfo(expandWidth=true)]
        [EditorLayout("origin", VariableOrigin.ObjectID, endCheckGroup=true, setDefault=true, defaultValue="")]
        public string objectID = "";

        /// <summary>Check if it's an object variable and is from the same object.</summary>
        /// <param name="check">The object that should be checked.</param>
        /// <returns>True if it's an object variable and it's the same object, false if not.</returns>
        public bool IsSameObject(SchematicObjectSelection check) {
            // The origin test comes first, so fromObject is only compared when origin is Object;
            // every other origin gives false.
            return VariableOrigin.Object == origin && fromObject.Equals(check);
        }

        /// <summary>Gets the variable handlers from origin(s).</summary>
        /// <param name="schematic">The schematic the component is running on.</param>
        /// <returns>Returns all variable handlers found.</returns>
        public List<VariableHandler> GetHandlers(Schematic schematic) {
            // If origin matches none of the branches below, this pooled list is returned empty.
            List<VariableHandler> handlers = Maki.Pooling.VariableHandlerLists.Get();

            if(origin == VariableOrigin.Local) {
                handlers.Add(schematic.Variables);
            } else if(VariableOrigin.Global == origin) {
                handlers.Add(Maki.Game.Variables);
            } else if(VariableOrigin.Object == origin) {
                // fromObject adds the handlers to the list itself, so an "All" scope can
                // contribute several handlers and an empty result adds none.
                fromObject.GetObjectVariables(schematic, handlers, objectScope);
            } else if(VariableOrigin.ObjectID == origin) {
                handlers.Add(Maki.Game.GetObjectVariables(objectID));
            } else if(VariableOrigin.SelectedData == origin) {
                // The key is only evaluated when at least one selected data handler exists, so an
                // empty selection never runs the key's value lookup.
                List<SelectedDataHandler> datas = selectedData.GetHandlers(schematic);
                if(datas.Count > 0) {
                    string key = selectedData.key.GetValue(schematic);
                    for(int i=0; i<datas.Count; i++) {
                        // Null entries in the selection are skipped rather than stopping the loop.
                        if(datas[i] != null)
                            datas[i].GetVariableHandlers(key, ref handlers, objectScope);
                    }
                }
                // The selected data list goes back to its pool once its handlers are copied into
                // handlers, so it must not be read after this line.
                Maki.Pooling.SelectedDataHandlerLists.Add(datas);
            }

            return handlers;
        }
        
        /// <summary>Gets the first variable handler from origin(s).</summary>
        /// <param name="schematic">The schematic the component is running on.</param>
        /// <returns>Returns the first variable handler found or null.</returns>
        public VariableHandler GetFirstHandler(Schematic schematic) {
            // Unlike GetHandlers, no pooled list is taken here except in the selected data branch.
            if(origin == VariableOrigin.Local) {
                return schematic.Variables;
            } else if(VariableOrigin.Global == origin) {
                return Maki.Game.Variables;
            } else if(VariableOrigin.Object == origin) {
                // The scope is passed through ToSingleScope because only one component is wanted
                // here.
                ObjectVariablesComponent objVariables = fromObject.GetFirstComponent<ObjectVariablesComponent>(schematic, ComponentHelper.ToSingleScope(objectScope));
                // When no component is found, control falls through to the final return null.
                if(objVariables != null)
                    return objVariables.Handler;
            } else if(VariableOrigin.ObjectID == origin) {
                return Maki.Game.GetObjectVariables(objectID);
            } else if(VariableOrigin.SelectedData == origin) {
                List<SelectedDataHandler> datas = selectedData.GetHandlers(schematic);
                if(datas.Count > 0) {
                    string key = selectedData.key.GetValue(schematic);
                    for(int i=0; i<datas.Count; i++) {
                        if(datas[i] != null) {
                            // The first non-null entry that yields a handler wins, and later
                            // entries are not queried. For example, with entries [null, A, B]
                            // where A yields a handler, A's handler is returned and B is never
                            // asked.
                            VariableHandler variableHandler = datas[i].GetVariableHandler(key, objectScope);
                            if(variableHandler != null) {
                                // The pooled list is returned before the early exit, so both the
                                // found path and the not-found path at the end give the list back
                                // exactly once.
                                Maki.Pooling.SelectedDataHandlerLists.Add(datas);
                                return variableHandler;
                            }
                        }
                    }
                }
                Maki.Pooling.SelectedDataHandlerLists.Add(datas);
            }
            // Reached when an Object origin finds no component, when selected data yields no
            // handler, or when origin matches no branch.
            return null;
        }
        
        /// <summary>Returns a human readable string of the data.</summary>
        /// <returns>A human readable string of the data.</returns>
        public override string ToString() {
            if(VariableOrigin.Object == origin) {
                return fromObject.ToString();
            } else if(VariableOrigin.ObjectID == origin) {
                return objectID;
            } else if(VariableOrigin.SelectedData == origin) {
                return selectedData.ToString();
            }
            // Local and Global have no extra source to describe, so the enum name is used; for
            // example, Global gives "Global".
            return origin.ToString();
        }
    }
}
