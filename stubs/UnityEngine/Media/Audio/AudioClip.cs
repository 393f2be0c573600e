// Stand-in for Unity's AudioClip (UnityEngine): a named clip with samples, frequency and channels, whose length follows from them; no sound data is played.
using System;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		private int m_Samples;
		private int m_Channels = 1;
		private int m_Frequency;

		// a blank clip (what a name in the data resolves to): no samples, length 0
		public AudioClip()
		{
		}

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			if(lengthSamples <= 0)
			{
				throw new ArgumentException("Length of created clip must be larger than 0");
			}
			if(channels <= 0)
			{
				throw new ArgumentException("Number of channels in created clip must be greater than 0");
			}
			if(frequency <= 0)
			{
				throw new ArgumentException("Frequency in created clip must be greater than 0");
			}
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.m_Samples = lengthSamples;
			clip.m_Channels = channels;
			clip.m_Frequency = frequency;
			return clip;
		}

		// seconds: samples / frequency
		public float length
		{
			get { return this.m_Frequency > 0 ? (float)this.m_Samples / this.m_Frequency : 0f; }
		}

		public int samples
		{
			get { return this.m_Samples; }
		}

		public int channels
		{
			get { return this.m_Channels; }
		}

		public int frequency
		{
			get { return this.m_Frequency; }
		}
	}
}
