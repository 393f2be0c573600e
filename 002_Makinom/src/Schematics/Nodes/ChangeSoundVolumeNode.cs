/*
 * Two schematic nodes that change the sound volume and the global volume held by Maki.Audio, each
 * choosing Set, Fade, Mute or Unmute from its type field. Fade passes the target volume, ease type
 * and time to the matching Maki.Audio fade call. It then either moves on at once or asks the
 * schematic to wait that long before running the next node. Set, Mute and Unmute apply at once and
 * always move on immediately. Every path ends in NodeFinished or StartTime with next, so the
 * schematic always continues.
 */
using UnityEngine;
using System;
using MakinomReflection = Makinom.Reflection;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp ("Change Sound Volume", "Changes the sound volume - either sets or fades the volume.\nAlready playing audio clips will not be updated by this.", "")]
    [NodeInfo ("Animation + Audio/Audio")]
    public class ChangeSoundVolumeNode : BaseSchematicNode
    {
        /// <summary>
        /// Read only on the Fade path, where the same value sets both the fade length and the wait
        /// length.
        /// </summary>
        [EditorLayout (autoInit = true)]
        [EditorHelp ("Fade Time (s)", "The time in seconds used to fade the volume.", "")]
        [EditorInfo (separator = true)]
        public SchematicFloat time;

        [EditorHelp ("Change Type", "Select how the volume will be changed:\n- Set: Sets directly to the new volume.\n- Fade: Fades from the current volume to the new volume.\n- Mute: Mutes the volume without changing it.\n- Unmute: Unmutes the volume.", "")]
        public VolumeChangeType type = VolumeChangeType.Set;

        /// <summary>
        /// Used only by Set and Fade; Mute and Unmute never read it.
        /// </summary>
        [EditorLayout ("type", VolumeChangeType.Set, VolumeChangeType.Fade, endCheckGroup = true, needed = Needed.NotNull)]
        [EditorHelp ("New Volume", "The new volume that will be used.", "")]
        [EditorInfo (label = "Use a value between 0 and 1.")]
        public SchematicFloat volume = new SchematicFloat ();
        
        [EditorLayout ("type", VolumeChangeType.Fade)]
        [EditorHelp ("Interpolation", "The interpolation used for fading the volume.", "")]
        [EditorInfo (separator = true, titleLabel = "Fade Settings")]
        public EaseType easeType = EaseType.Linear;
        
        /// <summary>
        /// Has an effect only when the type is Fade; the other types always finish at once.
        /// </summary>
        [EditorLayout (endCheckGroup = true)]
        [EditorHelp ("Wait", "Wait until fading the volume is done before executing the next step.", "")]
        public bool wait = false;
        
        public ChangeSoundVolumeNode ()
        {
        }

        /// <summary>
        /// After the base data is loaded, a stored "fade" key that is true forces the type to Fade.
        /// A false or missing key keeps the type that base.SetData loaded.
        /// </summary>
        public override void SetData (DataObject data)
        {
            base.SetData (data);
            
            if (data.Contains <bool> ("fade"))
            {
                bool b = false;
                data.Get <bool> ("fade", ref b);
                if (b)
                {
                    type = VolumeChangeType.Fade;
                }
            }
        }

        public override void Execute (Schematic schematic)
        {
            if (VolumeChangeType.Fade == type)
            {
                // Read once and reused, so the wait matches the fade: a 2 second fade with wait on
                // starts the next node after 2 seconds.
                float time = this.time.GetValue (schematic);
                Maki.Audio.FadeSoundVolume (volume.GetValue (schematic), easeType, time);
                if (wait)
                {
                    schematic.StartTime (time, next);
                }
                else
                {
                    schematic.NodeFinished (next);
                }
            }
            else
            {
                // Mute and Unmute only switch the mute flag and never write SoundVolume, so the
                // stored volume stays as it was.
                if (type == VolumeChangeType.Set)
                {
                    Maki.Audio.SoundVolume = volume.GetValue (schematic);
                }
                else if (VolumeChangeType.Mute == type)
                {
                    Maki.Audio.MuteSoundVolume = true;
                }
                else if (VolumeChangeType.Unmute == type)
                {
                    Maki.Audio.MuteSoundVolume = false;
                }
                schematic.NodeFinished (next);
            }
        }
        
        /// <summary>
        /// Gives a summary such as "Fade to &lt;volume&gt;, &lt;time&gt;s (wait)" for fades and
        /// "Set to &lt;volume&gt;" for sets. For Mute and Unmute it uses the enum name.
        /// </summary>
        public override string GetNodeDetails ()
        {
            if (VolumeChangeType.Fade == type)
            {
                return "Fade to " + volume + ", " + time + "s" + (wait ? " (wait)" : "");
            }
            else if (type == VolumeChangeType.Set)
            {
                return "Set to " + volume;
            }
            else
            {
                return type.ToString ();
            }
        }
        
        public override Color EditorColor
        {
            get { return Maki.EditorSettings.animationNodeColor; }
        }
    }
    
    /// <summary>
    /// Works like the sound volume node but on GlobalVolume and MuteGlobalVolume. It has no SetData
    /// override, so a stored "fade" key is not mapped onto the type here.
    /// </summary>
    [EditorHelp ("Change Global Volume", "Changes the global volume - either sets or fades the volume.\nThe global volume is used to scale both music and sound volume.\nAlready playing audio clips will not be updated by this.", "")]
    [NodeInfo ("Animation + Audio/Audio", "Animation + Audio/Music")]
    public class ChangeGlobalVolumeNode : BaseSchematicNode
    {
        [EditorLayout (autoInit = true)]
        [EditorHelp ("Fade Time (s)", "The time in seconds used to fade the volume.", "")]
        [EditorInfo (separator = true)]
        public SchematicFloat time;

        [EditorHelp ("Change Type", "Select how the volume will be changed:\n- Set: Sets directly to the new volume.\n- Fade: Fades from the current volume to the new volume.\n- Mute: Mutes the volume without changing it.\n- Unmute: Unmutes the volume.", "")]
        public VolumeChangeType type = VolumeChangeType.Set;

        [EditorLayout ("type", VolumeChangeType.Set, VolumeChangeType.Fade, endCheckGroup = true, needed = Needed.NotNull)]
        [EditorHelp ("New Volume", "The new volume that will be used.", "")]
        [EditorInfo (label = "Use a value between 0 and 1.")]
        public SchematicFloat volume = new SchematicFloat ();
        
        [EditorLayout ("type", VolumeChangeType.Fade)]
        [EditorHelp ("Interpolation", "The interpolation used for fading the volume.", "")]
        [EditorInfo (separator = true, titleLabel = "Fade Settings")]
        public EaseType easeType = EaseType.Linear;
        
        [EditorLayout (endCheckGroup = true)]
        [EditorHelp ("Wait", "Wait until fading the volume is done before executing the next step.", "")]
        public bool wait = false;
        
        public ChangeGlobalVolumeNode ()
        {
        }

        /// <summary>
        /// Uses the same branching as the sound node: Fade may wait for the fade time, and every
        /// other type finishes at once.
        /// </summary>
        public override void Execute (Schematic schematic)
        {
            if (VolumeChangeType.Fade == type)
            {
                float time = this.time.GetValue (schematic);
                Maki.Audio.FadeGlobalVolume (volume.GetValue (schematic), easeType, time);
                if (wait)
                {
                    schematic.StartTime (time, next);
                }
                else
                {
                    schematic.NodeFinished (next);
                }
            }
            else
            {
                // Mute and Unmute only switch MuteGlobalVolume; the GlobalVolume value is left
                // unchanged.
                if (type == VolumeChangeType.Set)
                {
                    Maki.Audio.GlobalVolume = volume.GetValue (schematic);
                }
                else if (VolumeChangeType.Mute == type)
                {
                    Maki.Audio.MuteGlobalVolume = true;
                }
                else if (VolumeChangeType.Unmute == type)
                {
                    Maki.Audio.MuteGlobalVolume = false;
                }
                schematic.NodeFinished (next);
            }
        }
        
        public override string GetNodeDetails ()
        {
            if (VolumeChangeType.Fade == type)
            {
                return "Fade to " + volume + ", " + time + "s" + (wait ? " (wait)" : "");
            }
            else if (type == VolumeChangeType.Set)
            {
                return "Set to " + volume;
            }
            else
            {
                return type.ToString ();
            }
        }
        
        public override Color EditorColor
        {
            get { return Maki.EditorSettings.animationNodeColor; }
        }
    }
}
