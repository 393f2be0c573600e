/*
 * The settings of playing, stopping or fading a music clip (musicID) on a music channel (the
 * playing itself is not part of this version): to the
 * target volume, optionally from the current time, fading over the fade time with an ease type.
 */
using UnityEngine;

namespace Makinom.Behaviours
{
	[AddComponentMenu("Makinom/Audio/Music Player")]
	public class MusicPlayer : MonoBehaviour
	{
		public int channel = 0;

		public int musicID = 0;

		public float targetVolume = 1;

		public bool fromCurrentTime = false;

		public MusicPlayType playType = MusicPlayType.Play;

		public float fadeTime = 1;

		public EaseType interpolate = EaseType.Linear;
	}
}
