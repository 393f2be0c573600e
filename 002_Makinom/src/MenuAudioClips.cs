/*
 * The audio clips menus and dialogues play when the user interacts with them (cursor move,
 * accept, cancel), each with its own volume. Clips play as one-shots through the audio
 * handler's sound source, scaled by the sound volume; a clip that isn't set plays nothing.
 */
using UnityEngine;

namespace Makinom
{
	public class MenuAudioClips : BaseData
	{
		[EditorHelp("Cursor Move Clip", "The audio clip played when the cursor moves (e.g. selecting another choice).", "")]
		public AudioClip cursorMoveClip;

		[EditorHelp("Volume", "The volume the cursor move clip is played with (0-1).", "")]
		[EditorInfo(indent = true)]
		[EditorLimit(0.0f, 1.0f, isSlider = true)]
		public float cursorMoveVolume = 1.0f;

		[EditorHelp("Accept Clip", "The audio clip played when accepting (e.g. a choice or a dialogue).", "")]
		[EditorInfo(separator = true)]
		public AudioClip acceptClip;

		[EditorHelp("Volume", "The volume the accept clip is played with (0-1).", "")]
		[EditorInfo(indent = true)]
		[EditorLimit(0.0f, 1.0f, isSlider = true)]
		public float acceptVolume = 1.0f;

		[EditorHelp("Cancel Clip", "The audio clip played when canceling (e.g. closing a menu).", "")]
		[EditorInfo(separator = true)]
		public AudioClip cancelClip;

		[EditorHelp("Volume", "The volume the cancel clip is played with (0-1).", "")]
		[EditorInfo(indent = true)]
		[EditorLimit(0.0f, 1.0f, isSlider = true)]
		public float cancelVolume = 1.0f;

		public MenuAudioClips()
		{
		}

		public void PlayCursorMove()
		{
			Play(cursorMoveClip, cursorMoveVolume);
		}

		public void PlayAccept()
		{
			Play(acceptClip, acceptVolume);
		}

		public void PlayCancel()
		{
			Play(cancelClip, cancelVolume);
		}

		private void Play(AudioClip clip, float volume)
		{
			if(clip != null && Maki.Instantiated && Maki.Audio != null)
			{
				Maki.Audio.PlaySound(clip, volume);
			}
		}
	}
}
