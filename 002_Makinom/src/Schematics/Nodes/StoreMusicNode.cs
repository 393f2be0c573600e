/*
 * Saves what the chosen music channel is currently playing under a numeric ID and then moves on at
 * once. Using a different ID lets several clips be kept side by side.
 */
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
    /// <summary>
    /// Stores the music with the defined id for the defined channel.
    /// </summary>
    [NodeInfo("Animation + Audio/Music")]
    [EditorHelp("Store Music", "Stores a music channel's currently playing music clip and its time position.", "")]
    public class StoreMusicNode : BaseSchematicNode
    {
        /// <summary>
        /// Define the music channel that will be stored.
        /// The default channel is 0.
        /// </summary>
        [EditorHelp(
            "Music Channel",
            "Define the music channel that will be stored.\nThe default channel is 0.", "")]
        [EditorLimit(0, false)]
        public int channel = 0;

        /// <summary>
        /// Define the ID used to store the clip.
        /// You can store multiple clips by using different IDs.
        /// The default ID is 0.
        /// </summary>
        [EditorHelp(
            "Stored ID",
            @"Define the ID used to store the clip.
You can store multiple clips by using different IDs.
The default ID is 0.", ""
        )]
        [EditorLimit(0, false)]
        public int storedID = 0;


        /// <inheritdoc />
        public override void Execute(Schematic schematic)
        {
            // channel picks the entry of Maki.Audio, and storedID is the slot passed to
            // StoreCurrent; the editor limits both to 0 or more.
            Maki.Audio[channel].StoreCurrent(storedID);
            schematic.NodeFinished(next);
        }

        /// <inheritdoc />
        public override string GetNodeDetails()
        {
            // Example: channel 1 and stored ID 3 give "Channel 1: 3".
            return "Channel " + channel + ": " + storedID;
        }

        /// <inheritdoc />
        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.animationNodeColor;
            }
        }
    }
}
