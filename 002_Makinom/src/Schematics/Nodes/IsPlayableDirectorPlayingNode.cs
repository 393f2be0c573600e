/*
 * Checks whether the Playable Directors in the chosen scope of the selected object are playing,
 * and routes the schematic to one of two outputs. Execute collects the directors and passes them
 * to Check, which looks at each one's play state according to the One or All setting. A true
 * result continues through the first output ("Is Playing") and a false result through the fail
 * output ("Not Playing"), as labelled by GetNextName.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

using Makinom.Schematics;

namespace Makinom.Schematics.Nodes {

    [EditorHelp("Is Director Playing", "Checks if 'Playable Director' components are playing.\n" +
        "If a director is playing, 'Is Playing' will be executed, otherwise 'Not Playing'.")]
    [NodeInfo("Animation + Audio/Playable", "Check/Animation + Audio")]
    public class IsPlayableDirectorPlayingNode : BaseSchematicCheckNode {

        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        [EditorHelp("Scope", "Select the scope of 'Playable Director' components that will be used:\n" +
            "- Single: A single director attached to the game object.\n" +
            "- In Children: A single director attached to the game object or any child object.\n" +
            "- In Parent: A single director attached to the game object or any parent object.\n" +
            "- From Root: A single director attached to the game object's root or any child object (from the root).\n" +
            "- All: All directors attached to the game object.\n" +
            "- All In Children: All directors attached to the game object and child objects.\n" +
            "- All In Parent: All directors attached to the game object and parent objects.\n" +
            "- All From Root: All directors attached to the game object's root and child objects (from the root).")]
        public ComponentScope scope = ComponentScope.Single;

        [EditorHelp("Needed", "Either all or only one of the 'Playable Director' components must be playing.")]
        [EditorInfo(isEnumToolbar = true, toolbarWidth = 75)]
        public Needed needed = Needed.One;

        public override void Execute(Schematic schematic) {
            // The result picks the output: next when it passes, nextFail otherwise.
            if(Check(usedObject.GetAllComponents<PlayableDirector>(schematic, scope))) {
                schematic.NodeFinished(next);
            }
            else {
                schematic.NodeFinished(nextFail);
            }
        }

        /// <summary>
        /// Returns false for an empty list, whatever the setting. With One, it returns true at the
        /// first playing director. With All, it returns false at the first non-playing one. Null
        /// entries are ignored, so under All a list of only nulls passes. Example: [playing,
        /// paused] gives true for One and false for All.
        /// </summary>
        bool Check(List<PlayableDirector> list) {
            if(list.Count > 0) {
                for(int i=0; i<list.Count; i++) {
                    if(list[i] != null) {
                        if(PlayState.Playing == list[i].state) {
                            if(needed == Needed.One) {
                                return true;
                            }
                        }
                        else {
                            if(needed == Needed.All) {
                                return false;
                            }
                        }
                    }
                }
                // Reaching this point under All means no non-null director was found that was not
                // playing.
                if(needed == Needed.All) {
                    return true;
                }
            }

            // This is reached when One found no playing director, or when the list was empty.
            return false;
        }

        public override string GetNodeDetails() {
            return usedObject.ToString();
        }

        /// <summary>
        /// Index 0 labels the success output and index 1 the fail output; any other index gets an
        /// empty name.
        /// </summary>
        public override string GetNextName(int index) {
            if(index == 0)
                return "Is Playing";
            else if(index == 1)
                return "Not Playing";
            else
                return "";
        }

        public override Color EditorColor { get { return Maki.EditorSettings.animationNodeColor; } }
    }
}
