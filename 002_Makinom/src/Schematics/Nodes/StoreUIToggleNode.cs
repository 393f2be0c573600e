/*
 * Copies a Toggle's on state into a bool variable. Execute resolves the key once. It then either
 * stores each selected object's own toggle state into that object's variables, or reads the first
 * Toggle found in the selection and writes its state to every handler of the variable set. The
 * next node runs in every case, even when no toggle was found.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Makinom;
using Makinom.Behaviours;
using static Makinom.Maki;
using Makinom.Schematics;
using Makinom.Networking;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("Store UI Toggle", "Stores the toggle value of a 'Toggle' component into a bool variable.", "")]
    [NodeInfo("UI/UI Components")]
    public class StoreUIToggleNode : BaseSchematicNode
    {
        [EditorInfo(titleLabel = "Variable Settings")]
        public SchematicVariableSet variable = new SchematicVariableSet();

        [EditorInfo(separator = true, titleLabel = "Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        
        public override void Execute(Schematic schematic)
        {
            string key = variable.key.GetValue(schematic);
            if (variable.IsSameObject(usedObject))
            {
                List<GameObject> list = usedObject.GetObjects(schematic);
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null)
                    {
                        // Only a Toggle on the object itself counts on this path. A Toggle on a
                        // child is ignored here but would be found by the other path.
                        Toggle toggle = list[i].GetComponent<Toggle>();
                        if (toggle != null)
                        {
                            ObjectVariablesComponent comp = list[i].GetComponentInChildren<ObjectVariablesComponent>();
                            if (comp != null)
                            {
                                variable.ChangeBool(schematic, comp.Handler, key, toggle.isOn);
                            }
                        }
                    }
                }
                // The list is pooled after the loop, its last use, so keep reads of list above
                // this line.
                Pooling.GameObjectLists.Add(list);
            }
            else
            {
                // If there is no Toggle in the selection or its children, every variable is left
                // unchanged.
                Toggle toggle = usedObject.GetFirstComponent<Toggle>(schematic, ComponentScopeSingle.InChildren);
                if (toggle != null)
                {
                    List<VariableHandler> handlers = variable.GetHandlers(schematic);
                    for (int i = 0; i < handlers.Count; i++)
                    {
                        variable.ChangeBool(schematic, handlers[i], key, toggle.isOn);
                    }
                    Pooling.VariableHandlerLists.Add(handlers);
                }
            }
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return variable.ToString() + " = " + usedObject.ToString();
        }

        /// <summary>
        /// Uses the editor color setting shared by the UI nodes.
        /// </summary>
        public override Color EditorColor
        {
            get { return Maki.EditorSettings.uiNodeColor; }
        }
    }
}
