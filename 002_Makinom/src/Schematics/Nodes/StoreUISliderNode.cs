/*
 * Copies a Slider's value, or its normalized value, into a float variable. Execute resolves the
 * key once. It then either stores each selected object's own slider reading into that object's
 * variables, or reads the first Slider in the selection and writes it to every handler of the
 * variable set. Afterwards the schematic moves on to the next node.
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
    [EditorHelp("Store UI Slider", "Stores the value of a 'Slider' component into a float variable.", "")]
    [NodeInfo("UI/UI Components")]
    public class StoreUISliderNode : BaseSchematicNode
    {
        [EditorInfo(titleLabel = "Variable Settings")]
        public SchematicVariableSet variable = new SchematicVariableSet();
        
        /// <summary>
        /// When true, the slider position is stored as a fraction of its range. With minValue 0,
        /// maxValue 200 and value 50, the variable gets 0.25 instead of 50.
        /// </summary>
        [EditorHelp("Use Normalized Value", "Use the normalized value (0-1) of the slider.", "")]
        public bool useNormalized = false;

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
                        Slider slider = list[i].GetComponent<Slider>();
                        if (slider != null)
                        {
                            // The variables component is looked up on the object or its children.
                            // An object with a Slider but no variables component stores nothing.
                            ObjectVariablesComponent comp = list[i].GetComponentInChildren<ObjectVariablesComponent>();
                            if (comp != null)
                            {
                                variable.ChangeFloat(schematic, comp.Handler, key, useNormalized ? slider.normalizedValue : slider.value, FloatOperator.Set);
                            }
                        }
                    }
                }
                Pooling.GameObjectLists.Add(list);
            }
            else
            {
                // Only the first Slider found, children included, is read. Without one, no handler
                // changes.
                Slider slider = usedObject.GetFirstComponent<Slider>(schematic, ComponentScopeSingle.InChildren);
                if (slider != null)
                {
                    List<VariableHandler> handlers = variable.GetHandlers(schematic);
                    for (int i = 0; i < handlers.Count; i++)
                    {
                        variable.ChangeFloat(schematic, handlers[i], key, useNormalized ? slider.normalizedValue : slider.value, FloatOperator.Set);
                    }
                    // The list is returned inside the if, because only this branch fetched the
                    // handlers.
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
