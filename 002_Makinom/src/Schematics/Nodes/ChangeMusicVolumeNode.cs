/*
 * Sets, fades, mutes or unmutes music volume, either on one music channel of Maki.Audio or on the
 * master music volume. Execute first splits on Fade, the only change type that takes time and can
 * hold the schematic. Set, Mute and Unmute act at once and always finish straight away. The fade
 * time is read once and used both for the fade and for the wait, so the two stay in step. SetData
 * maps a stored "fade" flag onto the change type, and GetNodeDetails builds a short editor summary
 * from the same fields.
 */
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
    /// <summary>
    /// Changes the volume of music.
    /// </summary>
    [NodeInfo(new [] { "Animation + Audio/Audio", "Animation + Audio/Music" })]
    [EditorHelp("Change Music Volume", @"Changes the music volume - either sets or fades the volume.
This changes the overall music volume, not the volume of the playing clip.", "")]
    public class ChangeMusicVolumeNode : BaseSchematicNode
    {
        /// <summary>
        /// The time used for fading the music volume.
        /// </summary>
        [EditorHelp(
            "Fade Time (s)",
            "The time in seconds used to fade the volume.", ""
        )]
        [EditorInfo(
            separator = true
        )]
        [EditorLayout(
            autoInit = true
        )]
        public SchematicFloat time;

        /// <summary>
        /// The type of how to change the music volume.
        /// </summary>
        [EditorHelp(
            "Change Type",
@"Select how the volume will be changed:
- Set: Sets directly to the new volume.
- Fade: Fades from the current volume to the new volume.
- Mute: Mutes the volume without changing it.
- Unmute: Unmutes the volume.", ""
        )]
        public VolumeChangeType type = VolumeChangeType.Set;

        /// <summary>
        /// The new volume that will be applied.
        /// </summary>
        [EditorHelp(
            "New Volume",
            "The new volume that will be used.", ""
        )]
        [EditorInfo(
            label = "Use a value between 0 and 1."
        )]
        [EditorLayout(
            new [] { "type", "type" },
            new object[] { VolumeChangeType.Set, VolumeChangeType.Fade },
            needed = Needed.Once,
            endCheckGroup = true
        )]
        public SchematicFloat volume = new SchematicFloat();


        /// <summary>
        /// Define whether to modify a specific music channel or the overall music volume.
        /// </summary>
        [EditorHelp(
            "Use Channel",
@"Change the volume of a music channel.
If disabled, the master music volume (affecting all music channels) will be used.", ""
        )]
        [EditorInfo(
            separator = true
        )]
        public bool useChannel = false;

        /// <summary>
        /// The music channel that will be changed.
        /// </summary>
        [EditorHelp(
            "Music Channel",
            "Define the music channel that will be changed.", ""
        )]
        [EditorLimit(0, false)]
        [EditorLayout(
            "useChannel", true,
            endCheckGroup = true
        )]
        public int channel = 0;

        /// <summary>
        /// What interpolation will be used while fading the music.
        /// </summary>
        [EditorHelp(
            "Interpolation",
            "The interpolation used for fading the volume.", ""
        )]
        [EditorInfo(
            separator = true,
            titleLabel = "Fade Settings"
        )]
        [EditorLayout(
            "type", VolumeChangeType.Fade
        )]
        public EaseType easeType = EaseType.Linear;

        /// <summary>
        /// If true, the next node will only execute after finishing fading the music volume.
        /// </summary>
        [EditorHelp(
            "Wait",
            "Wait until fading the volume is done before executing the next step.", ""
        )]
        [EditorLayout(
            endCheckGroup = true
        )]
        public bool wait = false;


        /// <inheritdoc />
        public override void SetData(DataObject data)
        {
            base.SetData(data);
            // A stored "fade" flag that is true switches the type to Fade; a false flag leaves the
            // type as loaded by base.SetData.
            if (data.Contains<bool>("fade"))
            {
                bool fadeEnable = false;
                data.Get("fade", ref fadeEnable);
                if (fadeEnable)
                {
                    type = VolumeChangeType.Fade;
                }
            }
        }

        /// <inheritdoc />
        public override void Execute(Schematic schematic)
        {
            if (VolumeChangeType.Fade == type)
            {
                // Read once here so that the fade and the wait below use the same duration.
                float tmpTime = time.GetValue(schematic);
                if (useChannel)
                {
                    // Fade and Set both take their target from volume, which the editor asks to be
                    // between 0 and 1.
                    Maki.Audio[channel].FadeVolume(volume.GetValue(schematic), easeType, tmpTime);
                }
                else
                {
                    Maki.Audio.FadeMusicVolume(volume.GetValue(schematic), easeType, tmpTime);
                }

                // With wait, schematic.StartTime runs next after tmpTime seconds, when the fade
                // ends; otherwise the next node starts while the volume is still fading.
                if (wait)
                {
                    schematic.StartTime(tmpTime, next);
                }
                else
                {
                    schematic.NodeFinished(next);
                }
            }
            else
            {
                // Set, Mute and Unmute change state immediately, so all three share the single
                // NodeFinished call at the end.
                if (type == VolumeChangeType.Set)
                {
                    if (useChannel)
                    {
                        Maki.Audio[channel].Volume = volume.GetValue(schematic);
                    }
                    else
                    {
                        Maki.Audio.MusicVolume = volume.GetValue(schematic);
                    }
                }
                else if (VolumeChangeType.Mute == type)
                {
                    // Mute and Unmute touch only the Mute or MuteMusicVolume flag, never Volume or
                    // MusicVolume.
                    if (useChannel)
                    {
                        Maki.Audio[channel].Mute = true;
                    }
                    else
                    {
                        Maki.Audio.MuteMusicVolume = true;
                    }
                }
                else if (VolumeChangeType.Unmute == type)
                {
                    if (useChannel)
                    {
                        Maki.Audio[channel].Mute = false;
                    }
                    else
                    {
                        Maki.Audio.MuteMusicVolume = false;
                    }
                }
                schematic.NodeFinished(next);
            }
        }

        /// <inheritdoc />
        public override string GetNodeDetails()
        {
            if (VolumeChangeType.Fade == type)
            {
                // Example: with channel 2 and wait enabled, the text is "Channel 2: Fade to "
                // followed by volume, ", ", time, "s" and " (wait)".
                return (useChannel ? "Channel " + channel + ": Fade to " : "Master: Fade to ") + volume + ", " + time + "s" + (wait ? " (wait)" : "");
            }
            else if (type == VolumeChangeType.Set)
            {
                return (useChannel ? "Channel " + channel + ": Set to " : "Master: Set to ") + volume;
            }
            else
            {
                // Mute and Unmute show only the enum name, e.g. "Master: Mute".
                return (useChannel ? "Channel " + channel + ": " : "Master: ") + type;
            }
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
