/*
 * Stops tagged machines whose start tags match the node's tag list, either across the whole scene
 * or on the selected game objects within a component scope. Every candidate goes through
 * startSetting.CheckTags with the needed rule before StopMachine is called. Unlike the search and
 * has-tagged nodes, only null is filtered out, so disabled components are stopped too. The object
 * list is fetched before the branch and returned to Maki.Pooling after it in both cases.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using Makinom;
using Makinom.Schematics;
using Makinom.Behaviours;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("Stop Tagged Machine", "Stops 'Tagged Machine' components added to a game object.\nAll tagged machines matching the defined tags will be stopped.", "")]
    [NodeInfo("Machine")]
    public class StopTaggedMachineNode : BaseSchematicNode
    {
		[EditorHelp("All Machines", "All available 'Tagged Machine' components in the scene will be stopped.", "")]
		[EditorInfo(titleLabel = "Machine Object")]
        public bool all = false;
        
        [EditorLayout("all", false, autoInit = true)]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        [EditorHelp("Scope", "Select the scope of components that will be used:\n- Single: A single component attached to the game object.\n- In Children: A single component attached to the game object or any child object.\n- In Parent: A single component attached to the game object or any parent object.\n- From Root: A single component attached to the game object's root or any child object (from the root).\n- All: All components attached to the game object.\n- All In Children: All components attached to the game object and child objects.\n- All In Parent: All components attached to the game object and parent objects.\n- All From Root: All components attached to the game object's root and child objects (from the root).", "")]
        [EditorLayout(endCheckGroup = true)]
        public ComponentScope scope = ComponentScope.All;

		/// <summary>
		/// Passed together with tag to CheckTags on each candidate, and sets whether one or all of
		/// the tags must match.
		/// </summary>
		[EditorHelp("Needed", "Either all or only one of the tags must match.", "")]
		[EditorInfo(isEnumToolbar = true, toolbarWidth = 75, separator = true, titleLabel = "Tag Settings")]
		public Needed needed = Needed.One;
		
		[EditorHelp("Tag", "Define the tag that will be used to stop 'Tagged Machine' components.\nIf the tags of the machine match this tag, it will be stopped.", "")]
		[EditorArray(false, "Add Tag", "Adds a tag that will be used to stop 'Tagged Machine' components.", "", "Remove", "Removes this tag.", "", isHorizontal = true)]
		public string[] tag = new string[0];

        public override void SetData(DataObject data)
        {
            base.SetData(data);

            if (data.Contains<DataObject>("machineObject")) {
                usedObject.SetData(data.GetFile("machineObject"));
            }
        }

        public override void Execute(Schematic schematic)
        {
            List<GameObject> list = usedObject.GetObjects(schematic);
            if (all) {
                // FindObjectsOfType returns only components on active game objects, so tagged
                // machines on inactive objects keep running.
                TaggedMachineComponent[] machines = UnityEngine.Object.FindObjectsOfType<TaggedMachineComponent>();
                for (int m = 0; m < machines.Length; m++) {
                    if (machines[m] != null && machines[m].startSetting.CheckTags(tag, needed)) {
                        machines[m].StopMachine();
                    }
                }
            } else {
                for (int c = 0; c < list.Count; c++) {
                    if (list[c] != null) {
                        // A single scope fetches at most one component. If that component's tags
                        // do not match, nothing is stopped on that object, even if another
                        // component there would match; the other scopes test every component.
                        if (ComponentHelper.IsSingleScope(scope)) {
                            TaggedMachineComponent t = ComponentHelper.GetSingle<TaggedMachineComponent>(list[c], scope);
                            if (t != null && t.startSetting.CheckTags(tag, needed)) {
                                t.StopMachine();
                            }
                        } else {
                            // The array is checked for null before use, and then each entry is
                            // tested against the tags on its own.
                            TaggedMachineComponent[] machines = ComponentHelper.GetAll<TaggedMachineComponent>(list[c], scope);
                            if (machines != null) {
                                for (int m = 0; m < machines.Length; m++) {
                                    if (machines[m] != null && machines[m].startSetting.CheckTags(tag, needed)) {
                                        machines[m].StopMachine();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            Maki.Pooling.GameObjectLists.Add(list);
            schematic.NodeFinished(next);
        }

        /// <summary>
        /// With all set and the tags "a" and "b", this builds "All: a, b"; otherwise the
        /// selection's text comes first. Without tags, the text ends in ": ".
        /// </summary>
        public override string GetNodeDetails()
        {
            StringBuilder str = new StringBuilder();
            if (all) {
                str.Append("All: ");
            } else {
                str.Append(usedObject.ToString()).Append(": ");
            }
            for (int c = 0; c < tag.Length; c++) {
                if (c > 0) {
                    str.Append(", ");
                }
                str.Append(tag[c]);
            }
            return str.ToString();
        }
        
        public override Color EditorColor {
			get { return Maki.EditorSettings.machineNodeColor; }
		}
    }
}
