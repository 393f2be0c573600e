/*
 * Copies a RectTransform's 3D anchored position into a Vector3 variable. Execute resolves the
 * variable key once. It then takes one of two paths: each selected object stores its own position
 * into its own object variables, or the first RectTransform found in the selection is written to
 * every handler of the variable set. The schematic is always sent on to the next node, even when
 * nothing was stored.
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
    [EditorHelp("Store UI Anchored Position", "Stores the anchored position (3D) of a 'Rect Transform' component into a Vector3 variable.", "")]
    [NodeInfo("UI/UI Components")]
    public class StoreUIAnchoredPositionNode : BaseSchematicNode
    {
        [EditorInfo(titleLabel = "Variable Settings")]
        public SchematicVariableSet variable = new SchematicVariableSet();

        [EditorInfo(separator = true, titleLabel = "Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        
        public override void Execute(Schematic schematic)
        {
            string key = variable.key.GetValue(schematic);
            // On this path the RectTransform must sit on the object itself, while the variables
            // component may be on the object or on a child. Objects missing either one are
            // skipped.
            if (variable.IsSameObject(usedObject))
            {
                List<GameObject> list = usedObject.GetObjects(schematic);
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null)
                    {
                        RectTransform rect = list[i].GetComponent<RectTransform>();
                        if (rect != null)
                        {
                            ObjectVariablesComponent comp = list[i].GetComponentInChildren<ObjectVariablesComponent>();
                            if (comp != null)
                            {
                                variable.ChangeVector3(schematic, comp.Handler, key, rect.anchoredPosition3D, Vector3Operator.Set, false);
                            }
                        }
                    }
                }
                // The list goes to Pooling.GameObjectLists after its last use here, so any new
                // read of it belongs above this line.
                Pooling.GameObjectLists.Add(list);
            }
            else
            {
                // Only the first RectTransform in the selection, children included, is read. If
                // there is none, no handlers are fetched and no variable changes.
                RectTransform rect = usedObject.GetFirstComponent<RectTransform>(schematic, ComponentScopeSingle.InChildren);
                if (rect != null)
                {
                    List<VariableHandler> handlers = variable.GetHandlers(schematic);
                    for (int i = 0; i < handlers.Count; i++)
                    {
                        variable.ChangeVector3(schematic, handlers[i], key, rect.anchoredPosition3D, Vector3Operator.Set, false);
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
