/*
 * Sets the on state of Toggle components on the selected objects. Execute visits each selected
 * object and, when setValue is on, writes the resolved bool to a Toggle found directly on that
 * object. Objects without one are skipped. The schematic then proceeds to the next node.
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
    [EditorHelp("UI Toggle", "Changes settings of a 'Toggle' component.", "")]
    [NodeInfo("UI/UI Components")]
    public class UIToggleNode : BaseSchematicNode
    {
        [EditorInfo(titleLabel = "Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        [EditorHelp("Set Value", "Set the toggle value of the toggle component.", "")]
        [EditorInfo(separator = true, titleLabel = "Toggle Settings")]
        public bool setValue = false;
        
        /// <summary>
        /// Read only when setValue is true, and resolved anew for each matching toggle.
        /// </summary>
        [EditorLayout("setValue", true, endCheckGroup = true, autoInit = true)]
        public SchematicBool value;
        
        public override void Execute(Schematic schematic)
        {
            List<GameObject> list = usedObject.GetObjects(schematic);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    Toggle toggle = list[i].GetComponent<Toggle>();
                    if (toggle != null)
                    {
                        if (setValue)
                        {
                            // Assigning isOn goes through the Toggle's own setter, so its change
                            // listeners can fire just as they would for a click.
                            toggle.isOn = value.GetValue(schematic);
                        }
                    }
                }
            }
            // The list is pooled after its last use, so keep reads of list above this line.
            Pooling.GameObjectLists.Add(list);
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return usedObject.ToString() + (setValue ? ": " + value.ToString() : "");
        }

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.uiNodeColor; }
        }
    }
}
