// Stand-ins for Unity's AudioMixer, AudioMixerGroup and AudioMixerSnapshot (UnityEngine.Audio): a blank mixer exposes every parameter the data names (kept by SetFloat, read by GetFloat) and has a snapshot for every name it is asked for.
using System;
using System.Collections.Generic;

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		private AudioMixerGroup m_Output;
		private Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		private List<AudioMixerSnapshot> m_Snapshots = new List<AudioMixerSnapshot>();
		// the snapshot last transitioned to, and the weights of the last blend
		private AudioMixerSnapshot m_Current;
		private float[] m_Weights = new float[0];

		public AudioMixer()
		{
		}

		// the group this mixer's output goes to (null: the audio listener)
		public AudioMixerGroup outputAudioMixerGroup
		{
			get { return this.m_Output; }
			set { this.m_Output = value; }
		}

		public bool SetFloat(string name, float value)
		{
			if(string.IsNullOrEmpty(name))
			{
				return false;
			}
			this.m_Floats[name] = value;
			return true;
		}

		// an exposed parameter not set yet has its snapshot value, 0
		public bool GetFloat(string name, out float value)
		{
			value = 0f;
			if(string.IsNullOrEmpty(name))
			{
				return false;
			}
			this.m_Floats.TryGetValue(name, out value);
			return true;
		}

		// back to the snapshot value
		public bool ClearFloat(string name)
		{
			if(string.IsNullOrEmpty(name))
			{
				return false;
			}
			this.m_Floats.Remove(name);
			return true;
		}

		public AudioMixerSnapshot FindSnapshot(string name)
		{
			if(string.IsNullOrEmpty(name))
			{
				return null;
			}
			for(int i = 0; i < this.m_Snapshots.Count; i++)
			{
				if(this.m_Snapshots[i].name == name)
				{
					return this.m_Snapshots[i];
				}
			}
			AudioMixerSnapshot snapshot = new AudioMixerSnapshot();
			snapshot.name = name;
			snapshot.m_Mixer = this;
			this.m_Snapshots.Add(snapshot);
			return snapshot;
		}

		// the blend ends on the snapshot with the highest weight
		public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach)
		{
			if(snapshots == null || weights == null || snapshots.Length != weights.Length)
			{
				throw new ArgumentException("snapshots and weights must be arrays of the same length");
			}
			int best = -1;
			for(int i = 0; i < snapshots.Length; i++)
			{
				if((object)snapshots[i] != null && (best < 0 || weights[i] > weights[best]))
				{
					best = i;
				}
			}
			this.m_Weights = (float[])weights.Clone();
			if(best >= 0)
			{
				this.m_Current = snapshots[best];
			}
		}

		internal void SetCurrentSnapshot(AudioMixerSnapshot snapshot)
		{
			this.m_Current = snapshot;
			this.m_Weights = new float[] { 1f };
		}
	}

	public class AudioMixerGroup : Object
	{
		private AudioMixer m_Mixer;

		public AudioMixerGroup()
		{
		}

		public AudioMixer audioMixer
		{
			get { return this.m_Mixer; }
		}
	}

	public class AudioMixerSnapshot : Object
	{
		internal AudioMixer m_Mixer;

		public AudioMixerSnapshot()
		{
		}

		public AudioMixer audioMixer
		{
			get { return this.m_Mixer; }
		}

		public void TransitionTo(float timeToReach)
		{
			if((object)this.m_Mixer != null)
			{
				this.m_Mixer.SetCurrentSnapshot(this);
			}
		}
	}
}
