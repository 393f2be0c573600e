// Stand-in for Unity's Ray and Ray2D (UnityEngine): an origin and a unit direction, written from the project's calls.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Ray
	{
		private Vector3 m_Origin;
		private Vector3 m_Direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.m_Origin = origin;
			this.m_Direction = direction.normalized;
		}

		public Vector3 origin
		{
			get { return this.m_Origin; }
			set { this.m_Origin = value; }
		}

		public Vector3 direction
		{
			get { return this.m_Direction; }
			set { this.m_Direction = value.normalized; }
		}

		public Vector3 GetPoint(float distance)
		{
			return this.m_Origin + this.m_Direction * distance;
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "Origin: {0}, Dir: {1}", this.m_Origin, this.m_Direction);
		}
	}

	public struct Ray2D
	{
		private Vector2 m_Origin;
		private Vector2 m_Direction;

		public Ray2D(Vector2 origin, Vector2 direction)
		{
			this.m_Origin = origin;
			this.m_Direction = direction.normalized;
		}

		public Vector2 origin
		{
			get { return this.m_Origin; }
			set { this.m_Origin = value; }
		}

		public Vector2 direction
		{
			get { return this.m_Direction; }
			set { this.m_Direction = value.normalized; }
		}

		public Vector2 GetPoint(float distance)
		{
			return this.m_Origin + this.m_Direction * distance;
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "Origin: {0}, Dir: {1}", this.m_Origin, this.m_Direction);
		}
	}
}
