/*
 * Holds the start-up settings for one music channel and applies them in Initialize. The channel
 * number picks the channel from the audio system, which then gets the start volume and the
 * selected mixer group as its output.
 */
using UnityEngine.Audio;

namespace Makinom
{
	public class MusicChannelSetting : BaseData
	{
		[EditorHelp("Music Channel", "Define the music channel that will be set up.\nThe default channel is 0.", "")]
		[EditorLimit(0)]
		public int								channel			= 0;
		/// <summary>
		/// The 0 to 1 range is enforced by the editor slider.
		/// </summary>
		[EditorHelp("Start Volume (0-1)", "Define the music volume (between 0 and 1) that will be used when Makinom is initialized.", "")]
		[EditorLimit(0.0f, 1.0f, isSlider = true)]
		public float							startMusicVolume= 1.0f;
		[EditorHelp("Audio Mixer Group Asset", "Select the audio mixer group asset that will be used as output of the music channel.", "")]
		public AssetSource<AudioMixerGroup>		mixerGroup		= new AssetSource<AudioMixerGroup>();

		public override	void SetData(DataObject data)
		{
			base.SetData(data);
			mixerGroup.Upgrade(data, "mixerGroup");
		}

		public void Initialize()
		{
			MusicChannel c	= Maki.Audio[channel];
			c.Volume		= startMusicVolume;
			c.SetOutput(mixerGroup);
		}
	}
}
