/*
 * Changes the value, size and number of steps on Scrollbar components of the selected objects.
 * Execute visits each selected object with a Scrollbar directly on it. It applies only the
 * settings whose flags are on, each resolved once per object. Objects without a Scrollbar are
 * skipped, and the schematic moves on to the next node afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Makinom;
using static Makinom.Maki;
using Makinom.Schematics;
using Makinom.Networking;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("UI Scrollbar", "Changes settings of a 'Scrollbar' component.", "")]
    [NodeInfo("UI/UI Components")]
    public class UIScrollbarNode : BaseSchematicNode
    {
        [EditorInfo(titleLabel = "Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        [EditorHelp("Set Value", "Set the value of the scrollbar component.", "")]
        [EditorInfo(separator = true, titleLabel = "Value Settings")]
        public bool setValue = false;
        
        [EditorHelp("Value", "The value the scrollbar component will be set to.", "")]
        [EditorLayout("setValue", true, endCheckGroup = true, autoInit = true)]
        public SchematicFloat value;
        
        [EditorHelp("Set Size", "Set the size of the scrollbar component.\nThe value has to be between 0 and 1, where 1 means it fills the entire scrollbar.", "")]
        [EditorInfo(separator = true, titleLabel = "Size Settings")]
        public bool setSize = false;
        
        [EditorHelp("Size", "The size the scrollbar component will be set to.", "")]
        [EditorLayout("setSize", true, endCheckGroup = true, autoInit = true)]
        public SchematicFloat size;
        
        [EditorHelp("Set Step Number", "Set the number of steps of the scrollbar component.\nA value of 0 disables using steps.", "")]
        [EditorInfo(separator = true, titleLabel = "Number of Steps Settings")]
        public bool setSteps = false;
        
        /// <summary>
        /// Held as a float so it can come from any float source. Execute truncates it to a whole
        /// number.
        /// </summary>
        [EditorHelp("Step Number", "The step number the scrollbar component will be set to.", "")]
        [EditorLayout("setSteps", true, endCheckGroup = true, autoInit = true)]
        public SchematicFloat steps;
        
        public override void Execute(Schematic schematic)
        {
            List<GameObject> list = usedObject.GetObjects(schematic);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    Scrollbar sb = list[i].GetComponent<Scrollbar>();
                    if (sb != null)
                    {
                        if (setValue)
                        {
                            // No clamping is done in this node; the resolved float goes straight
                            // to the Scrollbar.
                            sb.value = value.GetValue(schematic);
                        }

                        if (setSize)
                        {
                            sb.size = size.GetValue(schematic);
                        }

                        if (setSteps)
                        {
                            // The cast to int truncates toward zero. For example, 2.9 gives 2
                            // steps, and 0.7 gives 0, which the help text says turns steps off.
                            sb.numberOfSteps = (int)steps.GetValue(schematic);
                        }
                    }
                }
            }
            // The list is pooled once the loop finishes, and no later line uses list.
            Pooling.GameObjectLists.Add(list);
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            // Only the value setting is shown in the details. Size and steps changes do not
            // appear.
            return usedObject.ToString() + (setValue ? ": " + value.ToString() : "");
        }

        public override Color EditorColor
        {
            // Uses the editor color setting shared by the UI nodes.
            get { return Maki.EditorSettings.uiNodeColor; }
        }
    }
}
