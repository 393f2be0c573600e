/*
 * Plays a clip stored under an ID on one music channel, either directly, by fading it in, or by
 * fading from the current clip to it; fade and interpolation are read only by the two fade types.
 */
using System;
using UnityEngine;

namespace Makinom
{
	public class PlayMusicStored : BaseData
	{
		[EditorHelp("Music Channel", "Define the music channel that will be used.\nThe default channel is 0.")]
		[EditorLimit(0)]
		public int channel = 0;

		[EditorHelp("Stored ID", "Define the ID used to store the clip.\nYou can store multiple clips by using different IDs.\nThe default ID is 0.")]
		[EditorLimit(0)]
		public int storedID = 0;

		[EditorHelp("Play Type", "Select how the stored music should be played:\n- Play: Plays the music clip and stops the currently playing clip.\n- Fade In: Fades in the music clip and stops the currently playing clip.\n- Fade To: Fades from the currently playing clip to the new one.")]
		public MusicPlaySimpleType type = MusicPlaySimpleType.Play;

		/// <summary>
		/// The layout attribute below shows this field and the interpolation field only when the
		/// type is Fade In or Fade To, where one match is enough; the group closes after the
		/// interpolation field.
		/// </summary>
		[EditorHelp("Fade Time (s)", "The time in seconds used to fade the music clip.")]
		[EditorLayout(new string[] { "type", "type" }, new object[] { MusicPlaySimpleType.FadeIn, MusicPlaySimpleType.FadeTo }, needed = Needed.One)]
		[EditorLimit(0.0f)]
		public float fade = 1.0f;

		[EditorHelp("Interpolation", "The interpolation used for fading.")]
		[EditorLayout(endCheckGroup = true)]
		public EaseType interpolation = EaseType.Linear;

		public void Play()
		{
			if (MusicPlaySimpleType.FadeIn == type)
			{
                Maki.Audio[channel].FadeInStored(storedID, fade, interpolation);
			}
			else if (MusicPlaySimpleType.FadeTo == type)
			{
                Maki.Audio[channel].FadeToStored(storedID, fade, interpolation);
			}
			else
			{
                // Play, and any other type value, ignores the fade time and interpolation.
                Maki.Audio[channel].PlayStored(storedID);
			}
		}
	}
}
