/*
 * Branches on whether music is playing. Execute picks one of four Maki.Audio queries from the any
 * and checkClip flags, then continues with next when that query returns true and with nextFail
 * otherwise.
 */
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
    /// <summary>
    /// Checks if a music clip is played. Can be specific for a channel, any channel, or for any clip.
    /// </summary>
    [NodeInfo(new [] { "Animation + Audio/Music", "Check/Animation + Audio" })]
    [EditorHelp("Is Music Playing", @"Checks if a defined music channel or any channel is currently playing music or a defined music clip.", "")]
    public class IsMusicPlayingNode : BaseSchematicCheckNode
    {
        /// <summary>
        /// If true, any channel will be checked.
        /// If false, only the defined channel will be used.
        /// </summary>
        [EditorHelp(
            "Any Channel",
            @"Checks if music is played on any channel.
If disabled, only the defined channel will be checked.", ""
        )]
        public bool any = false;

        /// <summary>
        /// The music channel that will be checked.
        /// </summary>
        [EditorHelp(
            "Music Channel",
            "Define the music channel that will be stored.\nThe default channel is 0.", ""
        )]
        [EditorLimit(0, false)]
        [EditorLayout(
            "any", false,
            endCheckGroup = true
        )]
        public int channel = 0;


        /// <summary>
        /// Whether to check for a specific music clip or any music clip currently being played.
        /// </summary>
        [EditorHelp(
            "Check Clip",
            "Check if a defined music clip is playing.\nIf disabled, any currently playing clip will be valid.", ""
        )]
        [EditorInfo(
            separator = true
        )]
        public bool checkClip = false;

        /// <summary>
        /// The id of the music clip.
        /// </summary>
        [EditorHelp(
            "Music Clip",
            "Select the music clip that will be checked for.", ""
        )]
        [EditorInfo(
            DataType.MusicClip
        )]
        [EditorLayout(
            "checkClip", true,
            endCheckGroup = true
        )]
        public int clipID = 0;


        /// <inheritdoc />
        public override void Execute(Schematic schematic)
        {
            // The four cases: checkClip and any ask IsPlayingMusic(clipID) across all channels;
            // checkClip alone asks the channel's IsPlaying(clipID); any alone asks
            // IsPlayingMusic(); neither asks the channel's IsPlaying(). channel is ignored when
            // any is set, and clipID is ignored when checkClip is off.
            if (checkClip ? (any ? Maki.Audio.IsPlayingMusic(clipID) : Maki.Audio[channel].IsPlaying(clipID)) :
                (any ? Maki.Audio.IsPlayingMusic() : Maki.Audio[channel].IsPlaying()))
            {
                schematic.NodeFinished(next);
            }
            else
            {
                schematic.NodeFinished(nextFail);
            }
        }

        /// <inheritdoc />
        public override string GetNodeDetails()
        {
            // Example: any off, channel 1 and checkClip on give "Channel 1: " plus the clip's name
            // from Maki.MusicClips; with checkClip off, only "Channel 1" is shown.
            return (any ? "Any Channel" : "Channel " + channel) + (checkClip ? ": " + Maki.MusicClips.GetName(clipID) : "");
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
