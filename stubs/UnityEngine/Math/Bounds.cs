// Stand-in for Unity's Bounds (UnityEngine): an axis-aligned box from center and extents, written from the project's calls.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Bounds : IEquatable<Bounds>
	{
		private Vector3 m_Center;
		private Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.m_Center = center;
			this.m_Extents = size * 0.5f;
		}

		public Vector3 center
		{
			get { return this.m_Center; }
			set { this.m_Center = value; }
		}

		public Vector3 size
		{
			get { return this.m_Extents * 2f; }
			set { this.m_Extents = value * 0.5f; }
		}

		public Vector3 extents
		{
			get { return this.m_Extents; }
			set { this.m_Extents = value; }
		}

		public Vector3 min
		{
			get { return this.m_Center - this.m_Extents; }
			set { this.SetMinMax(value, this.max); }
		}

		public Vector3 max
		{
			get { return this.m_Center + this.m_Extents; }
			set { this.SetMinMax(this.min, value); }
		}

		public void SetMinMax(Vector3 min, Vector3 max)
		{
			this.m_Extents = (max - min) * 0.5f;
			this.m_Center = min + this.m_Extents;
		}

		public void Encapsulate(Vector3 point)
		{
			this.SetMinMax(Vector3.Min(this.min, point), Vector3.Max(this.max, point));
		}

		public void Encapsulate(Bounds bounds)
		{
			this.Encapsulate(bounds.center - bounds.extents);
			this.Encapsulate(bounds.center + bounds.extents);
		}

		public void Expand(float amount)
		{
			amount *= 0.5f;
			this.m_Extents += new Vector3(amount, amount, amount);
		}

		public void Expand(Vector3 amount)
		{
			this.m_Extents += amount * 0.5f;
		}

		public bool Contains(Vector3 point)
		{
			Vector3 lo = this.min;
			Vector3 hi = this.max;
			return point.x >= lo.x && point.x <= hi.x &&
				point.y >= lo.y && point.y <= hi.y &&
				point.z >= lo.z && point.z <= hi.z;
		}

		public bool Intersects(Bounds bounds)
		{
			Vector3 lo = this.min;
			Vector3 hi = this.max;
			Vector3 otherLo = bounds.min;
			Vector3 otherHi = bounds.max;
			return lo.x <= otherHi.x && hi.x >= otherLo.x &&
				lo.y <= otherHi.y && hi.y >= otherLo.y &&
				lo.z <= otherHi.z && hi.z >= otherLo.z;
		}

		public Vector3 ClosestPoint(Vector3 point)
		{
			Vector3 lo = this.min;
			Vector3 hi = this.max;
			return new Vector3(
				Mathf.Clamp(point.x, lo.x, hi.x),
				Mathf.Clamp(point.y, lo.y, hi.y),
				Mathf.Clamp(point.z, lo.z, hi.z));
		}

		// squared distance from the point to the box, 0 inside it
		public float SqrDistance(Vector3 point)
		{
			return (this.ClosestPoint(point) - point).sqrMagnitude;
		}

		public bool IntersectRay(Ray ray)
		{
			float distance;
			return this.IntersectRay(ray, out distance);
		}

		// slab test; distance is where the ray enters the box (negative when the ray starts inside)
		public bool IntersectRay(Ray ray, out float distance)
		{
			distance = 0f;
			double tMin = double.NegativeInfinity;
			double tMax = double.PositiveInfinity;
			Vector3 origin = ray.origin;
			Vector3 direction = ray.direction;
			Vector3 lo = this.min;
			Vector3 hi = this.max;
			for(int i = 0; i < 3; i++)
			{
				double o = origin[i];
				double d = direction[i];
				if(Math.Abs(d) < 1e-12)
				{
					if(o < lo[i] || o > hi[i])
					{
						return false;
					}
				}
				else
				{
					double t1 = (lo[i] - o) / d;
					double t2 = (hi[i] - o) / d;
					if(t1 > t2)
					{
						double t = t1;
						t1 = t2;
						t2 = t;
					}
					tMin = Math.Max(tMin, t1);
					tMax = Math.Min(tMax, t2);
					if(tMin > tMax)
					{
						return false;
					}
				}
			}
			if(tMax < 0)
			{
				return false;
			}
			distance = double.IsNegativeInfinity(tMin) ? 0f : (float)tMin;
			return true;
		}

		public static bool operator ==(Bounds lhs, Bounds rhs)
		{
			return lhs.center == rhs.center && lhs.extents == rhs.extents;
		}

		public static bool operator !=(Bounds lhs, Bounds rhs)
		{
			return !(lhs == rhs);
		}

		public override bool Equals(object other)
		{
			return other is Bounds && this.Equals((Bounds)other);
		}

		public bool Equals(Bounds other)
		{
			return this.m_Center.Equals(other.m_Center) && this.m_Extents.Equals(other.m_Extents);
		}

		public override int GetHashCode()
		{
			return this.m_Center.GetHashCode() ^ (this.m_Extents.GetHashCode() << 2);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "Center: {0}, Extents: {1}", this.m_Center, this.m_Extents);
		}
	}
}
