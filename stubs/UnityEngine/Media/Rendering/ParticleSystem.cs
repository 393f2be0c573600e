// Stand-ins for Unity's ParticleSystem (UnityEngine) with its main and emission modules: plays, pauses, stops and clears; the media frame emits particles at the emission rate for the duration (looping or not) and ages them out after their start lifetime (nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		internal static readonly MediaList<ParticleSystem> s_All = new MediaList<ParticleSystem>();

		// a value of a module: a constant here
		public struct MinMaxCurve
		{
			/// <summary>
			/// Only a constant is kept, so setting startLifetime, startSpeed, startSize or
			/// rateOverTime stores just this one number; Unity's MinMaxCurve can also hold curves
			/// or a random range between two values, with a mode choosing among them.
			/// </summary>
			private float m_Constant;

			public MinMaxCurve(float constant)
			{
				this.m_Constant = constant;
			}

			public float constant
			{
				get { return this.m_Constant; }
				set { this.m_Constant = value; }
			}

			public static implicit operator MinMaxCurve(float constant)
			{
				return new MinMaxCurve(constant);
			}
		}

		public struct MainModule
		{
			private readonly ParticleSystem m_System;

			internal MainModule(ParticleSystem system)
			{
				this.m_System = system;
			}

			public float duration
			{
				get { return this.m_System.m_Duration; }
				set { this.m_System.m_Duration = Math.Max(0.05f, value); }
			}

			public bool loop
			{
				get { return this.m_System.m_Loop; }
				set { this.m_System.m_Loop = value; }
			}

			public MinMaxCurve startLifetime
			{
				get { return this.m_System.m_StartLifetime; }
				set { this.m_System.m_StartLifetime = value.constant; }
			}

			public MinMaxCurve startSpeed
			{
				get { return this.m_System.m_StartSpeed; }
				set { this.m_System.m_StartSpeed = value.constant; }
			}

			public MinMaxCurve startSize
			{
				get { return this.m_System.m_StartSize; }
				set { this.m_System.m_StartSize = value.constant; }
			}

			public int maxParticles
			{
				get { return this.m_System.m_MaxParticles; }
				set { this.m_System.m_MaxParticles = Math.Max(0, value); }
			}

			public bool playOnAwake
			{
				get { return this.m_System.m_PlayOnAwake; }
				set { this.m_System.m_PlayOnAwake = value; }
			}

			public float simulationSpeed
			{
				get { return this.m_System.m_SimulationSpeed; }
				set { this.m_System.m_SimulationSpeed = value; }
			}

			public bool useUnscaledTime
			{
				get { return this.m_System.m_UseUnscaledTime; }
				set { this.m_System.m_UseUnscaledTime = value; }
			}
		}

		public struct EmissionModule
		{
			private readonly ParticleSystem m_System;

			internal EmissionModule(ParticleSystem system)
			{
				this.m_System = system;
			}

			public bool enabled
			{
				get { return this.m_System.m_EmissionEnabled; }
				set { this.m_System.m_EmissionEnabled = value; }
			}

			// particles per second
			public MinMaxCurve rateOverTime
			{
				get { return this.m_System.m_Rate; }
				set { this.m_System.m_Rate = value.constant; }
			}
		}

		private float m_Duration = 5f;
		private bool m_Loop = true;
		private float m_StartLifetime = 5f;
		private float m_StartSpeed = 5f;
		private float m_StartSize = 1f;
		private int m_MaxParticles = 1000;
		private bool m_PlayOnAwake = true;
		private float m_SimulationSpeed = 1f;
		private bool m_UseUnscaledTime;
		private bool m_EmissionEnabled = true;
		private float m_Rate = 10f;

		// playback: not copied by Instantiate
		[NonSerialized]
		private bool m_Playing;
		[NonSerialized]
		private bool m_Paused;
		[NonSerialized]
		private bool m_Emitting;
		[NonSerialized]
		private float m_Time;
		[NonSerialized]
		private float m_EmitCarry;
		// the age and lifetime of each living particle
		[NonSerialized]
		private List<Vector2> m_Particles = new List<Vector2>();

		public ParticleSystem()
		{
			s_All.Add(this);
		}

		public MainModule main
		{
			get { return new MainModule(this); }
		}

		public EmissionModule emission
		{
			get { return new EmissionModule(this); }
		}

		public bool isPlaying
		{
			get { return this.m_Playing && !this.m_Paused; }
		}

		public bool isPaused
		{
			get { return this.m_Paused; }
		}

		public bool isStopped
		{
			get { return !this.m_Playing && !this.m_Paused; }
		}

		public bool isEmitting
		{
			get { return this.m_Emitting && !this.m_Paused; }
		}

		// seconds into the duration
		public float time
		{
			get { return this.m_Time; }
			set { this.m_Time = Math.Max(0f, value); }
		}

		public int particleCount
		{
			get { return this.m_Particles.Count; }
		}

		public void Play()
		{
			this.Play(true);
		}

		// resumes when paused, else starts the duration from 0
		public void Play(bool withChildren)
		{
			this.ForEach(withChildren, delegate(ParticleSystem system)
			{
				if(!system.m_Paused && !system.m_Playing)
				{
					system.m_Time = 0f;
					system.m_EmitCarry = 0f;
				}
				system.m_Paused = false;
				system.m_Playing = true;
				system.m_Emitting = true;
			});
		}

		public void Stop()
		{
			this.Stop(true);
		}

		// stops emitting; living particles age out
		public void Stop(bool withChildren)
		{
			this.ForEach(withChildren, delegate(ParticleSystem system)
			{
				system.m_Playing = false;
				system.m_Paused = false;
				system.m_Emitting = false;
				system.m_Time = 0f;
			});
		}

		public void Pause()
		{
			this.Pause(true);
		}

		public void Pause(bool withChildren)
		{
			this.ForEach(withChildren, delegate(ParticleSystem system)
			{
				system.m_Paused = true;
			});
		}

		public void Clear()
		{
			this.Clear(true);
		}

		public void Clear(bool withChildren)
		{
			this.ForEach(withChildren, delegate(ParticleSystem system)
			{
				system.m_Particles.Clear();
			});
		}

		public bool IsAlive()
		{
			return this.IsAlive(true);
		}

		// still emitting or with living particles
		public bool IsAlive(bool withChildren)
		{
			bool alive = false;
			this.ForEach(withChildren, delegate(ParticleSystem system)
			{
				alive |= system.m_Emitting || system.m_Particles.Count > 0;
			});
			return alive;
		}

		public void Emit(int count)
		{
			for(int i = 0; i < count && this.m_Particles.Count < this.m_MaxParticles; i++)
			{
				// Each particle here is only an age and a lifetime; Unity's emitted particles also
				// get a position, velocity, size and color from the modules.
				this.m_Particles.Add(new Vector2(0f, this.m_StartLifetime));
			}
		}

		private void OnEnable()
		{
			if(this.m_PlayOnAwake)
			{
				this.Play(false);
			}
		}

		private void ForEach(bool withChildren, Action<ParticleSystem> action)
		{
			if(withChildren && (object)this.gameObject != null)
			{
				ParticleSystem[] systems = this.GetComponentsInChildren<ParticleSystem>(true);
				for(int i = 0; i < systems.Length; i++)
				{
					action(systems[i]);
				}
			}
			else
			{
				action(this);
			}
		}

		// one media frame: particles age, emission follows the rate until the duration ends (again when looping)
		internal void Advance()
		{
			if(this.m_Paused)
			{
				return;
			}
			// Particles in this stub only age and die: startSpeed and startSize are stored but
			// never applied, while Unity moves and sizes each particle. Emission follows
			// rateOverTime alone, with no start delay, prewarm or bursts as Unity has.
			float deltaTime = (this.m_UseUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * this.m_SimulationSpeed;
			for(int i = this.m_Particles.Count - 1; i >= 0; i--)
			{
				Vector2 particle = this.m_Particles[i];
				particle.x += deltaTime;
				if(particle.x >= particle.y)
				{
					this.m_Particles.RemoveAt(i);
				}
				else
				{
					this.m_Particles[i] = particle;
				}
			}
			if(!this.m_Emitting)
			{
				if(this.m_Playing && this.m_Particles.Count == 0)
				{
					this.m_Playing = false;
				}
				return;
			}
			float step = deltaTime;
			if(!this.m_Loop && this.m_Time + step > this.m_Duration)
			{
				step = Math.Max(0f, this.m_Duration - this.m_Time);
			}
			this.m_Time += deltaTime;
			if(this.m_EmissionEnabled)
			{
				this.m_EmitCarry += this.m_Rate * step;
				int count = (int)this.m_EmitCarry;
				this.m_EmitCarry -= count;
				this.Emit(count);
			}
			if(this.m_Time >= this.m_Duration)
			{
				if(this.m_Loop)
				{
					this.m_Time = Mathf.Repeat(this.m_Time, this.m_Duration);
				}
				else
				{
					this.m_Time = this.m_Duration;
					this.m_Emitting = false;
					if(this.m_Particles.Count == 0)
					{
						this.m_Playing = false;
					}
				}
			}
		}
	}
}
