// Stand-in for Unity's legacy Animation (UnityEngine): clips by name as AnimationStates that Play, CrossFade, Blend, queue, stop and rewind; the media frame advances their time and weight fades (no curves are applied).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Animation : Behaviour, IEnumerable
	{
		internal static readonly MediaList<Animation> s_All = new MediaList<Animation>();

		// the clips and their names, as a Unity Animation serializes them (Instantiate copies these)
		internal sealed class ClipEntry
		{
			internal AnimationClip clip;
			internal string name;
		}

		private AnimationClip m_Clip;
		private List<ClipEntry> m_Clips = new List<ClipEntry>();
		private bool m_PlayAutomatically = true;
		private WrapMode m_WrapMode = WrapMode.Default;
		private AnimationCullingType m_CullingType = AnimationCullingType.AlwaysAnimate;
		private bool m_AnimatePhysics;

		// the states made from the clips at first use: not copied by Instantiate
		[NonSerialized]
		private List<AnimationState> m_States;

		public Animation()
		{
			s_All.Add(this);
		}

		// the default clip, played by Play()
		public AnimationClip clip
		{
			get { return this.m_Clip; }
			set
			{
				this.m_Clip = value;
				if((object)value != null && this.FindByClip(value) == null)
				{
					this.AddClip(value, value.name);
				}
			}
		}

		public bool playAutomatically
		{
			get { return this.m_PlayAutomatically; }
			set { this.m_PlayAutomatically = value; }
		}

		public WrapMode wrapMode
		{
			get { return this.m_WrapMode; }
			set { this.m_WrapMode = value; }
		}

		public AnimationCullingType cullingType
		{
			get { return this.m_CullingType; }
			set { this.m_CullingType = value; }
		}

		public bool animatePhysics
		{
			get { return this.m_AnimatePhysics; }
			set { this.m_AnimatePhysics = value; }
		}

		public bool isPlaying
		{
			get
			{
				List<AnimationState> states = this.States;
				for(int i = 0; i < states.Count; i++)
				{
					if(states[i].m_Enabled)
					{
						return true;
					}
				}
				return false;
			}
		}

		// the state of the clip added under this name, null if there is none
		public AnimationState this[string name]
		{
			get { return this.Find(name); }
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			if((object)clip == null || newName == null)
			{
				Debug.LogError("AddClip: clip and name must not be null.");
				return;
			}
			this.RemoveClip(newName);
			ClipEntry entry = new ClipEntry();
			entry.clip = clip;
			entry.name = newName;
			this.m_Clips.Add(entry);
			this.States.Add(new AnimationState(this, clip, newName));
		}

		public void RemoveClip(AnimationClip clip)
		{
			this.m_Clips.RemoveAll(delegate(ClipEntry entry) { return object.ReferenceEquals(entry.clip, clip); });
			this.States.RemoveAll(delegate(AnimationState state) { return object.ReferenceEquals(state.m_Clip, clip); });
		}

		public void RemoveClip(string clipName)
		{
			this.m_Clips.RemoveAll(delegate(ClipEntry entry) { return entry.name == clipName; });
			this.States.RemoveAll(delegate(AnimationState state) { return !state.m_QueuedClone && state.m_Name == clipName; });
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState state = this.Find(name);
			return state != null ? state.m_Clip : null;
		}

		public int GetClipCount()
		{
			return this.m_Clips.Count;
		}

		public bool Play()
		{
			return this.Play(PlayMode.StopSameLayer);
		}

		public bool Play(PlayMode mode)
		{
			return (object)this.m_Clip != null && this.Play(this.DefaultName(), mode);
		}

		public bool Play(string animation)
		{
			return this.Play(animation, PlayMode.StopSameLayer);
		}

		// plays the state at full weight and stops the others of its layer (or all); a playing state is not rewound
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState state = this.Find(animation);
			if(state == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			this.PlayState(state, mode);
			return true;
		}

		public void CrossFade(string animation)
		{
			this.CrossFade(animation, 0.3f, PlayMode.StopSameLayer);
		}

		public void CrossFade(string animation, float fadeLength)
		{
			this.CrossFade(animation, fadeLength, PlayMode.StopSameLayer);
		}

		// fades the state in and the others of its layer (or all) out over fadeLength seconds
		public void CrossFade(string animation, float fadeLength, PlayMode mode)
		{
			AnimationState state = this.Find(animation);
			if(state == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return;
			}
			this.CrossFadeState(state, fadeLength, mode);
		}

		public void Blend(string animation)
		{
			this.Blend(animation, 1f, 0.3f);
		}

		public void Blend(string animation, float targetWeight)
		{
			this.Blend(animation, targetWeight, 0.3f);
		}

		// fades the state's weight towards targetWeight without touching the others
		public void Blend(string animation, float targetWeight, float fadeLength)
		{
			AnimationState state = this.Find(animation);
			if(state == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return;
			}
			if(!state.m_Enabled)
			{
				state.m_Enabled = true;
				state.m_Weight = 0f;
			}
			state.FadeTo(targetWeight, fadeLength, false);
		}

		public AnimationState PlayQueued(string animation)
		{
			return this.Queue(animation, 0f, false, QueueMode.CompleteOthers, PlayMode.StopSameLayer);
		}

		public AnimationState PlayQueued(string animation, QueueMode queue)
		{
			return this.Queue(animation, 0f, false, queue, PlayMode.StopSameLayer);
		}

		public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode)
		{
			return this.Queue(animation, 0f, false, queue, mode);
		}

		public AnimationState CrossFadeQueued(string animation)
		{
			return this.Queue(animation, 0.3f, true, QueueMode.CompleteOthers, PlayMode.StopSameLayer);
		}

		public AnimationState CrossFadeQueued(string animation, float fadeLength)
		{
			return this.Queue(animation, fadeLength, true, QueueMode.CompleteOthers, PlayMode.StopSameLayer);
		}

		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue)
		{
			return this.Queue(animation, fadeLength, true, queue, PlayMode.StopSameLayer);
		}

		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue, PlayMode mode)
		{
			return this.Queue(animation, fadeLength, true, queue, mode);
		}

		// stops every state and rewinds it
		public void Stop()
		{
			List<AnimationState> states = this.States;
			for(int i = 0; i < states.Count; i++)
			{
				states[i].StopAndRewind();
			}
			states.RemoveAll(delegate(AnimationState state) { return state.m_QueuedClone; });
		}

		public void Stop(string name)
		{
			List<AnimationState> states = this.States;
			for(int i = 0; i < states.Count; i++)
			{
				if(states[i].m_Name == name)
				{
					states[i].StopAndRewind();
				}
			}
		}

		public void Rewind()
		{
			List<AnimationState> states = this.States;
			for(int i = 0; i < states.Count; i++)
			{
				states[i].m_Time = 0f;
			}
		}

		public void Rewind(string name)
		{
			AnimationState state = this.Find(name);
			if(state != null)
			{
				state.m_Time = 0f;
			}
		}

		// no curves are kept, so sampling changes nothing
		public void Sample()
		{
		}

		// true while the named state, or a queued copy of it, plays
		public bool IsPlaying(string name)
		{
			List<AnimationState> states = this.States;
			string queuedName = name + " - Queued Clone";
			for(int i = 0; i < states.Count; i++)
			{
				if(states[i].m_Enabled && (states[i].m_Name == name || states[i].m_Name == queuedName))
				{
					return true;
				}
			}
			return false;
		}

		public IEnumerator GetEnumerator()
		{
			return this.States.ToArray().GetEnumerator();
		}

		private void OnEnable()
		{
			if(this.m_PlayAutomatically && (object)this.m_Clip != null && !this.isPlaying)
			{
				this.Play();
			}
		}

		private void OnDisable()
		{
			this.Stop();
		}

		// one media frame on scaled time
		internal void Advance(float deltaTime)
		{
			// Every state advances whatever cullingType and animatePhysics say, and no animation
			// events are sent because clips hold none; Unity can skip unseen objects with
			// BasedOnRenderers and steps in the physics loop with animatePhysics.
			List<AnimationState> states = this.States;
			AnimationState[] current = states.ToArray();
			for(int i = 0; i < current.Length; i++)
			{
				AnimationState state = current[i];
				if(state.m_QueuePending)
				{
					if(this.LayerBusy(state.m_Layer, state))
					{
						continue;
					}
					state.m_QueuePending = false;
					this.StartQueued(state);
				}
				if(state.m_Enabled && !state.Advance(deltaTime, this.m_WrapMode) && state.m_QueuedClone)
				{
					states.Remove(state);
				}
			}
		}


		/*
		============================================================================
		States
		============================================================================
		*/
		private List<AnimationState> States
		{
			get
			{
				if(this.m_States == null)
				{
					this.m_States = new List<AnimationState>();
					for(int i = 0; i < this.m_Clips.Count; i++)
					{
						this.m_States.Add(new AnimationState(this, this.m_Clips[i].clip, this.m_Clips[i].name));
					}
				}
				return this.m_States;
			}
		}

		private AnimationState Find(string name)
		{
			List<AnimationState> states = this.States;
			for(int i = 0; i < states.Count; i++)
			{
				if(!states[i].m_QueuedClone && states[i].m_Name == name)
				{
					return states[i];
				}
			}
			return null;
		}

		private AnimationState FindByClip(AnimationClip clip)
		{
			List<AnimationState> states = this.States;
			for(int i = 0; i < states.Count; i++)
			{
				if(!states[i].m_QueuedClone && object.ReferenceEquals(states[i].m_Clip, clip))
				{
					return states[i];
				}
			}
			return null;
		}

		private string DefaultName()
		{
			AnimationState state = this.FindByClip(this.m_Clip);
			return state != null ? state.m_Name : this.m_Clip.name;
		}

		private void StopOthers(AnimationState keep, PlayMode mode, float fadeLength)
		{
			List<AnimationState> states = this.States;
			for(int i = 0; i < states.Count; i++)
			{
				AnimationState other = states[i];
				if(!object.ReferenceEquals(other, keep) && other.m_Enabled &&
					(mode == PlayMode.StopAll || other.m_Layer == keep.m_Layer))
				{
					if(fadeLength > 0f)
					{
						other.FadeTo(0f, fadeLength, true);
					}
					else
					{
						other.StopAndRewind();
					}
				}
			}
			if(fadeLength <= 0f)
			{
				states.RemoveAll(delegate(AnimationState state) { return state.m_QueuedClone && !state.m_Enabled && !state.m_QueuePending; });
			}
		}

		private void PlayState(AnimationState state, PlayMode mode)
		{
			this.StopOthers(state, mode, 0f);
			state.Start(0f, false);
		}

		private void CrossFadeState(AnimationState state, float fadeLength, PlayMode mode)
		{
			if(fadeLength <= 0f)
			{
				this.PlayState(state, mode);
				return;
			}
			this.StopOthers(state, mode, fadeLength);
			if(!state.m_Enabled)
			{
				state.m_Weight = 0f;
			}
			state.Start(fadeLength, true);
		}

		private AnimationState Queue(string animation, float fadeLength, bool crossFade, QueueMode queue, PlayMode mode)
		{
			AnimationState source = this.Find(animation);
			if(source == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return null;
			}
			AnimationState clone = new AnimationState(this, source.m_Clip, animation + " - Queued Clone");
			clone.m_Speed = source.m_Speed;
			clone.m_WrapMode = source.m_WrapMode;
			clone.m_Layer = source.m_Layer;
			clone.m_BlendMode = source.m_BlendMode;
			clone.m_QueuedClone = true;
			clone.m_QueueFade = crossFade ? fadeLength : 0f;
			clone.m_QueuePlayMode = mode;
			this.States.Add(clone);
			if(queue == QueueMode.PlayNow)
			{
				this.StartQueued(clone);
			}
			else
			{
				clone.m_QueuePending = true;
			}
			return clone;
		}

		private void StartQueued(AnimationState clone)
		{
			if(clone.m_QueueFade > 0f)
			{
				this.CrossFadeState(clone, clone.m_QueueFade, clone.m_QueuePlayMode);
			}
			else
			{
				this.PlayState(clone, clone.m_QueuePlayMode);
			}
		}

		// another state of the layer still plays (queued copies waiting their turn don't count)
		private bool LayerBusy(int layer, AnimationState except)
		{
			List<AnimationState> states = this.States;
			for(int i = 0; i < states.Count; i++)
			{
				AnimationState other = states[i];
				if(!object.ReferenceEquals(other, except) && other.m_Enabled && other.m_Layer == layer)
				{
					return true;
				}
			}
			return false;
		}
	}
}
