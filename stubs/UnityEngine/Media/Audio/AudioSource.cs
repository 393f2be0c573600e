// Stand-in for Unity's AudioSource and AudioBehaviour (UnityEngine): a source that keeps its settings and plays its clip in time (the media frame advances it; a non-looping clip stops at its length); no sound is made.
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
	public class AudioBehaviour : Behaviour
	{
	}

	public sealed class AudioSource : AudioBehaviour
	{
		internal static readonly MediaList<AudioSource> s_All = new MediaList<AudioSource>();

		private AudioClip m_Clip;
		private float m_Volume = 1f;
		private float m_Pitch = 1f;
		private bool m_Loop;
		private bool m_Mute;
		private bool m_PlayOnAwake = true;
		private bool m_IgnoreListenerPause;
		private AudioMixerGroup m_Output;

		// playback state: not copied by Instantiate
		[NonSerialized]
		private bool m_Playing;
		[NonSerialized]
		private bool m_Paused;
		[NonSerialized]
		private float m_Time;
		[NonSerialized]
		private float m_Delay;
		// seconds left of each PlayOneShot voice
		[NonSerialized]
		private List<float> m_OneShots = new List<float>();

		public AudioSource()
		{
			s_All.Add(this);
		}

		public AudioClip clip
		{
			get { return this.m_Clip; }
			set
			{
				if(!object.ReferenceEquals(this.m_Clip, value))
				{
					// a new clip stops what played and starts from its beginning
					this.m_Clip = value;
					this.m_Playing = false;
					this.m_Paused = false;
					this.m_Delay = 0f;
					this.m_Time = 0f;
				}
			}
		}

		public float volume
		{
			get { return this.m_Volume; }
			set { this.m_Volume = Mathf.Clamp01(value); }
		}

		public float pitch
		{
			get { return this.m_Pitch; }
			set { this.m_Pitch = Mathf.Clamp(value, -3f, 3f); }
		}

		public bool loop
		{
			get { return this.m_Loop; }
			set { this.m_Loop = value; }
		}

		public bool mute
		{
			get { return this.m_Mute; }
			set { this.m_Mute = value; }
		}

		public bool playOnAwake
		{
			get { return this.m_PlayOnAwake; }
			set { this.m_PlayOnAwake = value; }
		}

		public bool ignoreListenerPause
		{
			get { return this.m_IgnoreListenerPause; }
			set { this.m_IgnoreListenerPause = value; }
		}

		public AudioMixerGroup outputAudioMixerGroup
		{
			get { return this.m_Output; }
			set { this.m_Output = value; }
		}

		// true while the clip (or a one-shot) plays, also while a delayed start waits; false while paused
		public bool isPlaying
		{
			get { return !this.m_Paused && (this.m_Playing || this.m_OneShots.Count > 0); }
		}

		// playback position in seconds
		public float time
		{
			get { return this.m_Time; }
			set
			{
				float length = (object)this.m_Clip != null ? this.m_Clip.length : 0f;
				this.m_Time = Mathf.Clamp(value, 0f, length);
			}
		}

		// playback position in samples
		public int timeSamples
		{
			get { return (object)this.m_Clip != null ? (int)(this.m_Time * this.m_Clip.frequency) : 0; }
			set
			{
				if((object)this.m_Clip != null && this.m_Clip.frequency > 0)
				{
					this.time = (float)value / this.m_Clip.frequency;
				}
			}
		}

		public void Play()
		{
			if((object)this.m_Clip == null)
			{
				return;
			}
			if(this.m_Playing)
			{
				// playing again restarts the clip
				this.m_Time = 0f;
			}
			this.m_Playing = true;
			this.m_Paused = false;
			this.m_Delay = 0f;
		}

		public void PlayDelayed(float delay)
		{
			this.Play();
			if(this.m_Playing && delay > 0f)
			{
				this.m_Delay = delay;
			}
		}

		public void PlayOneShot(AudioClip clip)
		{
			this.PlayOneShot(clip, 1f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if((object)clip == null)
			{
				Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
				return;
			}
			float length = clip.length / Mathf.Max(Mathf.Abs(this.m_Pitch), 0.0001f);
			if(length > 0f)
			{
				this.m_OneShots.Add(length);
			}
		}

		public void Stop()
		{
			this.m_Playing = false;
			this.m_Paused = false;
			this.m_Time = 0f;
			this.m_Delay = 0f;
			this.m_OneShots.Clear();
		}

		public void Pause()
		{
			if(this.m_Playing || this.m_OneShots.Count > 0)
			{
				this.m_Paused = true;
			}
		}

		public void UnPause()
		{
			this.m_Paused = false;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			PlayClipAtPoint(clip, position, 1f);
		}

		// a temporary object at the position plays the clip and is destroyed when it has ended
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			if((object)clip == null)
			{
				return;
			}
			GameObject gameObject = new GameObject("One shot audio");
			gameObject.transform.position = position;
			AudioSource source = gameObject.AddComponent<AudioSource>();
			source.clip = clip;
			source.volume = volume;
			source.Play();
			Object.Destroy(gameObject, clip.length * (Time.timeScale < 0.01f ? 0.01f : Time.timeScale));
		}

		private void OnEnable()
		{
			if(this.m_PlayOnAwake && (object)this.m_Clip != null)
			{
				this.Play();
			}
		}

		private void OnDisable()
		{
			this.Stop();
		}

		// one media frame: audio runs on unscaled time and halts while AudioListener.pause is set
		internal void Advance(float deltaTime)
		{
			if(this.m_Paused || (AudioListener.pause && !this.m_IgnoreListenerPause))
			{
				return;
			}
			float step = deltaTime * Mathf.Abs(this.m_Pitch);
			for(int i = this.m_OneShots.Count - 1; i >= 0; i--)
			{
				float left = this.m_OneShots[i] - deltaTime;
				if(left <= 0f)
				{
					this.m_OneShots.RemoveAt(i);
				}
				else
				{
					this.m_OneShots[i] = left;
				}
			}
			if(!this.m_Playing)
			{
				return;
			}
			if(this.m_Delay > 0f)
			{
				this.m_Delay -= deltaTime;
				if(this.m_Delay > 0f)
				{
					return;
				}
				step = -this.m_Delay * Mathf.Abs(this.m_Pitch);
				this.m_Delay = 0f;
			}
			if((object)this.m_Clip == null)
			{
				this.m_Playing = false;
				this.m_Time = 0f;
				return;
			}
			float length = this.m_Clip.length;
			this.m_Time += step;
			if(this.m_Time >= length)
			{
				if(this.m_Loop)
				{
					this.m_Time = length > 0f ? Mathf.Repeat(this.m_Time, length) : 0f;
				}
				else
				{
					this.m_Playing = false;
					this.m_Time = 0f;
				}
			}
		}
	}
}
