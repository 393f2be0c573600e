// Stand-in for Unity's Random (UnityEngine): seedable random values over System.Random, written from the project's calls.
using System;

namespace UnityEngine
{
	public static class Random
	{
		private static System.Random generator = new System.Random();

		public static void InitState(int seed)
		{
			generator = new System.Random(seed);
		}

		// 0..1, both ends included
		public static float value
		{
			get { return (float)(generator.Next(0, 0x1000001) / (double)0x1000000); }
		}

		// min..max, both ends included
		public static float Range(float minInclusive, float maxInclusive)
		{
			return minInclusive + (maxInclusive - minInclusive) * value;
		}

		// min included, max excluded; min itself when both are equal; in (max, min] when max is below min
		public static int Range(int minInclusive, int maxExclusive)
		{
			if(minInclusive == maxExclusive)
			{
				return minInclusive;
			}
			if(minInclusive < maxExclusive)
			{
				return (int)(minInclusive + (long)(generator.NextDouble() * ((long)maxExclusive - minInclusive)));
			}
			return (int)(maxExclusive + 1 + (long)(generator.NextDouble() * ((long)minInclusive - maxExclusive)));
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				while(true)
				{
					Vector2 v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
					if(v.sqrMagnitude <= 1f)
					{
						return v;
					}
				}
			}
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				while(true)
				{
					Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if(v.sqrMagnitude <= 1f)
					{
						return v;
					}
				}
			}
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				while(true)
				{
					Vector3 v = insideUnitSphere;
					float sqrMag = v.sqrMagnitude;
					if(sqrMag > 1e-6f)
					{
						return v / (float)Math.Sqrt(sqrMag);
					}
				}
			}
		}

		// random Euler angles: not evenly spread over all rotations
		public static Quaternion rotation
		{
			get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); }
		}

		// evenly spread over all rotations (a point of the 4D unit ball, normalized)
		public static Quaternion rotationUniform
		{
			get
			{
				while(true)
				{
					float x = Range(-1f, 1f);
					float y = Range(-1f, 1f);
					float z = Range(-1f, 1f);
					float w = Range(-1f, 1f);
					float sqrMag = x * x + y * y + z * z + w * w;
					if(sqrMag <= 1f && sqrMag > 1e-6f)
					{
						float mag = (float)Math.Sqrt(sqrMag);
						return new Quaternion(x / mag, y / mag, z / mag, w / mag);
					}
				}
			}
		}
	}
}
