// Stand-in for Unity's AnimationState (UnityEngine): one clip's playback in a legacy Animation (enabled, time, speed, weight, wrap mode, layer, blend mode, mixing transforms), advanced by the media frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationState : TrackedReference
	{
		internal Animation m_Animation;
		internal AnimationClip m_Clip;
		internal string m_Name;
		internal bool m_Enabled;
		internal float m_Weight;
		internal float m_Time;
		internal float m_Speed = 1f;
		internal WrapMode m_WrapMode = WrapMode.Default;
		internal int m_Layer;
		internal AnimationBlendMode m_BlendMode = AnimationBlendMode.Blend;
		internal readonly List<Transform> m_Mixing = new List<Transform>();

		// weight fading (CrossFade, Blend): weight per second towards the target; stopping once faded out
		internal float m_FadeTarget;
		internal float m_FadeSpeed;
		internal bool m_StopWhenFaded;

		// a copy made by PlayQueued/CrossFadeQueued: waits for the layer's other states to end, is removed when it ends
		internal bool m_QueuedClone;
		internal bool m_QueuePending;
		internal float m_QueueFade;
		internal PlayMode m_QueuePlayMode;

		internal AnimationState(Animation animation, AnimationClip clip, string name)
		{
			this.m_Animation = animation;
			this.m_Clip = clip;
			this.m_Name = name;
		}

		public bool enabled
		{
			get { return this.m_Enabled; }
			set
			{
				this.m_Enabled = value;
				if(value && this.m_Weight <= 0f && this.m_FadeSpeed <= 0f)
				{
					this.m_Weight = 1f;
				}
			}
		}

		public float weight
		{
			get { return this.m_Weight; }
			set
			{
				this.m_Weight = value;
				this.m_FadeSpeed = 0f;
			}
		}

		// the state's own wrap mode, else its clip's
		public WrapMode wrapMode
		{
			get { return this.m_WrapMode != WrapMode.Default || (object)this.m_Clip == null ? this.m_WrapMode : this.m_Clip.wrapMode; }
			set { this.m_WrapMode = value; }
		}

		// seconds played; keeps counting past the length while looping
		public float time
		{
			get { return this.m_Time; }
			set { this.m_Time = value; }
		}

		public float normalizedTime
		{
			get { return this.length > 0f ? this.m_Time / this.length : 0f; }
			set { this.m_Time = value * this.length; }
		}

		public float speed
		{
			get { return this.m_Speed; }
			set { this.m_Speed = value; }
		}

		public float normalizedSpeed
		{
			get { return this.length > 0f ? this.m_Speed / this.length : 0f; }
			set { this.m_Speed = value * this.length; }
		}

		public float length
		{
			get { return (object)this.m_Clip != null ? this.m_Clip.length : 0f; }
		}

		public int layer
		{
			get { return this.m_Layer; }
			set { this.m_Layer = value; }
		}

		public AnimationClip clip
		{
			get { return this.m_Clip; }
		}

		public string name
		{
			get { return this.m_Name; }
			set { this.m_Name = value; }
		}

		public AnimationBlendMode blendMode
		{
			get { return this.m_BlendMode; }
			set { this.m_BlendMode = value; }
		}

		public void AddMixingTransform(Transform mix)
		{
			this.AddMixingTransform(mix, true);
		}

		// the transform (and with recursive its children) that this state animates
		public void AddMixingTransform(Transform mix, bool recursive)
		{
			if((object)mix == null)
			{
				return;
			}
			if(!this.m_Mixing.Contains(mix))
			{
				this.m_Mixing.Add(mix);
			}
			if(recursive)
			{
				for(int i = 0; i < mix.childCount; i++)
				{
					this.AddMixingTransform(mix.GetChild(i), true);
				}
			}
		}

		public void RemoveMixingTransform(Transform mix)
		{
			this.m_Mixing.Remove(mix);
		}

		internal void Start(float fadeLength, bool fadeIn)
		{
			this.m_Enabled = true;
			this.m_StopWhenFaded = false;
			if(fadeIn && fadeLength > 0f)
			{
				this.FadeTo(1f, fadeLength, false);
			}
			else
			{
				this.m_Weight = 1f;
				this.m_FadeSpeed = 0f;
			}
		}

		internal void FadeTo(float target, float fadeLength, bool stopWhenFaded)
		{
			this.m_FadeTarget = target;
			this.m_StopWhenFaded = stopWhenFaded;
			if(fadeLength <= 0f)
			{
				this.m_Weight = target;
				this.m_FadeSpeed = 0f;
				if(stopWhenFaded && target <= 0f)
				{
					this.StopAndRewind();
				}
			}
			else
			{
				this.m_FadeSpeed = Mathf.Max(Mathf.Abs(target - this.m_Weight), 0.0001f) / fadeLength;
			}
		}

		internal void StopAndRewind()
		{
			this.m_Enabled = false;
			this.m_Time = 0f;
			this.m_FadeSpeed = 0f;
			this.m_StopWhenFaded = false;
		}

		// one frame; false when the state has stopped by itself (ended or faded out)
		internal bool Advance(float deltaTime, WrapMode animationWrapMode)
		{
			if(this.m_FadeSpeed > 0f)
			{
				this.m_Weight = Mathf.MoveTowards(this.m_Weight, this.m_FadeTarget, this.m_FadeSpeed * deltaTime);
				if(this.m_Weight == this.m_FadeTarget)
				{
					this.m_FadeSpeed = 0f;
					if(this.m_StopWhenFaded && this.m_FadeTarget <= 0f)
					{
						this.StopAndRewind();
						return false;
					}
				}
			}
			this.m_Time += deltaTime * this.m_Speed;
			WrapMode wrap = this.wrapMode;
			if(wrap == WrapMode.Default)
			{
				wrap = animationWrapMode;
			}
			if(wrap == WrapMode.Loop || wrap == WrapMode.PingPong || wrap == WrapMode.ClampForever)
			{
				return true;
			}
			float length = this.length;
			if((this.m_Speed >= 0f && this.m_Time >= length) || (this.m_Speed < 0f && this.m_Time <= 0f))
			{
				this.StopAndRewind();
				return false;
			}
			return true;
		}
	}
}
