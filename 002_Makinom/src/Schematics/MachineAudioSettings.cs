/*
 * Applies audio source settings and plays clips. ChangeAudioSettings adds an optional volume to
 * the base settings. PlayAudioSettings applies its settings through Change and then plays a clip,
 * either as a one-shot or as the source's own clip. Every volume set here is scaled by
 * Maki.Audio.SoundVolume.
 */
#region Using Directives

using UnityEngine;
using UnityEngine.Audio;


using Makinom.Schematics;

#endregion Using Directives

namespace Makinom.Schematics
{
    #region ChangeAudioSettings

    public class ChangeAudioSettings : BaseAudioSettings
    {
        #region Values
        
        [EditorHelp("Set Volume", "Set the volume of the audio source.")]
        [EditorInfo(separator = true)]
        public bool setVolume = false;

        [EditorHelp("Volume", "The volume the audio clip will be played with.")]
        [EditorLayout("setVolume", true, endCheckGroup = true)]
        [EditorLimit(0, 1, isSlider = true)]
        public float volume = 1;

        #endregion Values

        #region Functions
        
        /// <summary>
        /// Base settings come first, then the volume if it is enabled. Example: volume 0.5 with
        /// SoundVolume 0.8 gives 0.4.
        /// </summary>
        public override void Change(AudioSource audio, Schematic schematic)
        {
            base.Change(audio, schematic);
            
            if(setVolume)
            {
                audio.volume = volume * Maki.Audio.SoundVolume;
            }
        }

        #endregion Functions
    }

    #endregion ChangeAudioSettings

    #region PlayAudioSettings

    public class PlayAudioSettings : BaseAudioSettings
    {
        #region Values

        [EditorHelp("Play One Shot", "Uses the PlayOneShot function of the audio source component to play the audio clip.")]
        public bool oneShot = false;
        
        [EditorHelp("Set Volume", "Set the volume of the audio source.")]
        [EditorInfo(separator = true)]
        [EditorLayout("oneShot", false, endCheckGroup = true)]
        public bool setVolume = false;
        
        /// <summary>
        /// Shown when either oneShot or setVolume is on, matching the two paths in PlayAudio that
        /// use it.
        /// </summary>
        [EditorHelp("Volume", "The volume the audio clip will be played with.")]
        [EditorLayout(new string[]{"oneShot", "setVolume"}, new object[]{true, true}, needed = Needed.One, endCheckGroup = true)]
        [EditorLimit(0, 1, isSlider = true)]
        public float volume = 1;

        #endregion Values
        
        #region Functions

        /// <summary>
        /// Looks up the AudioSource on obj through ComponentHelper.Get and passes it on; without a
        /// source the result is 0.
        /// </summary>
        public float PlayAudio(GameObject obj, AudioClip clip, Schematic schematic)
        {
            return PlayAudio(ComponentHelper.Get<AudioSource>(obj), clip, schematic);
        }
		
        /// <summary>
        /// Returns the clip length in seconds, or 0 when there is no AudioSource. The one-shot path
        /// always uses volume scaled by SoundVolume and does not assign audio.clip. Otherwise the
        /// clip replaces the source's current clip and Play starts it, with the volume set only
        /// when setVolume is on.
        /// </summary>
        public float PlayAudio(AudioSource audio, AudioClip clip, Schematic schematic)
		{
            if(audio != null)
            {
                Change(audio, schematic);
                
                if(oneShot)
                {
                    audio.PlayOneShot(clip, volume * Maki.Audio.SoundVolume);
                }
                else
                {
                    if(setVolume)
                    {
                        audio.volume = volume * Maki.Audio.SoundVolume;
                    }
                    audio.clip = clip;
                    audio.Play();
                }
                
                return clip.length;
            }
            else
                return 0;
        }

        #endregion Functions
    }

    #endregion PlayAudioSettings
}
