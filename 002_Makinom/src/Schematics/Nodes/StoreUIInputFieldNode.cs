/*
 * Copies the text of an InputField into a string variable. Execute resolves the key once. It then
 * either has each selected object store its own field's text into its own object variables, or
 * reads the first InputField in the selection and writes its text to every handler of the variable
 * set. The next node runs afterwards in every case.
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
    [EditorHelp("Store UI Input Field", "Stores the text value of an 'Input Field' component into a string variable.", "")]
    [NodeInfo("UI/UI Components")]
    public class StoreUIInputFieldNode : BaseSchematicNode
    {
        [EditorInfo(titleLabel = "Variable Settings")]
        public SchematicVariableSet variable = new SchematicVariableSet();

        [EditorInfo(separator = true, titleLabel = "Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        
        public override void Execute(Schematic schematic)
        {
            string key = variable.key.GetValue(schematic);
            // On this path the InputField has to be on the object itself, while the variables
            // component may be on it or on a child. An object lacking either is skipped without
            // error.
            if (variable.IsSameObject(usedObject))
            {
                List<GameObject> list = usedObject.GetObjects(schematic);
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null)
                    {
                        InputField inf = list[i].GetComponent<InputField>();
                        if (inf != null)
                        {
                            ObjectVariablesComponent comp = list[i].GetComponentInChildren<ObjectVariablesComponent>();
                            if (comp != null)
                            {
                                variable.ChangeString(schematic, comp.Handler, key, inf.text, StringOperator.Set, "");
                            }
                        }
                    }
                }
                Pooling.GameObjectLists.Add(list);
            }
            else
            {
                // If there is no InputField anywhere in the selection or its children, the handler
                // list is never fetched, so existing variable values stay as they were.
                InputField inf = usedObject.GetFirstComponent<InputField>(schematic, ComponentScopeSingle.InChildren);
                if (inf != null)
                {
                    List<VariableHandler> handlers = variable.GetHandlers(schematic);
                    for (int i = 0; i < handlers.Count; i++)
                    {
                        variable.ChangeString(schematic, handlers[i], key, inf.text, StringOperator.Set, "");
                    }
                    // The list is handed to Pooling.VariableHandlerLists inside the if, since only
                    // this branch fetched it.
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
