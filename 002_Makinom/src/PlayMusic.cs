/*
 * Plays or stops music on a music channel (Change Music node): play, stop, fade in, fade out or
 * fade to a music clip of Maki.MusicClips. Play, Fade In and Fade To use the clip and its play
 * volume; the fades use the fade time and interpolation; Fade To can start the new clip at the
 * playing clip's time.
 */
using UnityEngine;

namespace Makinom
{
	public class PlayMusic : BaseData
	{
		[EditorHelp("Music Channel", "Define the music channel that will be used.\nThe default channel is 0.", "")]
		[EditorLimit(0, false)]
		public int channel = 0;

		[EditorHelp("Play Type", "Select how the music will be changed:\n- Play: Plays the music clip and stops the currently playing clip.\n- Stop: Stops the currently playing clip.\n- Fade In: Fades in the music clip and stops the currently playing clip.\n- Fade Out: Fades out the currently playing clip.\n- Fade To: Fades from the currently playing clip to the music clip.", "")]
		public MusicPlayType type = MusicPlayType.Play;

		[EditorHelp("Music Clip", "Select the music clip that will be played.", "")]
		[EditorInfo(DataType.MusicClip)]
		[EditorLayout(new string[] { "type", "type", "type" }, new object[] { MusicPlayType.Play, MusicPlayType.FadeIn, MusicPlayType.FadeTo }, needed = Needed.One)]
		public int musicID = 0;

		[EditorHelp("Volume", "The volume the music clip is played with (0-1).", "")]
		[EditorLimit(0.0f, 1.0f, isSlider = true)]
		public float volume = 1.0f;

		[EditorHelp("From Current Time", "The music clip starts at the playback position of the currently playing clip.\nIf disabled, the music clip starts from the beginning.", "")]
		[EditorLayout("type", MusicPlayType.FadeTo, endCheckGroup = true, endGroups = 2)]
		public bool fromCurrentTime = false;

		[EditorHelp("Fade Time (s)", "The time in seconds used to fade the music.", "")]
		[EditorLayout(new string[] { "type", "type", "type" }, new object[] { MusicPlayType.FadeIn, MusicPlayType.FadeOut, MusicPlayType.FadeTo }, needed = Needed.One)]
		[EditorLimit(0.0f)]
		public float fade = 1.0f;

		[EditorHelp("Interpolation", "The interpolation used for fading.", "")]
		[EditorLayout(endCheckGroup = true)]
		public EaseType interpolation = EaseType.Linear;

		public PlayMusic()
		{
		}

		/// <summary>
		/// Reads the older form, which stored the music clip as "id".
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			if(data.Contains<int>("id"))
			{
				data.Get<int>("id", ref musicID);
			}
		}

		/// <summary>
		/// Changes the music of the channel as set up.
		/// </summary>
		public void Play()
		{
			MusicChannel musicChannel = Maki.Audio[channel];
			if(MusicPlayType.Play == type)
			{
				musicChannel.Play(musicID, volume);
			}
			else if(MusicPlayType.Stop == type)
			{
				musicChannel.Stop();
			}
			else if(MusicPlayType.FadeIn == type)
			{
				musicChannel.FadeIn(musicID, volume, fade, interpolation);
			}
			else if(MusicPlayType.FadeOut == type)
			{
				musicChannel.FadeOut(fade, interpolation);
			}
			else if(MusicPlayType.FadeTo == type)
			{
				musicChannel.FadeTo(musicID, volume, fade, interpolation, fromCurrentTime);
			}
		}

		public override string ToString()
		{
			if(MusicPlayType.Stop == type || MusicPlayType.FadeOut == type)
			{
				return "Channel " + channel + ": " + type;
			}
			return "Channel " + channel + ": " + type + " " + Maki.MusicClips.GetName(musicID);
		}
	}
}
