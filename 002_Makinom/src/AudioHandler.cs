/*
 * The audio of Makinom (Maki.Audio): the global, sound and music volumes (set, faded or muted),
 * the music channels (Maki.Audio[index], created when first used) and the audio sources used for
 * dialogue speech and menu sounds. Its audio sources live on a game object that survives scene
 * changes; Init (re)creates it and resets the volumes. The global volume is the audio listener's
 * volume; the sound volume scales sounds where they're played (e.g. SoundVolume * clip volume);
 * the music volume scales every music channel. Tick advances the fades and the channels. The
 * volumes (and, when save games keep the music, the channels) are stored in save games.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Makinom
{
	public class AudioHandler
	{
		/// <summary>
		/// A running volume fade.
		/// </summary>
		private class VolumeFade
		{
			public bool active = false;
			private float start = 0;
			private float distance = 0;
			private float time = 0;
			private float duration = 0;
			private Function ease = null;

			public void Start(float from, float to, EaseType easeType, float duration)
			{
				start = from;
				distance = to - from;
				time = 0;
				this.duration = duration;
				ease = Interpolate.Ease(easeType);
				active = true;
			}

			/// <summary>
			/// Advances the fade and returns the volume; the fade ends when its time is up.
			/// </summary>
			public float Tick(float delta)
			{
				time += delta;
				if(time >= duration)
				{
					active = false;
				}
				return Mathf.Clamp01(Interpolate.Ease(ease, start, distance, time, duration));
			}
		}

		private static AudioHandler instance;
		private static readonly object instanceLock = new object();

		private GameObject gameObject;

		private AudioSource sourceDialogue;

		private AudioSource sourceSound;

		private List<MusicChannel> channels = new List<MusicChannel>();

		private float globalVolume = 1;
		private float soundVolume = 1;
		private float musicVolume = 1;

		private bool muteGlobal = false;
		private bool muteSound = false;
		private bool muteMusic = false;

		private VolumeFade globalFade = new VolumeFade();
		private VolumeFade soundFade = new VolumeFade();
		private VolumeFade musicFade = new VolumeFade();

		/// <summary>
		/// A second construction logs an error and leaves the first instance in place.
		/// </summary>
		private AudioHandler()
		{
			if(instance != null)
			{
				Debug.LogError("You can't create two instances of AudioHandler!");
				return;
			}
			instance = this;
		}

		public static AudioHandler Instance
		{
			get
			{
				if(instance == null)
				{
					lock(instanceLock)
					{
						if(instance == null)
						{
							new AudioHandler();
						}
					}
				}
				return instance;
			}
		}

		/// <summary>
		/// Creates the audio game object (again, if it was destroyed), stops and drops the music
		/// channels and resets the volumes to 1 and unmuted.
		/// </summary>
		public void Init()
		{
			for(int i = 0; i < channels.Count; i++)
			{
				if(channels[i].IsAlive)
				{
					channels[i].Stop();
				}
			}
			channels.Clear();

			if(gameObject == null)
			{
				gameObject = new GameObject("Makinom Audio");
				Object.DontDestroyOnLoad(gameObject);
				sourceDialogue = CreateSource();
				sourceSound = CreateSource();
			}
			else
			{
				for(int i = gameObject.transform.childCount - 1; i >= 0; i--)
				{
					Object.Destroy(gameObject.transform.GetChild(i).gameObject);
				}
			}

			globalVolume = 1;
			soundVolume = 1;
			musicVolume = 1;
			muteGlobal = false;
			muteSound = false;
			muteMusic = false;
			globalFade.active = false;
			soundFade.active = false;
			musicFade.active = false;
			UpdateGlobalVolume();
			UpdateSoundVolume();
		}

		private AudioSource CreateSource()
		{
			AudioSource source = gameObject.AddComponent<AudioSource>();
			source.playOnAwake = false;
			source.loop = false;
			return source;
		}

		/// <summary>
		/// Advances the volume fades and the music channels (unscaled time, so a paused game's
		/// music still fades).
		/// </summary>
		public void Tick()
		{
			float delta = Time.unscaledDeltaTime;
			if(globalFade.active)
			{
				globalVolume = globalFade.Tick(delta);
				UpdateGlobalVolume();
			}
			if(soundFade.active)
			{
				soundVolume = soundFade.Tick(delta);
				UpdateSoundVolume();
			}
			if(musicFade.active)
			{
				musicVolume = musicFade.Tick(delta);
			}
			for(int i = 0; i < channels.Count; i++)
			{
				if(channels[i].IsAlive)
				{
					channels[i].Tick(delta);
				}
			}
		}


		/*
		============================================================================
		Music channels
		============================================================================
		*/
		/// <summary>
		/// The music channel with the index (a negative index uses channel 0); channels are created
		/// when first used.
		/// </summary>
		public MusicChannel this[int index]
		{
			get
			{
				if(index < 0)
				{
					index = 0;
				}
				if(gameObject == null)
				{
					Init();
				}
				while(channels.Count <= index)
				{
					channels.Add(new MusicChannel(this, channels.Count, gameObject));
				}
				if(!channels[index].IsAlive)
				{
					channels[index] = new MusicChannel(this, index, gameObject);
				}
				return channels[index];
			}
		}

		/// <summary>
		/// Whether any music channel plays music.
		/// </summary>
		public bool IsPlayingMusic()
		{
			for(int i = 0; i < channels.Count; i++)
			{
				if(channels[i].IsAlive && channels[i].IsPlaying())
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Whether any music channel plays the music clip.
		/// </summary>
		public bool IsPlayingMusic(int clipID)
		{
			for(int i = 0; i < channels.Count; i++)
			{
				if(channels[i].IsAlive && channels[i].IsPlaying(clipID))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The factor music channels scale their volume with: the music volume, 0 when muted.
		/// </summary>
		public float MusicFactor
		{
			get { return muteMusic ? 0 : musicVolume; }
		}


		/*
		============================================================================
		Audio sources
		============================================================================
		*/
		/// <summary>
		/// The audio source dialogues play their speech on when not played by a speaking actor.
		/// </summary>
		public AudioSource SourceDialogue
		{
			get
			{
				if(gameObject == null)
				{
					Init();
				}
				return sourceDialogue;
			}
		}

		/// <summary>
		/// Plays the clip once with the volume scaled by the sound volume (e.g. menu sounds).
		/// </summary>
		public void PlaySound(AudioClip clip, float volume)
		{
			if(clip != null)
			{
				if(gameObject == null)
				{
					Init();
				}
				sourceSound.PlayOneShot(clip, volume * SoundVolume);
			}
		}


		/*
		============================================================================
		Volumes
		============================================================================
		*/
		/// <summary>
		/// The global volume of all audio (0-1), the audio listener's volume; setting it ends a
		/// running fade.
		/// </summary>
		public float GlobalVolume
		{
			get { return globalVolume; }
			set
			{
				globalFade.active = false;
				globalVolume = Mathf.Clamp01(value);
				UpdateGlobalVolume();
			}
		}

		/// <summary>
		/// The sound volume (0-1) sounds are scaled with; 0 while the sound volume is muted.
		/// Setting it ends a running fade.
		/// </summary>
		public float SoundVolume
		{
			get { return muteSound ? 0 : soundVolume; }
			set
			{
				soundFade.active = false;
				soundVolume = Mathf.Clamp01(value);
				UpdateSoundVolume();
			}
		}

		/// <summary>
		/// The music volume (0-1) all music channels are scaled with; setting it ends a running
		/// fade.
		/// </summary>
		public float MusicVolume
		{
			get { return musicVolume; }
			set
			{
				musicFade.active = false;
				musicVolume = Mathf.Clamp01(value);
				UpdateMusicVolume();
			}
		}

		public bool MuteGlobalVolume
		{
			get { return muteGlobal; }
			set
			{
				muteGlobal = value;
				UpdateGlobalVolume();
			}
		}

		public bool MuteSoundVolume
		{
			get { return muteSound; }
			set
			{
				muteSound = value;
				UpdateSoundVolume();
			}
		}

		public bool MuteMusicVolume
		{
			get { return muteMusic; }
			set
			{
				muteMusic = value;
				UpdateMusicVolume();
			}
		}

		/// <summary>
		/// Fades the global volume from its current value to the volume over the time.
		/// </summary>
		public void FadeGlobalVolume(float volume, EaseType easeType, float time)
		{
			globalFade.Start(globalVolume, Mathf.Clamp01(volume), easeType, time);
			if(time <= 0)
			{
				globalVolume = globalFade.Tick(0);
				UpdateGlobalVolume();
			}
		}

		/// <summary>
		/// Fades the sound volume from its current value to the volume over the time.
		/// </summary>
		public void FadeSoundVolume(float volume, EaseType easeType, float time)
		{
			soundFade.Start(soundVolume, Mathf.Clamp01(volume), easeType, time);
			if(time <= 0)
			{
				soundVolume = soundFade.Tick(0);
				UpdateSoundVolume();
			}
		}

		/// <summary>
		/// Fades the music volume from its current value to the volume over the time.
		/// </summary>
		public void FadeMusicVolume(float volume, EaseType easeType, float time)
		{
			musicFade.Start(musicVolume, Mathf.Clamp01(volume), easeType, time);
			if(time <= 0)
			{
				musicVolume = musicFade.Tick(0);
				UpdateMusicVolume();
			}
		}

		private void UpdateGlobalVolume()
		{
			AudioListener.volume = muteGlobal ? 0 : globalVolume;
		}

		private void UpdateSoundVolume()
		{
			if(sourceDialogue != null)
			{
				sourceDialogue.volume = SoundVolume;
			}
		}

		private void UpdateMusicVolume()
		{
			for(int i = 0; i < channels.Count; i++)
			{
				if(channels[i].IsAlive)
				{
					channels[i].UpdateVolume();
				}
			}
		}


		/*
		============================================================================
		Save games
		============================================================================
		*/
		/// <summary>
		/// The volumes and mutes, and the music channels under "music" when save games keep the
		/// music (save game menu settings).
		/// </summary>
		public DataObject SaveGame()
		{
			DataObject data = new DataObject();
			data.Set<float>("globalVolume", globalVolume);
			data.Set<float>("soundVolume", soundVolume);
			data.Set<float>("musicVolume", musicVolume);
			data.Set<bool>("muteGlobal", muteGlobal);
			data.Set<bool>("muteSound", muteSound);
			data.Set<bool>("muteMusic", muteMusic);
			if(Maki.Initialized && Maki.SaveGameMenu.saveMusic)
			{
				data.Set<DataObject>("music", SaveChannels());
			}
			return data;
		}

		private DataObject SaveChannels()
		{
			List<DataObject> list = new List<DataObject>();
			for(int i = 0; i < channels.Count; i++)
			{
				if(channels[i].IsAlive)
				{
					list.Add(channels[i].SaveGame());
				}
			}
			DataObject data = new DataObject();
			data.Set<DataObject>("channel", list.ToArray());
			return data;
		}

		/// <summary>
		/// Restores the volumes and mutes SaveGame stored (keys that are missing keep their
		/// value), and the music channels when stored.
		/// </summary>
		public void LoadGame(DataObject data)
		{
			if(data == null)
			{
				return;
			}
			globalFade.active = false;
			soundFade.active = false;
			musicFade.active = false;
			data.Get<float>("globalVolume", ref globalVolume);
			data.Get<float>("soundVolume", ref soundVolume);
			data.Get<float>("musicVolume", ref musicVolume);
			data.Get<bool>("muteGlobal", ref muteGlobal);
			data.Get<bool>("muteSound", ref muteSound);
			data.Get<bool>("muteMusic", ref muteMusic);
			UpdateGlobalVolume();
			UpdateSoundVolume();
			UpdateMusicVolume();

			if(data.Contains<DataObject>("music"))
			{
				LoadChannels(data.GetFile("music"));
			}
		}

		/// <summary>
		/// Restores the music channels stored in the data: each stored channel plays its clip
		/// again from the stored position, channels that weren't stored stop.
		/// </summary>
		public void LoadChannels(DataObject data)
		{
			if(data == null)
			{
				return;
			}
			DataObject[] list = data.GetFileArray("channel");
			List<int> loaded = new List<int>();
			if(list != null)
			{
				for(int i = 0; i < list.Length; i++)
				{
					if(list[i] != null)
					{
						int index = 0;
						list[i].Get<int>("channel", ref index);
						this[index].LoadGame(list[i]);
						loaded.Add(index);
					}
				}
			}
			for(int i = 0; i < channels.Count; i++)
			{
				if(!loaded.Contains(i) && channels[i].IsAlive)
				{
					channels[i].Stop();
				}
			}
		}
	}
}
