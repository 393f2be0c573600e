/*
 * Base of the audio source settings schematics apply before a source plays or when its settings
 * change (ChangeAudioSettings, PlayAudioSettings): the optional loop, pitch, mute and output mixer
 * group. Change sets only the enabled ones; derived settings add the volume.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace Makinom.Schematics
{
	public abstract class BaseAudioSettings : BaseData
	{
		[EditorHelp("Set Loop", "Set whether the audio source loops its audio clip.", "")]
		public bool setLoop = false;

		[EditorHelp("Loop", "The audio source loops its audio clip.", "")]
		[EditorInfo(indent = true)]
		[EditorLayout("setLoop", true, endCheckGroup = true)]
		public bool loop = false;

		[EditorHelp("Set Pitch", "Set the pitch of the audio source.", "")]
		[EditorInfo(separator = true)]
		public bool setPitch = false;

		[EditorHelp("Pitch", "The pitch of the audio source, 1 being the normal pitch.", "")]
		[EditorLayout("setPitch", true, endCheckGroup = true, autoInit = true)]
		public SchematicFloat pitch;

		[EditorHelp("Set Mute", "Set whether the audio source is muted.", "")]
		[EditorInfo(separator = true)]
		public bool setMute = false;

		[EditorHelp("Mute", "The audio source is muted.", "")]
		[EditorInfo(indent = true)]
		[EditorLayout("setMute", true, endCheckGroup = true)]
		public bool mute = false;

		[EditorHelp("Set Output Mixer Group", "Set the audio mixer group the audio source outputs to.", "")]
		[EditorInfo(separator = true)]
		public bool setOutput = false;

		[EditorLayout("setOutput", true, endCheckGroup = true, autoInit = true)]
		public SchematicAudioMixerGroupSelection outputMixerGroup;

		public BaseAudioSettings()
		{
		}

		/// <summary>
		/// Applies the enabled settings to the audio source.
		/// </summary>
		public virtual void Change(AudioSource audio, Schematic schematic)
		{
			if(audio == null)
			{
				return;
			}
			if(setLoop)
			{
				audio.loop = loop;
			}
			if(setPitch && pitch != null)
			{
				audio.pitch = pitch.GetValue(schematic);
			}
			if(setMute)
			{
				audio.mute = mute;
			}
			if(setOutput && outputMixerGroup != null)
			{
				audio.outputAudioMixerGroup = outputMixerGroup.GetAudioMixerGroup(schematic);
			}
		}
	}
}
