// Stand-in for Unity's Vector2 (UnityEngine): plain math, written from the project's calls.
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's Vector2, this stub has no Reflect, Perpendicular, SignedAngle or SmoothDamp.
	/// </summary>
	public struct Vector2 : IEquatable<Vector2>
	{
		public const float kEpsilon = 0.00001f;
		public const float kEpsilonNormalSqrt = 1e-15f;

		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public float this[int index]
		{
			get
			{
				switch(index)
				{
					case 0: return this.x;
					case 1: return this.y;
					default: throw new IndexOutOfRangeException("Invalid Vector2 index!");
				}
			}
			set
			{
				switch(index)
				{
					case 0: this.x = value; break;
					case 1: this.y = value; break;
					default: throw new IndexOutOfRangeException("Invalid Vector2 index!");
				}
			}
		}

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }
		public static Vector2 one { get { return new Vector2(1f, 1f); } }
		public static Vector2 up { get { return new Vector2(0f, 1f); } }
		public static Vector2 down { get { return new Vector2(0f, -1f); } }
		public static Vector2 left { get { return new Vector2(-1f, 0f); } }
		public static Vector2 right { get { return new Vector2(1f, 0f); } }
		public static Vector2 positiveInfinity { get { return new Vector2(float.PositiveInfinity, float.PositiveInfinity); } }
		public static Vector2 negativeInfinity { get { return new Vector2(float.NegativeInfinity, float.NegativeInfinity); } }

		public float magnitude { get { return (float)Math.Sqrt((double)this.x * this.x + (double)this.y * this.y); } }
		public float sqrMagnitude { get { return this.x * this.x + this.y * this.y; } }

		public Vector2 normalized
		{
			get
			{
				Vector2 v = this;
				v.Normalize();
				return v;
			}
		}

		public void Set(float newX, float newY)
		{
			this.x = newX;
			this.y = newY;
		}

		public void Normalize()
		{
			float mag = this.magnitude;
			if(mag > kEpsilon)
			{
				this = this / mag;
			}
			else
			{
				this = zero;
			}
		}

		public void Scale(Vector2 scale)
		{
			this.x *= scale.x;
			this.y *= scale.y;
		}

		public static float Dot(Vector2 lhs, Vector2 rhs)
		{
			return lhs.x * rhs.x + lhs.y * rhs.y;
		}

		public static float Distance(Vector2 a, Vector2 b)
		{
			return (a - b).magnitude;
		}

		public static Vector2 Scale(Vector2 a, Vector2 b)
		{
			return new Vector2(a.x * b.x, a.y * b.y);
		}

		public static Vector2 Min(Vector2 lhs, Vector2 rhs)
		{
			return new Vector2(Math.Min(lhs.x, rhs.x), Math.Min(lhs.y, rhs.y));
		}

		public static Vector2 Max(Vector2 lhs, Vector2 rhs)
		{
			return new Vector2(Math.Max(lhs.x, rhs.x), Math.Max(lhs.y, rhs.y));
		}

		public static float Angle(Vector2 from, Vector2 to)
		{
			double denominator = Math.Sqrt((double)from.sqrMagnitude * to.sqrMagnitude);
			if(denominator < kEpsilonNormalSqrt)
			{
				return 0f;
			}
			double dot = Math.Max(-1.0, Math.Min(1.0, Dot(from, to) / denominator));
			return (float)(Math.Acos(dot) * Mathf.Rad2Deg);
		}

		public static Vector2 ClampMagnitude(Vector2 vector, float maxLength)
		{
			float sqrMag = vector.sqrMagnitude;
			if(sqrMag > maxLength * maxLength)
			{
				return vector / (float)Math.Sqrt(sqrMag) * maxLength;
			}
			return vector;
		}

		public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
		}

		public static Vector2 LerpUnclamped(Vector2 a, Vector2 b, float t)
		{
			return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
		}

		public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
		{
			Vector2 delta = target - current;
			float sqrDist = delta.sqrMagnitude;
			if(sqrDist == 0f || (maxDistanceDelta >= 0f && sqrDist <= maxDistanceDelta * maxDistanceDelta))
			{
				return target;
			}
			return current + delta / (float)Math.Sqrt(sqrDist) * maxDistanceDelta;
		}

		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, Vector2 b) { return new Vector2(a.x * b.x, a.y * b.y); }
		public static Vector2 operator /(Vector2 a, Vector2 b) { return new Vector2(a.x / b.x, a.y / b.y); }
		public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator *(float d, Vector2 a) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }

		public static bool operator ==(Vector2 lhs, Vector2 rhs)
		{
			float dx = lhs.x - rhs.x;
			float dy = lhs.y - rhs.y;
			return dx * dx + dy * dy < kEpsilon * kEpsilon;
		}

		public static bool operator !=(Vector2 lhs, Vector2 rhs)
		{
			return !(lhs == rhs);
		}

		public override bool Equals(object other)
		{
			return other is Vector2 && this.Equals((Vector2)other);
		}

		public bool Equals(Vector2 other)
		{
			return this.x == other.x && this.y == other.y;
		}

		public override int GetHashCode()
		{
			return this.x.GetHashCode() ^ (this.y.GetHashCode() << 2);
		}

		public override string ToString()
		{
			return this.ToString("F1");
		}

		public string ToString(string format)
		{
			return string.Format(CultureInfo.InvariantCulture, "({0}, {1})",
				this.x.ToString(format, CultureInfo.InvariantCulture),
				this.y.ToString(format, CultureInfo.InvariantCulture));
		}
	}
}
