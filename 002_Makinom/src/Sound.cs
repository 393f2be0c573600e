/*
 * Assigns an audio clip to a sound type, e.g. the 'Footstep' sound of a sound template or of a
 * game object's sound assignment component.
 */
using UnityEngine;

namespace Makinom
{
	[System.Serializable]
	public class Sound : BaseData
	{
		[EditorHelp("Sound Type", "Select the sound type the audio clip is used for.", "")]
		[EditorInfo(DataType.SoundType)]
		public int typeID = 0;

		[EditorHelp("Audio Clip", "Select the audio clip that will be used for the sound type.", "")]
		public AudioClip audioClip;

		public Sound()
		{
		}
	}
}
