/*
 * One music channel of the audio handler (Maki.Audio[index]). A channel plays one music clip (a
 * MusicClipSetting of Maki.MusicClips, by ID) on its own audio source; fading to another clip
 * plays the new clip on a second source while the old one fades out. The source's volume is the
 * clip's play volume (changed by fades) times the channel's volume (Volume, FadeVolume, Mute)
 * times the handler's music volume. Clips can be stored by ID with their playback position and
 * played (or faded to) again later.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

namespace Makinom
{
	public class MusicChannel
	{
		/// <summary>
		/// A clip playing on one audio source, with its play volume and fade.
		/// </summary>
		private class Track
		{
			public AudioSource source;

			public int clipID = -1;

			// the clip's play volume, changed by fades
			public float volume = 1;

			private bool fading = false;
			private float fadeStart = 0;
			private float fadeDistance = 0;
			private float fadeTime = 0;
			private float fadeDuration = 0;
			private Function ease = null;
			private bool stopAfterFade = false;

			public Track(AudioSource source)
			{
				this.source = source;
			}

			public bool IsPlaying
			{
				get { return clipID >= 0 && source != null && source.isPlaying; }
			}

			public void StartFade(float to, float duration, EaseType easeType, bool stop)
			{
				fadeStart = volume;
				fadeDistance = to - volume;
				fadeTime = 0;
				fadeDuration = duration;
				ease = Interpolate.Ease(easeType);
				stopAfterFade = stop;
				fading = true;
				if(duration <= 0)
				{
					Tick(0);
				}
			}

			public void StopFade()
			{
				fading = false;
				stopAfterFade = false;
			}

			/// <summary>
			/// Advances the fade; a fade that stops the clip stops it at its end.
			/// </summary>
			public void Tick(float delta)
			{
				if(fading)
				{
					fadeTime += delta;
					volume = Interpolate.Ease(ease, fadeStart, fadeDistance, fadeTime, fadeDuration);
					if(fadeTime >= fadeDuration)
					{
						fading = false;
						if(stopAfterFade)
						{
							stopAfterFade = false;
							Stop();
						}
					}
				}
			}

			public void Stop()
			{
				fading = false;
				stopAfterFade = false;
				clipID = -1;
				if(source != null)
				{
					source.Stop();
					source.clip = null;
				}
			}
		}

		/// <summary>
		/// A stored clip: its ID, playback position and play volume.
		/// </summary>
		private class StoredMusic
		{
			public int clipID;
			public float time;
			public float volume;

			public StoredMusic(int clipID, float time, float volume)
			{
				this.clipID = clipID;
				this.time = time;
				this.volume = volume;
			}
		}

		private AudioHandler handler;

		private int index = 0;

		private GameObject gameObject;

		// the playing clip and the clip fading out after a fade to another clip
		private Track current;

		private Track previous;

		private AudioMixerGroup output;

		// the channel's volume and its fade
		private float volume = 1;

		private bool mute = false;

		private bool volumeFading = false;
		private float volumeStart = 0;
		private float volumeDistance = 0;
		private float volumeTime = 0;
		private float volumeDuration = 0;
		private Function volumeEase = null;

		private Dictionary<int, StoredMusic> stored = new Dictionary<int, StoredMusic>();

		/// <summary>
		/// Creates the channel's game object (with its two audio sources) below the parent.
		/// </summary>
		public MusicChannel(AudioHandler handler, int index, GameObject parent)
		{
			this.handler = handler;
			this.index = index;
			gameObject = new GameObject("Music Channel " + index);
			if(parent != null)
			{
				gameObject.transform.SetParent(parent.transform, false);
			}
			current = new Track(CreateSource());
			previous = new Track(CreateSource());
		}

		private AudioSource CreateSource()
		{
			AudioSource source = gameObject.AddComponent<AudioSource>();
			source.playOnAwake = false;
			source.loop = true;
			return source;
		}

		/// <summary>
		/// The channel's index in the audio handler.
		/// </summary>
		public int Index
		{
			get { return index; }
		}

		/// <summary>
		/// Whether the channel's audio sources still exist (destroyed with their game object).
		/// </summary>
		public bool IsAlive
		{
			get { return gameObject != null; }
		}

		/// <summary>
		/// The ID of the playing music clip, -1 when none plays.
		/// </summary>
		public int ClipID
		{
			get { return current.IsPlaying ? current.clipID : -1; }
		}


		/*
		============================================================================
		Volume
		============================================================================
		*/
		/// <summary>
		/// The channel's volume (0-1); setting it ends a running volume fade.
		/// </summary>
		public float Volume
		{
			get { return volume; }
			set
			{
				volumeFading = false;
				volume = Mathf.Clamp01(value);
				UpdateVolume();
			}
		}

		/// <summary>
		/// A muted channel keeps playing without being heard; its volume stays as it is.
		/// </summary>
		public bool Mute
		{
			get { return mute; }
			set
			{
				mute = value;
				UpdateVolume();
			}
		}

		/// <summary>
		/// Fades the channel's volume from its current value to the volume over the time.
		/// </summary>
		public void FadeVolume(float volume, EaseType easeType, float time)
		{
			volumeStart = this.volume;
			volumeDistance = Mathf.Clamp01(volume) - this.volume;
			volumeTime = 0;
			volumeDuration = time;
			volumeEase = Interpolate.Ease(easeType);
			volumeFading = true;
			if(time <= 0)
			{
				Tick(0);
			}
		}

		/// <summary>
		/// Sets the volume of the audio sources: clip volume * channel volume * music volume.
		/// </summary>
		public void UpdateVolume()
		{
			float factor = (mute ? 0 : volume) * (handler != null ? handler.MusicFactor : 1);
			if(current.source != null)
			{
				current.source.volume = current.volume * factor;
			}
			if(previous.source != null)
			{
				previous.source.volume = previous.volume * factor;
			}
		}


		/*
		============================================================================
		Output
		============================================================================
		*/
		/// <summary>
		/// Sets the audio mixer group both audio sources of the channel output to (null: none).
		/// </summary>
		public void SetOutput(AudioMixerGroup mixerGroup)
		{
			output = mixerGroup;
			if(current.source != null)
			{
				current.source.outputAudioMixerGroup = output;
			}
			if(previous.source != null)
			{
				previous.source.outputAudioMixerGroup = output;
			}
		}


		/*
		============================================================================
		Playing
		============================================================================
		*/
		/// <summary>
		/// Whether a music clip plays on the channel (also one still fading out).
		/// </summary>
		public bool IsPlaying()
		{
			return current.IsPlaying || previous.IsPlaying;
		}

		/// <summary>
		/// Whether the music clip with the ID plays on the channel (also while fading out).
		/// </summary>
		public bool IsPlaying(int clipID)
		{
			return (current.IsPlaying && current.clipID == clipID) ||
				(previous.IsPlaying && previous.clipID == clipID);
		}

		/// <summary>
		/// Plays the music clip from its start with the play volume, stopping what played.
		/// </summary>
		public void Play(int clipID, float volume)
		{
			PlayFromTime(clipID, volume, 0);
		}

		/// <summary>
		/// Plays the music clip from the time (in seconds) with the play volume, stopping what
		/// played. An ID without a clip only stops the channel.
		/// </summary>
		public void PlayFromTime(int clipID, float volume, float time)
		{
			previous.Stop();
			StartClip(current, clipID, volume, time);
		}

		/// <summary>
		/// Fades the music clip in from silence to the play volume, stopping what played.
		/// </summary>
		public void FadeIn(int clipID, float volume, float time, EaseType easeType)
		{
			FadeInFromTime(clipID, volume, 0, time, easeType);
		}

		private void FadeInFromTime(int clipID, float volume, float startTime, float time, EaseType easeType)
		{
			previous.Stop();
			if(StartClip(current, clipID, 0, startTime))
			{
				current.StartFade(Mathf.Clamp01(volume), time, easeType, false);
				UpdateVolume();
			}
		}

		/// <summary>
		/// Fades the playing clip out over the time and stops it.
		/// </summary>
		public void FadeOut(float time, EaseType easeType)
		{
			if(current.IsPlaying)
			{
				SwapTracks();
				previous.StartFade(0, time, easeType, true);
				UpdateVolume();
			}
		}

		/// <summary>
		/// Fades from the playing clip to the music clip: the playing clip fades out while the new
		/// one fades in to the play volume. With fromCurrentTime, the new clip starts at the
		/// playing clip's time. Fading to the clip that already plays only fades its volume.
		/// </summary>
		public void FadeTo(int clipID, float volume, float time, EaseType easeType, bool fromCurrentTime)
		{
			FadeToFromTime(clipID, volume, fromCurrentTime ? GetTime() : 0, time, easeType);
		}

		private void FadeToFromTime(int clipID, float volume, float startTime, float time, EaseType easeType)
		{
			if(current.IsPlaying && current.clipID == clipID)
			{
				current.StartFade(Mathf.Clamp01(volume), time, easeType, false);
				UpdateVolume();
			}
			else if(current.IsPlaying)
			{
				SwapTracks();
				previous.StartFade(0, time, easeType, true);
				if(StartClip(current, clipID, 0, startTime))
				{
					current.StartFade(Mathf.Clamp01(volume), time, easeType, false);
				}
				UpdateVolume();
			}
			else
			{
				FadeInFromTime(clipID, volume, startTime, time, easeType);
			}
		}

		/// <summary>
		/// Stops the music of the channel at once (also a clip fading out).
		/// </summary>
		public void Stop()
		{
			current.Stop();
			previous.Stop();
		}

		/// <summary>
		/// The playback position of the playing clip in seconds (0 when none plays).
		/// </summary>
		public float GetTime()
		{
			return current.IsPlaying ? current.source.time : 0;
		}

		/// <summary>
		/// Sets the playback position of the playing clip in seconds.
		/// </summary>
		public void SetTime(float time)
		{
			if(current.clipID >= 0 && current.source != null)
			{
				current.source.time = time;
			}
		}

		/// <summary>
		/// Sets the playback position of the playing clip in PCM samples.
		/// </summary>
		public void SetPCM(int sample)
		{
			if(current.clipID >= 0 && current.source != null)
			{
				current.source.timeSamples = sample;
			}
		}

		private void SwapTracks()
		{
			previous.Stop();
			Track tmp = previous;
			previous = current;
			current = tmp;
		}

		/// <summary>
		/// Starts the clip of the music clip ID on the track; false (and the track stopped) when
		/// the ID has no clip.
		/// </summary>
		private bool StartClip(Track track, int clipID, float volume, float time)
		{
			track.Stop();
			AudioClip clip = GetAudioClip(clipID);
			if(clip == null || track.source == null)
			{
				return false;
			}
			track.clipID = clipID;
			track.volume = Mathf.Clamp01(volume);
			track.source.clip = clip;
			track.source.loop = true;
			track.source.outputAudioMixerGroup = output;
			track.source.time = time;
			track.source.Play();
			UpdateVolume();
			return true;
		}

		/// <summary>
		/// The audio clip of a music clip of Maki.MusicClips, or null.
		/// </summary>
		private static AudioClip GetAudioClip(int clipID)
		{
			if(clipID >= 0 && Maki.Initialized && clipID < Maki.MusicClips.Count)
			{
				return Maki.MusicClips.Get(clipID).clip;
			}
			return null;
		}


		/*
		============================================================================
		Stored music
		============================================================================
		*/
		/// <summary>
		/// Stores the playing clip (its ID, playback position and play volume) under the stored
		/// ID; with no clip playing, the stored ID is cleared.
		/// </summary>
		public void StoreCurrent(int storedID)
		{
			if(current.IsPlaying)
			{
				stored[storedID] = new StoredMusic(current.clipID, current.source.time, current.volume);
			}
			else
			{
				stored.Remove(storedID);
			}
		}

		/// <summary>
		/// Plays the stored clip from its stored position.
		/// </summary>
		public void PlayStored(int storedID)
		{
			StoredMusic music;
			if(stored.TryGetValue(storedID, out music))
			{
				PlayFromTime(music.clipID, music.volume, music.time);
			}
		}

		/// <summary>
		/// Fades the stored clip in from its stored position.
		/// </summary>
		public void FadeInStored(int storedID, float time, EaseType easeType)
		{
			StoredMusic music;
			if(stored.TryGetValue(storedID, out music))
			{
				FadeInFromTime(music.clipID, music.volume, music.time, time, easeType);
			}
		}

		/// <summary>
		/// Fades from the playing clip to the stored clip, which starts at its stored position.
		/// </summary>
		public void FadeToStored(int storedID, float time, EaseType easeType)
		{
			StoredMusic music;
			if(stored.TryGetValue(storedID, out music))
			{
				FadeToFromTime(music.clipID, music.volume, music.time, time, easeType);
			}
		}


		/*
		============================================================================
		Tick and save games
		============================================================================
		*/
		/// <summary>
		/// Advances the volume fade and the clip fades by the time (in seconds).
		/// </summary>
		public void Tick(float delta)
		{
			if(volumeFading)
			{
				volumeTime += delta;
				volume = Mathf.Clamp01(Interpolate.Ease(volumeEase, volumeStart, volumeDistance, volumeTime, volumeDuration));
				if(volumeTime >= volumeDuration)
				{
					volumeFading = false;
				}
			}
			current.Tick(delta);
			previous.Tick(delta);
			UpdateVolume();
		}

		/// <summary>
		/// The channel's state: volume, mute and the playing clip with its position and volume.
		/// </summary>
		public DataObject SaveGame()
		{
			DataObject data = new DataObject();
			data.Set<int>("channel", index);
			data.Set<float>("volume", volume);
			data.Set<bool>("mute", mute);
			if(current.IsPlaying)
			{
				data.Set<int>("clipID", current.clipID);
				data.Set<float>("time", current.source.time);
				data.Set<float>("clipVolume", current.volume);
			}
			return data;
		}

		/// <summary>
		/// Restores the state SaveGame stored: the clip plays again from its position, or the
		/// channel stops when no clip was playing.
		/// </summary>
		public void LoadGame(DataObject data)
		{
			if(data == null)
			{
				return;
			}
			float tmpVolume = volume;
			data.Get<float>("volume", ref tmpVolume);
			Volume = tmpVolume;
			data.Get<bool>("mute", ref mute);

			int clipID = -1;
			data.Get<int>("clipID", ref clipID);
			if(clipID >= 0)
			{
				float time = 0;
				float clipVolume = 1;
				data.Get<float>("time", ref time);
				data.Get<float>("clipVolume", ref clipVolume);
				PlayFromTime(clipID, clipVolume, time);
			}
			else
			{
				Stop();
			}
			UpdateVolume();
		}
	}
}
