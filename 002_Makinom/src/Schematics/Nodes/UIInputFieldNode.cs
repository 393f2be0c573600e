/*
 * Sets the text of InputField components on the selected objects. Execute visits each selected
 * object and, when setValue is on, writes the resolved text into an InputField found directly on
 * that object. Objects without one are skipped. The schematic proceeds to the next node
 * afterwards.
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
    [EditorHelp("UI Input Field", "Changes settings of an 'Input Field' component.", "")]
    [NodeInfo("UI/UI Components")]
    public class UIInputFieldNode : BaseSchematicNode
    {
        [EditorInfo(titleLabel = "Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        [EditorHelp("Set Value", "Set the text value of the input field component.", "")]
        [EditorInfo(separator = true, titleLabel = "Toggle Settings")]
        public bool setValue = false;
        
        [EditorHelp("Text", "The text value that will be used.", "")]
        [EditorLayout("setValue", true, endCheckGroup = true, autoInit = true)]
        public SchematicString value;
        
        public override void Execute(Schematic schematic)
        {
            List<GameObject> list = usedObject.GetObjects(schematic);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    // Only the object itself is searched for the InputField, not its children.
                    InputField inf = list[i].GetComponent<InputField>();
                    if (inf != null)
                    {
                        if (setValue)
                        {
                            // The text is resolved inside the loop, once per matching object.
                            inf.text = value.GetValue(schematic);
                        }
                    }
                }
            }
            // The list is pooled after its last use, so keep any new read of list above this line.
            Pooling.GameObjectLists.Add(list);
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            // The details show the text only when setValue is on.
            return usedObject.ToString() + (setValue ? ": " + value.ToString() : "");
        }

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.uiNodeColor; }
        }
    }
}
