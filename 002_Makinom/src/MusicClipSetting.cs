/*
 * A music clip of the project: a name and the audio clip the music channels play (in a loop)
 * when the clip is played, faded in or faded to.
 */
using System;
using UnityEngine;

namespace Makinom
{
	public class MusicClipSetting : BaseIndexData
	{
		[EditorHelp("Name", "The name of this music clip.", "")]
		[EditorInfo("Base Settings", "Set the name and audio clip of this music clip.", "", expandWidth = true)]
		public string name = "";

		[EditorHelp("Audio Clip", "Select the audio clip that will be played.", "")]
		[EditorInfo(endFoldout = true)]
		public AssetSource<AudioClip> clip = new AssetSource<AudioClip>();

		public MusicClipSetting()
		{
		}

		public MusicClipSetting(string name)
		{
			this.name = name;
		}

		public override string Name
		{
			get { return this.name; }
		}
	}
}
