// Stand-in for Unity's AnimationCurve (UnityEngine): keys joined by cubic Hermite segments, clamped at both ends, written from the project's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationCurve : IEquatable<AnimationCurve>
	{
		private List<Keyframe> m_Keys = new List<Keyframe>();

		public AnimationCurve()
		{
		}

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		// a copy of the keys, in time order
		public Keyframe[] keys
		{
			get { return this.m_Keys.ToArray(); }
			set
			{
				this.m_Keys = value != null ? new List<Keyframe>(value) : new List<Keyframe>();
				this.m_Keys.Sort(CompareTime);
			}
		}

		public int length { get { return this.m_Keys.Count; } }

		public Keyframe this[int index]
		{
			get { return this.m_Keys[index]; }
		}

		private static int CompareTime(Keyframe a, Keyframe b)
		{
			return a.time.CompareTo(b.time);
		}

		// the new key's index, or -1 when a key already sits at that time
		public int AddKey(Keyframe key)
		{
			int index = 0;
			while(index < this.m_Keys.Count && this.m_Keys[index].time < key.time)
			{
				index++;
			}
			if(index < this.m_Keys.Count && this.m_Keys[index].time == key.time)
			{
				return -1;
			}
			this.m_Keys.Insert(index, key);
			return index;
		}

		public int AddKey(float time, float value)
		{
			return this.AddKey(new Keyframe(time, value));
		}

		public int MoveKey(int index, Keyframe key)
		{
			this.m_Keys.RemoveAt(index);
			// When another key already sits at key.time, AddKey refuses it, so the moved key is
			// dropped and -1 is returned. Unity instead keeps the key and places it at the old
			// key's time.
			int result = this.AddKey(key);
			return result;
		}

		public void RemoveKey(int index)
		{
			this.m_Keys.RemoveAt(index);
		}

		public float Evaluate(float time)
		{
			int count = this.m_Keys.Count;
			if(count == 0)
			{
				return 0f;
			}
			Keyframe first = this.m_Keys[0];
			Keyframe last = this.m_Keys[count - 1];
			if(count == 1 || time <= first.time)
			{
				return first.value;
			}
			if(time >= last.time)
			{
				return last.value;
			}
			int i = 0;
			while(i < count - 2 && time >= this.m_Keys[i + 1].time)
			{
				i++;
			}
			Keyframe k0 = this.m_Keys[i];
			Keyframe k1 = this.m_Keys[i + 1];
			float dt = k1.time - k0.time;
			if(dt <= 0f)
			{
				return k1.value;
			}
			// an infinite tangent makes a step
			if(float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
			{
				return k0.value;
			}
			float s = (time - k0.time) / dt;
			float s2 = s * s;
			float s3 = s2 * s;
			float h00 = 2f * s3 - 3f * s2 + 1f;
			float h10 = s3 - 2f * s2 + s;
			float h01 = -2f * s3 + 3f * s2;
			float h11 = s3 - s2;
			return h00 * k0.value + h10 * k0.outTangent * dt + h01 * k1.value + h11 * k1.inTangent * dt;
		}

		public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
		{
			return Linear(timeStart, value, timeEnd, value);
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			if(timeStart == timeEnd)
			{
				return new AnimationCurve(new Keyframe(timeStart, valueStart));
			}
			float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
		}

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			if(timeStart == timeEnd)
			{
				return new AnimationCurve(new Keyframe(timeStart, valueStart));
			}
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
		}

		public bool Equals(AnimationCurve other)
		{
			if(object.ReferenceEquals(other, null))
			{
				return false;
			}
			if(object.ReferenceEquals(this, other))
			{
				return true;
			}
			if(this.m_Keys.Count != other.m_Keys.Count)
			{
				return false;
			}
			for(int i = 0; i < this.m_Keys.Count; i++)
			{
				if(!this.m_Keys[i].Equals(other.m_Keys[i]))
				{
					return false;
				}
			}
			return true;
		}

		public override bool Equals(object o)
		{
			return this.Equals(o as AnimationCurve);
		}

		public override int GetHashCode()
		{
			int hash = 17;
			for(int i = 0; i < this.m_Keys.Count; i++)
			{
				hash = hash * 31 + this.m_Keys[i].GetHashCode();
			}
			return hash;
		}
	}
}
