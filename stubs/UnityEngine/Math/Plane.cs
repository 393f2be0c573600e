// Stand-in for Unity's Plane (UnityEngine): a unit normal and a distance from the origin, written from the project's calls.
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's Plane, this stub has no Translate, either as an instance method or as a
	/// static one.
	/// </summary>
	public struct Plane
	{
		private Vector3 m_Normal;
		private float m_Distance;

		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			this.m_Normal = inNormal.normalized;
			this.m_Distance = -Vector3.Dot(this.m_Normal, inPoint);
		}

		public Plane(Vector3 inNormal, float d)
		{
			this.m_Normal = inNormal.normalized;
			this.m_Distance = d;
		}

		public Plane(Vector3 a, Vector3 b, Vector3 c)
		{
			this.m_Normal = Vector3.Cross(b - a, c - a).normalized;
			this.m_Distance = -Vector3.Dot(this.m_Normal, a);
		}

		public Vector3 normal
		{
			get { return this.m_Normal; }
			set { this.m_Normal = value; }
		}

		public float distance
		{
			get { return this.m_Distance; }
			set { this.m_Distance = value; }
		}

		public Plane flipped { get { return new Plane(-this.m_Normal, -this.m_Distance); } }

		public void Flip()
		{
			this.m_Normal = -this.m_Normal;
			this.m_Distance = -this.m_Distance;
		}

		public void SetNormalAndPosition(Vector3 inNormal, Vector3 inPoint)
		{
			this = new Plane(inNormal, inPoint);
		}

		public void Set3Points(Vector3 a, Vector3 b, Vector3 c)
		{
			this = new Plane(a, b, c);
		}

		public float GetDistanceToPoint(Vector3 point)
		{
			return Vector3.Dot(this.m_Normal, point) + this.m_Distance;
		}

		public bool GetSide(Vector3 point)
		{
			return this.GetDistanceToPoint(point) > 0f;
		}

		public bool SameSide(Vector3 inPt0, Vector3 inPt1)
		{
			float d0 = this.GetDistanceToPoint(inPt0);
			float d1 = this.GetDistanceToPoint(inPt1);
			return (d0 > 0f && d1 > 0f) || (d0 <= 0f && d1 <= 0f);
		}

		public Vector3 ClosestPointOnPlane(Vector3 point)
		{
			return point - this.m_Normal * this.GetDistanceToPoint(point);
		}

		// enter is the distance along the ray to the plane; false when parallel or behind the ray
		public bool Raycast(Ray ray, out float enter)
		{
			float vdot = Vector3.Dot(ray.direction, this.m_Normal);
			float ndot = -Vector3.Dot(ray.origin, this.m_Normal) - this.m_Distance;
			if(Mathf.Approximately(vdot, 0f))
			{
				enter = 0f;
				return false;
			}
			enter = ndot / vdot;
			return enter > 0f;
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "(normal:({0:F1}, {1:F1}, {2:F1}), distance:{3:F1})",
				this.m_Normal.x, this.m_Normal.y, this.m_Normal.z, this.m_Distance);
		}
	}
}
