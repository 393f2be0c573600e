// Stand-in for Unity's Vector3 (UnityEngine): plain math, written from the project's calls.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector3 : IEquatable<Vector3>
	{
		public const float kEpsilon = 0.00001f;
		public const float kEpsilonNormalSqrt = 1e-15f;

		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3(float x, float y)
		{
			this.x = x;
			this.y = y;
			this.z = 0f;
		}

		public float this[int index]
		{
			get
			{
				switch(index)
				{
					case 0: return this.x;
					case 1: return this.y;
					case 2: return this.z;
					default: throw new IndexOutOfRangeException("Invalid Vector3 index!");
				}
			}
			set
			{
				switch(index)
				{
					case 0: this.x = value; break;
					case 1: this.y = value; break;
					case 2: this.z = value; break;
					default: throw new IndexOutOfRangeException("Invalid Vector3 index!");
				}
			}
		}

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
		public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
		public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }
		public static Vector3 positiveInfinity { get { return new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity); } }
		public static Vector3 negativeInfinity { get { return new Vector3(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity); } }

		/// <summary>
		/// Unlike Unity, which sums the squares in float, this stub sums them in double before the
		/// square root. Results can therefore differ in the last bits, and components near float's
		/// limit can give a finite length where Unity's float sum overflows.
		/// </summary>
		public float magnitude { get { return (float)Math.Sqrt((double)this.x * this.x + (double)this.y * this.y + (double)this.z * this.z); } }
		public float sqrMagnitude { get { return this.x * this.x + this.y * this.y + this.z * this.z; } }
		public Vector3 normalized { get { return Vector3.Normalize(this); } }

		public void Set(float newX, float newY, float newZ)
		{
			this.x = newX;
			this.y = newY;
			this.z = newZ;
		}

		public void Normalize()
		{
			this = Vector3.Normalize(this);
		}

		public void Scale(Vector3 scale)
		{
			this.x *= scale.x;
			this.y *= scale.y;
			this.z *= scale.z;
		}

		public static Vector3 Normalize(Vector3 value)
		{
			float mag = value.magnitude;
			if(mag > kEpsilon)
			{
				return value / mag;
			}
			return zero;
		}

		public static float Magnitude(Vector3 vector) { return vector.magnitude; }
		public static float SqrMagnitude(Vector3 vector) { return vector.sqrMagnitude; }

		public static float Dot(Vector3 lhs, Vector3 rhs)
		{
			return lhs.x * rhs.x + lhs.y * rhs.y + lhs.z * rhs.z;
		}

		public static Vector3 Cross(Vector3 lhs, Vector3 rhs)
		{
			return new Vector3(
				lhs.y * rhs.z - lhs.z * rhs.y,
				lhs.z * rhs.x - lhs.x * rhs.z,
				lhs.x * rhs.y - lhs.y * rhs.x);
		}

		public static float Distance(Vector3 a, Vector3 b)
		{
			return (a - b).magnitude;
		}

		public static Vector3 Scale(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		public static Vector3 Min(Vector3 lhs, Vector3 rhs)
		{
			return new Vector3(Math.Min(lhs.x, rhs.x), Math.Min(lhs.y, rhs.y), Math.Min(lhs.z, rhs.z));
		}

		public static Vector3 Max(Vector3 lhs, Vector3 rhs)
		{
			return new Vector3(Math.Max(lhs.x, rhs.x), Math.Max(lhs.y, rhs.y), Math.Max(lhs.z, rhs.z));
		}

		// unsigned angle in degrees
		public static float Angle(Vector3 from, Vector3 to)
		{
			// Unlike Unity, which works these steps in float, this stub forms the product of
			// squared lengths and the clamped cosine in double. Angles between very long, very
			// short or nearly parallel vectors can therefore differ slightly from Unity's.
			double denominator = Math.Sqrt((double)from.sqrMagnitude * to.sqrMagnitude);
			if(denominator < kEpsilonNormalSqrt)
			{
				return 0f;
			}
			double dot = Math.Max(-1.0, Math.Min(1.0, Dot(from, to) / denominator));
			return (float)(Math.Acos(dot) * Mathf.Rad2Deg);
		}

		public static float SignedAngle(Vector3 from, Vector3 to, Vector3 axis)
		{
			float angle = Angle(from, to);
			Vector3 cross = Cross(from, to);
			return Dot(axis, cross) < 0f ? -angle : angle;
		}

		public static Vector3 ClampMagnitude(Vector3 vector, float maxLength)
		{
			float sqrMag = vector.sqrMagnitude;
			if(sqrMag > maxLength * maxLength)
			{
				float mag = (float)Math.Sqrt(sqrMag);
				return vector / mag * maxLength;
			}
			return vector;
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return LerpUnclamped(a, b, Mathf.Clamp01(t));
		}

		public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t)
		{
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 delta = target - current;
			float sqrDist = delta.sqrMagnitude;
			if(sqrDist == 0f || (maxDistanceDelta >= 0f && sqrDist <= maxDistanceDelta * maxDistanceDelta))
			{
				return target;
			}
			float dist = (float)Math.Sqrt(sqrDist);
			return current + delta / dist * maxDistanceDelta;
		}

		public static Vector3 Project(Vector3 vector, Vector3 onNormal)
		{
			float sqrMag = Dot(onNormal, onNormal);
			if(sqrMag < Mathf.Epsilon)
			{
				return zero;
			}
			return onNormal * (Dot(vector, onNormal) / sqrMag);
		}

		public static Vector3 ProjectOnPlane(Vector3 vector, Vector3 planeNormal)
		{
			return vector - Project(vector, planeNormal);
		}

		public static Vector3 Reflect(Vector3 inDirection, Vector3 inNormal)
		{
			float factor = -2f * Dot(inNormal, inDirection);
			return new Vector3(factor * inNormal.x + inDirection.x, factor * inNormal.y + inDirection.y, factor * inNormal.z + inDirection.z);
		}

		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
		{
			return SmoothDamp(current, target, ref currentVelocity, smoothTime, Mathf.Infinity, Time.deltaTime);
		}

		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime, float maxSpeed)
		{
			return SmoothDamp(current, target, ref currentVelocity, smoothTime, maxSpeed, Time.deltaTime);
		}

		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
		{
			smoothTime = Math.Max(0.0001f, smoothTime);
			float omega = 2f / smoothTime;
			float x = omega * deltaTime;
			float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
			Vector3 change = current - target;
			Vector3 originalTo = target;
			float maxChange = maxSpeed * smoothTime;
			float sqrMag = change.sqrMagnitude;
			if(sqrMag > maxChange * maxChange)
			{
				change = change / (float)Math.Sqrt(sqrMag) * maxChange;
			}
			target = current - change;
			Vector3 temp = (currentVelocity + omega * change) * deltaTime;
			currentVelocity = (currentVelocity - omega * temp) * exp;
			Vector3 output = target + (change + temp) * exp;
			// don't overshoot
			if(Dot(originalTo - current, output - originalTo) > 0f)
			{
				output = originalTo;
				currentVelocity = zero;
			}
			return output;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		public static bool operator ==(Vector3 lhs, Vector3 rhs)
		{
			float dx = lhs.x - rhs.x;
			float dy = lhs.y - rhs.y;
			float dz = lhs.z - rhs.z;
			return dx * dx + dy * dy + dz * dz < kEpsilon * kEpsilon;
		}

		public static bool operator !=(Vector3 lhs, Vector3 rhs)
		{
			return !(lhs == rhs);
		}

		public override bool Equals(object other)
		{
			return other is Vector3 && this.Equals((Vector3)other);
		}

		public bool Equals(Vector3 other)
		{
			return this.x == other.x && this.y == other.y && this.z == other.z;
		}

		public override int GetHashCode()
		{
			return this.x.GetHashCode() ^ (this.y.GetHashCode() << 2) ^ (this.z.GetHashCode() >> 2);
		}

		public override string ToString()
		{
			return this.ToString("F1");
		}

		public string ToString(string format)
		{
			return string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2})",
				this.x.ToString(format, CultureInfo.InvariantCulture),
				this.y.ToString(format, CultureInfo.InvariantCulture),
				this.z.ToString(format, CultureInfo.InvariantCulture));
		}
	}
}
