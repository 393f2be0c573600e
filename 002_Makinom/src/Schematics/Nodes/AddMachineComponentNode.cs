/*
 * Adds a machine component to every non-null game object the schematic selects. The component
 * setup comes either from a stored machine template looked up by ID or from the node's own inline
 * setup. Execute resolves the object list, adds one component per object, returns the list to
 * Maki.Pooling and then continues to the single next node.
 */
using UnityEngine;
using System.Collections.Generic;
using Makinom;
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("Add Machine Component", "Adds a machine component to a game object.", "")]
    [NodeInfo("Machine")]
    public class AddMachineComponentNode : BaseSchematicNode
    {
        [EditorInfo(titleLabel = "Machine Object", label = "The game object the machine component will be added to.")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        [EditorHelp("Use Template", "Use a machine template to add the machine component.", "")]
        [EditorInfo(separator = true, titleLabel = "Component Settings")]
        public bool useTemplate = true;

        [EditorHelp("Machine Template", "Select the machine template that will be used.", "")]
        [EditorInfo(DataType.MachineTemplateSelector)]
        [EditorLayout("useTemplate", true)]
        public int templateID = 0;

        [EditorInfo(separator = true)]
        [EditorLayout(elseCheckGroup = true, endCheckGroup = true, autoInit = true)]
        public MachineComponentSetup machineSetup;

        public override void SetData(DataObject data)
        {
            base.SetData(data);

            // The object selection is read only when the saved data holds a "machineObject"
            // sub-file; otherwise it keeps its constructed default.
            if (data.Contains<DataObject>("machineObject")) {
                usedObject.SetData(data.GetFile("machineObject"));
            }
        }

        public override void Execute(Schematic schematic)
        {
            List<GameObject> list = usedObject.GetObjects(schematic);
            for (int c = 0; c < list.Count; c++) {
                if (list[c] != null) {
                    if (useTemplate) {
                        Maki.MachineTemplates.Get(templateID).machineSetup.AddComponent(list[c]);
                    } else {
                        machineSetup.AddComponent(list[c]);
                    }
                }
            }
            // The list goes back to the pool after the loop and before NodeFinished, so nothing
            // after this line touches it.
            Maki.Pooling.GameObjectLists.Add(list);
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return usedObject.ToString() + ": " + (useTemplate ? Maki.MachineTemplates.GetName(templateID) : machineSetup.ToString());
        }
        
        public override Color EditorColor {
			get { return Maki.EditorSettings.machineNodeColor; }
		}
    }
}
