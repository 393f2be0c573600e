/*
 * Drives Playable Directors on the selected objects to play, pause, resume or stop, optionally
 * playing a chosen asset. Execute gathers the directors in the chosen scope, reads the spacing
 * delay once and starts the first step. Continue applies the selected state to the current
 * director, moves the shared index forward, and then either defers the next step to the schematic
 * or recurses into it when there is no delay. Because the list and index are node fields, Continue
 * depends on Execute having set them. Wait Between picks whether the next node runs after every
 * director has been handled or right after the first one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

using Makinom.Schematics;

namespace Makinom.Schematics.Nodes {

    [EditorHelp("Change Director State", "Changes the state of 'Playable Director' components.\nPlays, pauses, resumes or stops playback of a director.", "")]
    [NodeInfo("Animation + Audio/Playable")]
    public class ChangePlayableDirectorStateNode: BaseSchematicNode {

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

        [EditorHelp("State", "Select the state that will be used:\n" +
            "- Play: Instantiates a playable and starts playback.\n" +
            "- Pause: Pauses playback.\n" +
            "- Resume: Resumes playing a paused playable.\n" +
            "- Stop: Stops playback and destroys the corresponding graph.")]
        public PlayableDirectorStateType type = PlayableDirectorStateType.Play;

        /// <summary>
        /// This option is only shown when the state is Play; the asset below is nested inside it.
        /// </summary>
        [EditorHelp("Set Playable Asset", "Set the playable asset that should be played.")]
        [EditorLayout("type", PlayableDirectorStateType.Play)]
        public bool setPlayableAsset = false;

        [EditorHelp("Playable Asset", "Select the playable asset that will be played.")]
        [EditorLayout("setPlayableAsset", true, endCheckGroup = true, endGroups = 2, setDefault = true, defaultValue = null)]
        public PlayableAsset playableAsset;

        [EditorInfo(separator = true, titleLabel = "Object Settings")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        [EditorHelp("Time Between (s)", "The time in seconds between activating two objects.\n" +
            "Only used if greater than 0 and more than one object will be used.")]
        public SchematicFloat timeBetweenValue = new SchematicFloat();

        [EditorHelp("Wait Between", "Wait for all objects to activate before executing the next node.\n" +
            "If disabled, the next node will execute immediately while this node continues.")]
        public bool waitBetween = true;

        /// <summary>
        /// Per-run state shared by Execute and Continue; it is cleared once the last director has
        /// been handled.
        /// </summary>
        List<PlayableDirector> list;
        int index = 0;
        float tmpTimeBetween = 0;

        public override void Execute(Schematic schematic) {
            list = usedObject.GetAllComponents<PlayableDirector>(schematic, scope);
            index = 0;

            if(list.Count > 0) {
                // Evaluated only once per run, so all gaps between directors have the same length.
                tmpTimeBetween = timeBetweenValue.GetValue(schematic);

                Continue(schematic);

                // If waiting is off, the schematic moves on here. Any directors left over are
                // handled later through the deferred Continue calls.
                if(!waitBetween) {
                    schematic.NodeFinished(next);
                }
            }
            else {
                // With no directors, Continue is never entered, which avoids indexing an empty
                // list.
                list = null;
                schematic.NodeFinished(next);
            }
        }

        public override void Continue(Schematic schematic) {
            // A null entry gets no state change but still takes up one step.
            if(list[index] != null) {
                if(PlayableDirectorStateType.Play == type) {
                    if(setPlayableAsset) {
                        // Passing the asset to Play uses that asset for this playback. Without the
                        // option, the director plays whatever asset it already holds.
                        list[index].Play(playableAsset);
                    }
                    else {
                        list[index].Play();
                    }
                }
                else if(PlayableDirectorStateType.Pause == type) {
                    list[index].Pause();
                }
                else if(PlayableDirectorStateType.Resume == type) {
                    list[index].Resume();
                }
                else if(PlayableDirectorStateType.Stop == type) {
                    list[index].Stop();
                }
            }

            index++;
            // For example, with 2 directors and a delay of 1, the first changes now and the second
            // about 1 s later. With a delay of 0, both change within this call.
            if(index < list.Count) {
                if(tmpTimeBetween > 0) {
                    schematic.StartContinue(tmpTimeBetween, this);
                }
                else {
                    Continue(schematic);
                }
            }
            else {
                // Resetting here lets the same node instance run again from a clean state.
                list = null;
                index = 0;
                if(waitBetween) {
                    schematic.NodeFinished(next);
                }
            }
        }

        public override string GetNodeDetails() {
            // The asset name is appended only for Play with Set Playable Asset on, because only
            // that combination uses the asset.
            return usedObject.ToString() + ": " + type.ToString() + (type == PlayableDirectorStateType.Play && setPlayableAsset ? " " + (playableAsset != null ? playableAsset.name : "null") : "");
        }

        public override Color EditorColor { get { return Maki.EditorSettings.animationNodeColor; } }
    }
}
