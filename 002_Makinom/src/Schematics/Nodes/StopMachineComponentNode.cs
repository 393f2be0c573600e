/*
 * Calls StopMachine on machine components, either on every one in the scene or on those found on
 * the selected game objects within a chosen component scope. Single scopes stop at most one
 * component per object; the other scopes stop every component found. Only the object-selection
 * path evaluates the selection and returns its list to Maki.Pooling.
 */
using UnityEngine;
using System.Collections.Generic;
using Makinom;
using Makinom.Schematics;
using Makinom.Behaviours;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("Stop Machine Component", "Stops machine components on a game object.", "")]
    [NodeInfo("Machine")]
    public class StopMachineComponentNode : BaseSchematicNode
    {
		/// <summary>
		/// When true, the object selection and the scope are ignored, because Execute never reads
		/// them on that path.
		/// </summary>
		[EditorHelp("All Machines", "All available machine components in the scene will be stopped.", "")]
		[EditorInfo(titleLabel = "Machine Object")]
        public bool all = false;

        [EditorLayout("all", false, autoInit = true)]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        /// <summary>
        /// Read only when all is false; ComponentHelper interprets it separately for each selected
        /// object.
        /// </summary>
        [EditorHelp("Scope", "Select the scope of components that will be used:\n- Single: A single component attached to the game object.\n- In Children: A single component attached to the game object or any child object.\n- In Parent: A single component attached to the game object or any parent object.\n- From Root: A single component attached to the game object's root or any child object (from the root).\n- All: All components attached to the game object.\n- All In Children: All components attached to the game object and child objects.\n- All In Parent: All components attached to the game object and parent objects.\n- All From Root: All components attached to the game object's root and child objects (from the root).", "")]
        [EditorLayout(endCheckGroup = true)]
        public ComponentScope scope = ComponentScope.All;

        public override void SetData(DataObject data)
        {
            base.SetData(data);

            if (data.Contains<DataObject>("machineObject")) {
                usedObject.SetData(data.GetFile("machineObject"));
            }
        }

        public override void Execute(Schematic schematic)
        {
            if (all) {
                // FindObjectsOfType returns only components on active game objects, so machines on
                // inactive objects are not stopped.
                BaseMachineComponent[] machines = UnityEngine.Object.FindObjectsOfType<BaseMachineComponent>();
                for (int m = 0; m < machines.Length; m++) {
                    if (machines[m] != null) {
                        machines[m].StopMachine();
                    }
                }
            } else {
                List<GameObject> list = usedObject.GetObjects(schematic);
                for (int c = 0; c < list.Count; c++) {
                    if (list[c] != null) {
                        // IsSingleScope chooses between GetSingle, which yields one component or
                        // null, and GetAll, whose array is checked for null before use.
                        if (ComponentHelper.IsSingleScope(scope)) {
                            BaseMachineComponent t = ComponentHelper.GetSingle<BaseMachineComponent>(list[c], scope);
                            if (t != null) {
                                t.StopMachine();
                            }
                        } else {
                            BaseMachineComponent[] machines = ComponentHelper.GetAll<BaseMachineComponent>(list[c], scope);
                            if (machines != null) {
                                for (int m = 0; m < machines.Length; m++) {
                                    if (machines[m] != null) {
                                        machines[m].StopMachine();
                                    }
                                }
                            }
                        }
                    }
                }
                // The list is pooled only here, after the per-object loop; the scene-wide path
                // never fetched one.
                Maki.Pooling.GameObjectLists.Add(list);
            }
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return all ? "All" : usedObject.ToString();
        }
        
        public override Color EditorColor {
			get { return Maki.EditorSettings.machineNodeColor; }
		}
    }
}
