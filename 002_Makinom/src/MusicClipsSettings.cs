/*
 * Holds the project's music clips: after loading it adds a single Default Music entry if the list
 * is empty, then assigns IDs. CreateNew builds named entries, and the list is stored under
 * musicClips.
 */
using System;
using UnityEngine;

namespace Makinom
{
	public class MusicClipsSettings : BaseListSettings<MusicClipSetting>
	{
        public MusicClipsSettings(ProjectAsset project)
		{
			LoadProject(project);

			if (0 == data.Length)
			{
				data = new MusicClipSetting[] {
					new MusicClipSetting("Default Music")
				};
			}

			SetRealIDs(data);
		}

		public override MusicClipSetting CreateNew(string name)
		{
			return new MusicClipSetting(name);
		}

		public override string Filename
		{
			get { return "musicClips"; }
		}

		public override object Type
		{
			get { return DataType.MusicClipsSettings; }
		}
	}
}
