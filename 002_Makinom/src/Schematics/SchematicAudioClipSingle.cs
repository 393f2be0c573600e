/*
 * Wraps one audio clip asset source and caches the resolved clip; the clip can also be set
 * directly, which replaces the cached one.
 */
using UnityEngine;

namespace Makinom.Schematics
{
	/// <summary>An audio clip that the schematic uses to play sounds.
	/// </summary>
	public class SchematicAudioClipSingle : BaseData
	{
		private AudioClip usedClip = null;

		[EditorHelp("Audio Clip", "Select the audio clip you want to use.", "")]
		public AssetSource<AudioClip> clip = new AssetSource<AudioClip>();

		// - public methods ----------------------------

		/// <summary>Copy all data of the given data object.
		/// </summary>
		/// <param name="data">The data object that stores all serialized fields of this class.</param>
		override public void SetData(DataObject data)
		{
			base.SetData(data);

			clip.Upgrade(data, "clip");
		}

		/// <summary>The loaded asset for fast access.
		/// </summary>
		public AudioClip Clip
		{
			set
			{
				usedClip = value;
			}
			get
			{
				// Resolves the asset source on first read. A clip set through the setter is
				// returned as is, and a null result is resolved again on the next read.
				if (null == usedClip)
				{
					usedClip = clip;
				}
				return usedClip;
			}
		}
	}
}
