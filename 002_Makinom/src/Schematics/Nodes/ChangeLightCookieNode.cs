/*
 * Assigns one cookie texture to every Light component found on the selected game objects, either
 * all at once or one after another with a pause. Execute collects the lights into the list field,
 * resets index and reads the pause once, then hands over to Continue. Continue changes one light
 * per call and then either calls itself, schedules itself through schematic.StartContinue, or
 * finishes. Because list, index and tmpTimeBetween live on the node, one run must end before
 * Execute is called again. Whether the next node runs at the start or at the end of the run
 * depends on waitBetween.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
    /// <summary>
    /// Changes a light cookie on a defined light - can be done on multiple game objects.
    /// </summary>
    [NodeInfo("Game Object/Light")]
    [EditorHelp("Change Light Cookie", "Changes the cookie texture of a light.", "")]
    public class ChangeLightCookieNode : BaseSchematicNode
    {
        /// <summary>
        /// The texture that will be used.
        /// </summary>
        [EditorInfo(
            titleLabel = "Cookie Texture"
        )]
        public SchematicTextureSelection texture = new SchematicTextureSelection();

        [EditorInfo(
            separator = true,
            titleLabel = "Light Game Object"
        )]
        /// <summary>
        /// Where to get the game objects from, e.g. a game object. 
        /// </summary>
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        /// <summary>
        /// How to get the light component(s) of each game object.
        /// </summary>
        [EditorHelp(
           "Scope",
@"Select the scope of components that will be used:
- Single: A single component attached to the game object.
- In Children: A single component attached to the game object or any child object.
- In Parent: A single component attached to the game object or any parent object.
- From Root: A single component attached to the game object's root or any child object (from the root).
- All: All components attached to the game object.
- All In Children: All components attached to the game object and child objects.
- All In Parent: All components attached to the game object and parent objects.
- All From Root: All components attached to the game object's root and child objects (from the root).", ""
       )]
        public ComponentScope scope = ComponentScope.Single;

        /// <summary>
        /// The time between finishing two changes on two game objects.
        /// </summary>
        [EditorHelp(
            "Time Between (s)",
            @"The time in seconds between changing two lights.
Only used if greater than 0 and more than one object will be used.", ""
        )]
        [EditorInfo(
            separator = true
        )]
        public SchematicFloat timeBetweenValue = new SchematicFloat();

        /// <summary>
        /// If true, wait until all lights are changed before continuing to the next node.
        /// </summary>
        [EditorHelp(
            "Wait Between",
            @"Wait for all lighs to be changed before executing the next node.
If disabled, the next node will execute immediately while this node continues.", ""
        )]
        public bool waitBetween = true;

        /// <summary>
        /// Lights gathered by Execute and walked by Continue; set to null once the last one is
        /// handled or when none were found.
        /// </summary>
        private List<Light> list;
        /// <summary>
        /// Position of the light that the next Continue call will change; reset to 0 at the start
        /// and at the end of each run.
        /// </summary>
        private int index = 0;
        /// <summary>
        /// Pause read once per run, so every step uses the same value even if the schematic value
        /// changes meanwhile.
        /// </summary>
        private float tmpTimeBetween = 0;
        

        /// <inheritdoc />
        public override void Execute(Schematic schematic)
        {
            index = 0;
            list = usedObject.GetAllComponents<Light>(schematic, scope);
            if (list.Count > 0)
            {
                tmpTimeBetween = timeBetweenValue.GetValue(schematic);
                // The first light is changed right away; with a pause of 0, Continue keeps calling
                // itself until all lights are done within this call.
                Continue(schematic);
                // Without waiting, the next node starts now while later lights are still changed
                // by scheduled Continue calls.
                if (!waitBetween)
                {
                    schematic.NodeFinished(next);
                }
            }
            else
            {
                // An empty result still finishes the node, so the schematic moves on when no light
                // is found.
                list = null;
                schematic.NodeFinished(next);
            }
        }

        /// <inheritdoc />
        public override void Continue(Schematic schematic)
        {
            // A null entry is skipped but still counts as a step, so the pause still applies
            // before the following light.
            if (list[index] != null)
            {
                list[index].cookie = texture.GetTexture(schematic);
            }

            index += 1;
            if (index < list.Count)
            {
                // Example: three lights and a pause of 0.5 change light 0 at once, light 1 after
                // 0.5 s and light 2 after 1 s.
                if (tmpTimeBetween > 0)
                {
                    schematic.StartContinue(tmpTimeBetween, this);
                }
                else
                {
                    Continue(schematic);
                }
            }
            else
            {
                list = null;
                index = 0;
                // Only the waiting mode finishes here; otherwise Execute has already called
                // NodeFinished.
                if (waitBetween)
                {
                    schematic.NodeFinished(next);
                }
            }
        }

        /// <inheritdoc />
        public override string GetNodeDetails()
        {
            return usedObject + ": " + texture;
        }

        /// <inheritdoc />
        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.gameObjectNodeColor;
            }
        }
    }
}
