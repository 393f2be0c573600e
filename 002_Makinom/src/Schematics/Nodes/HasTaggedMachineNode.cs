/*
 * Checks whether the selected game objects carry an active, enabled tagged machine whose start
 * tags match the node's tag list, then routes the schematic to the success or failure output.
 * Execute gets the objects, and DoCheck applies the one-or-all rule over the objects.
 * CheckTaggedMachines applies the tag rule through each component's startSetting. The object list
 * is returned to Maki.Pooling before either output is taken.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using Makinom;
using Makinom.Schematics;
using Makinom.Behaviours;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("Has Tagged Machine", "Checks if a game object has a tagged machine with defined tags.\nIf the game object has the defined tagged machine, 'Success' will be executed, otherwise 'Failed'.", "")]
    [NodeInfo(new string[] { "Machine", "Check/Machine" })]
    public class HasTaggedMachineNode : BaseSchematicCheckNode
    {
        [EditorInfo(titleLabel = "Game Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        [EditorHelp("Needed", "Either all or only one of the game objects must have a matching tagged machine..", "")]
        [EditorInfo(isEnumToolbar = true, toolbarWidth = 75)]
        public Needed neededObject = Needed.One;
        
        // Passed to CheckTags for each component, separately from neededObject, which governs the
        // objects rather than the tags.
        [EditorHelp("Needed Tags", "Either all or only one of the tags must match.", "")]
        [EditorInfo(isEnumToolbar = true, toolbarWidth = 75, separator = true, titleLabel = "Tag Settings")]
        public Needed neededTags = Needed.One;

		[EditorHelp("Tag", "Define the tag that will be checked.", "")]
		[EditorArray(false, "Add Tag", "Adds a tag that will be checked.", "", "Remove", "Removes this tag.", "", isHorizontal = true)]
		public string[] tag = new string[0];
        
        public override void SetData(DataObject data)
        {
            base.SetData(data);

            if (data.Contains<DataObject>("checkObject")) {
                usedObject.SetData(data.GetFile("checkObject"));
            }
        }
		
		public override void Execute(Schematic schematic)
		{
			List<GameObject> list = usedObject.GetObjects(schematic);
			if (DoCheck(list)) {
				Maki.Pooling.GameObjectLists.Add(list);
				schematic.NodeFinished(next);
			} else {
				Maki.Pooling.GameObjectLists.Add(list);
				schematic.NodeFinished(nextFail);
			}
		}

		// Null entries are skipped and never decide the result. With One, the first passing object
		// returns true; with All, the first failing object returns false. Example: [A passes,
		// null, B fails] gives true for One and false for All. An empty list is false for both,
		// while a list of only nulls is true for All.
		private bool DoCheck(List<GameObject> list)
		{
			if (list.Count > 0) {
				for (int i = 0; i < list.Count; i++) {
					if (list[i] != null) {
						// GetComponentsInChildren searches the object itself and its children, so
						// a matching machine on a child counts for the selected object.
						if (CheckTaggedMachines(list[i].GetComponentsInChildren<TaggedMachineComponent>())) {
							if (Needed.One == neededObject) {
								return true;
							}
						} else if (neededObject == Needed.All) {
							return false;
						}
					}
				}
				if (neededObject == Needed.All) {
					return true;
				}
				return false;
			} else return false;
		}

		private bool CheckTaggedMachines(TaggedMachineComponent[] taggedMachine)
		{
			for (int c = 0; c < taggedMachine.Length; c++) {
				if (taggedMachine[c] != null && taggedMachine[c].isActiveAndEnabled && taggedMachine[c].startSetting.CheckTags(tag, neededTags)) {
					return true;
				}
			}
			return false;
		}

		public override string GetNodeDetails()
		{
			// For the tags "a" and "b" this yields the selection's text followed by ": a, b"; an
			// empty tag array leaves it ending in ": ".
			StringBuilder str = new StringBuilder(usedObject.ToString()).Append(": ");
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
