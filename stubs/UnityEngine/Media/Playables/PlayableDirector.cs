// Stand-in for Unity's PlayableDirector (UnityEngine.Playables): plays its asset in time (the media frame advances it while playing, by its update mode) until the asset's duration, then holds, loops or stops as its wrap mode says; played, paused and stopped events.
using System;

namespace UnityEngine.Playables
{
	public class PlayableDirector : Behaviour
	{
		internal static readonly MediaList<PlayableDirector> s_All = new MediaList<PlayableDirector>();

		private PlayableAsset m_Asset;
		private bool m_PlayOnAwake = true;
		private DirectorWrapMode m_WrapMode = DirectorWrapMode.Hold;
		private DirectorUpdateMode m_UpdateMode = DirectorUpdateMode.GameTime;
		private double m_InitialTime;

		// playback: not copied by Instantiate
		[NonSerialized]
		private PlayState m_State = PlayState.Paused;
		// a graph exists from Play until Stop (Pause keeps it)
		[NonSerialized]
		private bool m_GraphValid;
		[NonSerialized]
		private double m_Time;

		public event Action<PlayableDirector> played;
		public event Action<PlayableDirector> paused;
		public event Action<PlayableDirector> stopped;

		public PlayableDirector()
		{
			s_All.Add(this);
		}

		public PlayableAsset playableAsset
		{
			get { return this.m_Asset; }
			set
			{
				if(!object.ReferenceEquals(this.m_Asset, value))
				{
					// a new asset: the graph of the old one ends
					if(this.m_GraphValid)
					{
						this.Stop();
					}
					this.m_Asset = value;
				}
			}
		}

		public bool playOnAwake
		{
			get { return this.m_PlayOnAwake; }
			set { this.m_PlayOnAwake = value; }
		}

		public DirectorWrapMode extrapolationMode
		{
			get { return this.m_WrapMode; }
			set { this.m_WrapMode = value; }
		}

		public DirectorUpdateMode timeUpdateMode
		{
			get { return this.m_UpdateMode; }
			set { this.m_UpdateMode = value; }
		}

		public PlayState state
		{
			get { return this.m_State; }
		}

		// the asset's duration in seconds
		public double duration
		{
			get { return (object)this.m_Asset != null ? this.m_Asset.duration : 0.0; }
		}

		// where playing starts
		public double initialTime
		{
			get { return this.m_InitialTime; }
			set { this.m_InitialTime = value; }
		}

		public double time
		{
			get { return this.m_Time; }
			set { this.m_Time = value; }
		}

		public void Play()
		{
			if((object)this.m_Asset == null)
			{
				return;
			}
			if(!this.m_GraphValid)
			{
				this.m_GraphValid = true;
				this.m_Time = this.m_InitialTime;
			}
			this.m_State = PlayState.Playing;
			if(this.played != null)
			{
				this.played(this);
			}
		}

		public void Play(PlayableAsset asset)
		{
			this.playableAsset = asset;
			this.Play();
		}

		public void Play(PlayableAsset asset, DirectorWrapMode mode)
		{
			this.extrapolationMode = mode;
			this.Play(asset);
		}

		public void Pause()
		{
			if(this.m_State != PlayState.Playing)
			{
				return;
			}
			this.m_State = PlayState.Paused;
			if(this.paused != null)
			{
				this.paused(this);
			}
		}

		public void Resume()
		{
			if(this.m_GraphValid && this.m_State == PlayState.Paused)
			{
				this.m_State = PlayState.Playing;
				if(this.played != null)
				{
					this.played(this);
				}
			}
		}

		// the graph ends; time goes back to the initial time
		public void Stop()
		{
			bool wasValid = this.m_GraphValid;
			this.m_GraphValid = false;
			this.m_State = PlayState.Paused;
			this.m_Time = this.m_InitialTime;
			if(wasValid && this.stopped != null)
			{
				this.stopped(this);
			}
		}

		// nothing to evaluate: the time stays as set
		public void Evaluate()
		{
		}

		private void OnEnable()
		{
			if(this.m_PlayOnAwake && (object)this.m_Asset != null && this.m_State != PlayState.Playing)
			{
				this.Play();
			}
		}

		private void OnDisable()
		{
			this.Stop();
		}

		// one media frame: game time (scaled), or unscaled for UnscaledGameTime and DSPClock; Manual waits for the code
		internal void Advance()
		{
			if(this.m_State != PlayState.Playing || this.m_UpdateMode == DirectorUpdateMode.Manual)
			{
				return;
			}
			float deltaTime = this.m_UpdateMode == DirectorUpdateMode.GameTime ? Time.deltaTime : Time.unscaledDeltaTime;
			this.m_Time += deltaTime;
			double length = this.duration;
			if(this.m_Time < length)
			{
				return;
			}
			switch(this.m_WrapMode)
			{
				case DirectorWrapMode.Loop:
					this.m_Time = length > 0.0 ? this.m_Time % length : 0.0;
					break;
				case DirectorWrapMode.None:
					this.Stop();
					break;
				default:
					this.m_Time = length;
					break;
			}
		}
	}
}
