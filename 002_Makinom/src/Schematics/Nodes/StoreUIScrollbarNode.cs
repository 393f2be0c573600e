/*
 * Copies the value of a Scrollbar into a float variable. Execute resolves the key once. When the
 * variable set points at the same objects as the selection, each object with a Scrollbar writes
 * into its own object variables. Otherwise the first Scrollbar found in the selection is written
 * to every handler of the variable set. The schematic continues to the next node whether or not a
 * value was stored.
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
    [EditorHelp("Store UI Scrollbar", "Stores the value of a 'Scrollbar' component into a float variable.", "")]
    [NodeInfo("UI/UI Components")]
    public class StoreUIScrollbarNode : BaseSchematicNode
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
                        Scrollbar scrollbar = list[i].GetComponent<Scrollbar>();
                        if (scrollbar != null)
                        {
                            ObjectVariablesComponent comp = list[i].GetComponentInChildren<ObjectVariablesComponent>();
                            if (comp != null)
                            {
                                // The stored number is the scrollbar position at this moment, for
                                // example 0.5 for a handle halfway along. Set replaces whatever
                                // the variable held before.
                                variable.ChangeFloat(schematic, comp.Handler, key, scrollbar.value, FloatOperator.Set);
                            }
                        }
                    }
                }
                // The list is pooled only after the loop finishes reading it, so code that uses
                // list must stay above this line.
                Pooling.GameObjectLists.Add(list);
            }
            else
            {
                // Children are searched here, unlike the same-object path, which needs the
                // Scrollbar on the object itself.
                Scrollbar scrollbar = usedObject.GetFirstComponent<Scrollbar>(schematic, ComponentScopeSingle.InChildren);
                if (scrollbar != null)
                {
                    List<VariableHandler> handlers = variable.GetHandlers(schematic);
                    for (int i = 0; i < handlers.Count; i++)
                    {
                        variable.ChangeFloat(schematic, handlers[i], key, scrollbar.value, FloatOperator.Set);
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

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.uiNodeColor; }
        }
    }
}
