/*
 * Sets how Playable Directors behave once time passes the playable's duration, by writing the
 * chosen mode to their extrapolation mode, one director per step. Execute collects the directors
 * in the chosen scope, reads the delay once and runs the first step. Continue sets the mode on the
 * current director, advances the shared index, and then defers the next step to the schematic or
 * recurses immediately when the delay is not positive. The list and index are node fields, so
 * Continue assumes Execute has run first. Wait Between selects whether the next node runs after
 * all directors or right after the first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

using Makinom.Schematics;

namespace Makinom.Schematics.Nodes {

    [EditorHelp("Change Director Wrap Mode", "Changes the wrap mode of 'Playable Director' components.")]
    [NodeInfo("Animation + Audio/Playable")]
    public class ChangePlayableDirectorWrapModeNode: BaseSchematicNode {

        [EditorHelp("Update Mode", "Select the wrap mode that will be used.\n" + 
            "Controls how the time is incremented when it goes beyond the duration of the playable.")]
        public DirectorWrapMode mode = DirectorWrapMode.None;

        [EditorInfo(separator = true, titleLabel = "Object Settings")]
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

        [EditorHelp("Time Between (s)", "The time in seconds between activating two objects.\n" +
            "Only used if greater than 0 and more than one object will be used.")]
        public SchematicFloat timeBetweenValue = new SchematicFloat();

        [EditorHelp("Wait Between", "Wait for all objects to activate before executing the next node.\n" +
            "If disabled, the next node will execute immediately while this node continues.")]
        public bool waitBetween = true;

        /// <summary>
        /// Per-run state used by Continue and reset when the last director has been handled.
        /// </summary>
        List<PlayableDirector> list;
        int index = 0;
        float tmpTimeBetween = 0;

        public override void Execute(Schematic schematic) {
            list = usedObject.GetAllComponents<PlayableDirector>(schematic, scope);
            index = 0;

            if(list.Count > 0) {
                // Evaluated once, so every gap in this run is the same length.
                tmpTimeBetween = timeBetweenValue.GetValue(schematic);

                Continue(schematic);

                // With waiting off, the schematic continues right away while any remaining
                // directors are handled by the deferred steps.
                if(!waitBetween) {
                    schematic.NodeFinished(next);
                }
            }
            else {
                // Finishing here for an empty selection keeps Continue from indexing a list with
                // no entries.
                list = null;
                schematic.NodeFinished(next);
            }
        }

        public override void Continue(Schematic schematic) {
            if(list[index] != null) {
                // The wrap mode maps onto the director's extrapolation mode. Null entries skip
                // this assignment but still count as a step.
                list[index].extrapolationMode = mode;
            }

            index++;
            if(index < list.Count) {
                // For example, 2 directors and a delay of 1 change at 0 s and after one deferred 1
                // s gap.
                if(tmpTimeBetween > 0) {
                    schematic.StartContinue(tmpTimeBetween, this);
                }
                else {
                    Continue(schematic);
                }
            }
            else {
                // Resetting after the final director prepares the node for its next run.
                list = null;
                index = 0;
                if(waitBetween) {
                    schematic.NodeFinished(next);
                }
            }
        }

        public override string GetNodeDetails() {
            return usedObject.ToString() + ": " + mode.ToString();
        }

        public override Color EditorColor { get { return Maki.EditorSettings.animationNodeColor; } }
    }
}
