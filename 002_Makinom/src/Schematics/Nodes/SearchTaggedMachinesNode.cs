/*
 * Finds every active, enabled tagged machine in the scene whose start tags match, optionally
 * limited by distance to a position. The resulting game objects are written into the schematic's
 * selected data. Execute either clears the selected data without searching, or fills a pooled
 * list, passes it to dataChange.Change and returns it to the pool. Each game object enters the
 * list once, even when several machines sit on it or share a root.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using Makinom;
using Makinom.Schematics;
using Makinom.Behaviours;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("Search Tagged Machines", "Searches for game objects with 'Tagged Machine' components (using defined tags) in the scene and uses them to change selected data.\nSelected data can be used to store different data, e.g. a game object or a list of game objects.", "")]
    [NodeInfo("Machine")]
    public class SearchTaggedMachinesNode : BaseSchematicNode
    {
        /// <summary>
        /// Range and position are used only when rangeCheck is not None; both are evaluated once
        /// per Execute, before the search loop.
        /// </summary>
        [EditorLayout("rangeCheck", RangeCheckType.None, elseCheckGroup = true, autoInit = true)]
        public SchematicRange range;
        
        [EditorInfo(separator = true, titleLabel = "Position")]
        [EditorLayout(endCheckGroup = true, autoInit = true)]
		public SchematicVector3 position;
		
        public SchematicSelectedDataChange dataChange = new SchematicSelectedDataChange();

        [EditorHelp("Use Root", "Use the root game object of the tagged machine's game object.", "")]
		[EditorLayout("objectChange.changeType", ListChangeType.Clear, elseCheckGroup = true)]
        public bool useRoot = false;
        
        [EditorHelp("Check Range", "Check of the game object's distance to a defined position:\n- None: Don't check the distance.\n- In Range: The game object must be within a defined range (i.e. range - threshold).\n- Out Of Range: The game object must be outside a defined range (i.e. range + threshold).", "")]
        [EditorInfo(separator = true, titleLabel = "Range Settings")]
        public RangeCheckType rangeCheck = RangeCheckType.None;
        
		[EditorHelp("Needed", "Either all or only one of the tags must match.", "")]
		[EditorInfo(isEnumToolbar = true, toolbarWidth = 75, separator = true, titleLabel = "Tag Settings")]
		public Needed needed = Needed.One;
		
		[EditorHelp("Tag", "Define the tag that will be used to search 'Tagged Machine' components.\nIf the tags of the machine match this tag, it will be used.", "")]
        [EditorLayout(endCheckGroup = true)]
		[EditorArray(false, "Add Tag", "Adds a tag that will be used to search 'Tagged Machine' components.", "", "Remove", "Removes this tag.", "", isHorizontal = true)]
		public string[] tag = new string[0];

        /// <summary>
        /// Two stored layouts are accepted. When the data holds a "globalObjects" bool, dataChange
        /// reads the node's own data directly; otherwise it reads the "objectChange" sub-file if
        /// present.
        /// </summary>
        public override void SetData(DataObject data)
        {
            base.SetData(data);

            if (data.Contains<bool>("globalObjects")) {
                dataChange.SetData(data);
            } else if (data.Contains<DataObject>("objectChange")) {
                dataChange.SetData(data.GetFile("objectChange"));
            }
        }

        public override void Execute(Schematic schematic)
        {
            // A clear change skips the scene search entirely and passes null as the list.
            if (dataChange.IsClear) {
                dataChange.Change(null, schematic, true);
            } else {
                List<GameObject> list = Maki.Pooling.GameObjectLists.Get();
                // FindObjectsOfType returns only components on active game objects; the
                // isActiveAndEnabled test below also drops disabled components.
                TaggedMachineComponent[] machines = UnityEngine.Object.FindObjectsOfType<TaggedMachineComponent>();
                if (rangeCheck == RangeCheckType.None) {
                    for (int m = 0; m < machines.Length; m++) {
                        if (machines[m] != null && machines[m].isActiveAndEnabled && machines[m].startSetting.CheckTags(tag, needed)) {
                            // With useRoot, machines anywhere in one hierarchy all map to the same
                            // root object, which the Contains check then keeps to a single entry.
                            GameObject obj = (useRoot ? machines[m].transform.root : machines[m].transform).gameObject;
							if (!list.Contains(obj)) {
								list.Add(obj);
							}
                        }
                    }
                } else {
                    Range r = range.GetRange(schematic);
                    Vector3 p = position.GetValue(schematic);
                    for (int m = 0; m < machines.Length; m++) {
                        if (machines[m] != null && machines[m].isActiveAndEnabled && machines[m].startSetting.CheckTags(tag, needed)) {
							GameObject obj = (useRoot ? machines[m].transform.root : machines[m].transform).gameObject;
							// Contains is tested first, so an object already added skips the range
							// check. Contains is a linear scan, so the work grows with the square
							// of the number of matches.
							if (!list.Contains(obj) && r.Check(rangeCheck, p, obj)) {
								list.Add(obj);
							}
                        }
                    }
                }
                dataChange.Change(list, schematic, true);
                // The list, taken from the pool at the start of this branch, is handed back once
                // dataChange.Change has used it.
                Maki.Pooling.GameObjectLists.Add(list);
            }
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            StringBuilder str = new StringBuilder();
            str.Append(dataChange.ToString()).Append(": ");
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
