/*
 * Assigns audio clips to sound types on a game object, so that nodes playing a sound type (e.g.
 * Change Color, Spawn Prefab) find the object's own clip. The component's sounds come first; a
 * sound type without one uses the clip of the selected sound template (templateID -1: none).
 */
using UnityEngine;

namespace Makinom.Behaviours
{
	[AddComponentMenu("Makinom/Sound Assignment")]
	public class SoundAssignmentComponent : MonoBehaviour
	{
		/// <summary>
		/// The sound template used for sound types without an own sound, -1 for none.
		/// </summary>
		public int templateID = -1;

		public Sound[] sound = new Sound[0];

		/// <summary>
		/// The audio clip of the sound type, or null when neither the component's sounds nor the
		/// template have one.
		/// </summary>
		public AudioClip GetClip(int soundTypeID)
		{
			if(sound != null)
			{
				for(int i = 0; i < sound.Length; i++)
				{
					if(sound[i] != null && sound[i].typeID == soundTypeID && sound[i].audioClip != null)
					{
						return sound[i].audioClip;
					}
				}
			}
			if(templateID >= 0 && Maki.Initialized &&
				templateID < Maki.SoundTemplates.Count)
			{
				return Maki.SoundTemplates.Get(templateID).GetClip(soundTypeID);
			}
			return null;
		}
	}
}
