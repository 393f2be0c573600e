// Stand-in for Unity's Rect (UnityEngine): a 2D rectangle from x, y, width and height, written from the project's calls.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Rect : IEquatable<Rect>
	{
		private float m_XMin;
		private float m_YMin;
		private float m_Width;
		private float m_Height;

		public Rect(float x, float y, float width, float height)
		{
			this.m_XMin = x;
			this.m_YMin = y;
			this.m_Width = width;
			this.m_Height = height;
		}

		public Rect(Vector2 position, Vector2 size)
		{
			this.m_XMin = position.x;
			this.m_YMin = position.y;
			this.m_Width = size.x;
			this.m_Height = size.y;
		}

		public Rect(Rect source)
		{
			this.m_XMin = source.m_XMin;
			this.m_YMin = source.m_YMin;
			this.m_Width = source.m_Width;
			this.m_Height = source.m_Height;
		}

		public static Rect zero { get { return new Rect(0f, 0f, 0f, 0f); } }

		public static Rect MinMaxRect(float xmin, float ymin, float xmax, float ymax)
		{
			return new Rect(xmin, ymin, xmax - xmin, ymax - ymin);
		}

		public void Set(float x, float y, float width, float height)
		{
			this.m_XMin = x;
			this.m_YMin = y;
			this.m_Width = width;
			this.m_Height = height;
		}

		public float x
		{
			get { return this.m_XMin; }
			set { this.m_XMin = value; }
		}

		public float y
		{
			get { return this.m_YMin; }
			set { this.m_YMin = value; }
		}

		public float width
		{
			get { return this.m_Width; }
			set { this.m_Width = value; }
		}

		public float height
		{
			get { return this.m_Height; }
			set { this.m_Height = value; }
		}

		public Vector2 position
		{
			get { return new Vector2(this.m_XMin, this.m_YMin); }
			set
			{
				this.m_XMin = value.x;
				this.m_YMin = value.y;
			}
		}

		public Vector2 size
		{
			get { return new Vector2(this.m_Width, this.m_Height); }
			set
			{
				this.m_Width = value.x;
				this.m_Height = value.y;
			}
		}

		public Vector2 center
		{
			get { return new Vector2(this.m_XMin + this.m_Width / 2f, this.m_YMin + this.m_Height / 2f); }
			set
			{
				this.m_XMin = value.x - this.m_Width / 2f;
				this.m_YMin = value.y - this.m_Height / 2f;
			}
		}

		public Vector2 min
		{
			get { return new Vector2(this.xMin, this.yMin); }
			set
			{
				this.xMin = value.x;
				this.yMin = value.y;
			}
		}

		public Vector2 max
		{
			get { return new Vector2(this.xMax, this.yMax); }
			set
			{
				this.xMax = value.x;
				this.yMax = value.y;
			}
		}

		// setting a min edge keeps the max edge where it is
		public float xMin
		{
			// Unity returns the stored x here and x plus width for xMax; these getters take the
			// smaller and larger edge instead, so x 5 with width -10 gives xMin -5 and xMax 5,
			// where Unity gives 5 and -5.
			get { return Math.Min(this.m_XMin, this.m_XMin + this.m_Width); }
			set
			{
				float oldXMax = this.xMax;
				this.m_XMin = value;
				this.m_Width = oldXMax - this.m_XMin;
			}
		}

		public float yMin
		{
			get { return Math.Min(this.m_YMin, this.m_YMin + this.m_Height); }
			set
			{
				float oldYMax = this.yMax;
				this.m_YMin = value;
				this.m_Height = oldYMax - this.m_YMin;
			}
		}

		public float xMax
		{
			get { return Math.Max(this.m_XMin, this.m_XMin + this.m_Width); }
			set { this.m_Width = value - this.m_XMin; }
		}

		public float yMax
		{
			get { return Math.Max(this.m_YMin, this.m_YMin + this.m_Height); }
			set { this.m_Height = value - this.m_YMin; }
		}

		public bool Contains(Vector2 point)
		{
			return point.x >= this.xMin && point.x < this.xMax && point.y >= this.yMin && point.y < this.yMax;
		}

		public bool Contains(Vector3 point)
		{
			return point.x >= this.xMin && point.x < this.xMax && point.y >= this.yMin && point.y < this.yMax;
		}

		/// <summary>
		/// allowInverse is ignored: since xMin and xMax here already order the edges, negative
		/// sizes are handled either way, as in the Overlaps overload, while Unity does so only when
		/// it is true.
		/// </summary>
		public bool Contains(Vector3 point, bool allowInverse)
		{
			return this.Contains(point);
		}

		public bool Overlaps(Rect other)
		{
			return other.xMax > this.xMin && other.xMin < this.xMax && other.yMax > this.yMin && other.yMin < this.yMax;
		}

		public bool Overlaps(Rect other, bool allowInverse)
		{
			return this.Overlaps(other);
		}

		public static bool operator ==(Rect lhs, Rect rhs)
		{
			return lhs.m_XMin == rhs.m_XMin && lhs.m_YMin == rhs.m_YMin && lhs.m_Width == rhs.m_Width && lhs.m_Height == rhs.m_Height;
		}

		public static bool operator !=(Rect lhs, Rect rhs)
		{
			return !(lhs == rhs);
		}

		public override bool Equals(object other)
		{
			return other is Rect && this == (Rect)other;
		}

		public bool Equals(Rect other)
		{
			return this == other;
		}

		public override int GetHashCode()
		{
			return this.m_XMin.GetHashCode() ^ (this.m_Width.GetHashCode() << 2) ^ (this.m_YMin.GetHashCode() >> 2) ^ (this.m_Height.GetHashCode() >> 1);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})",
				this.m_XMin, this.m_YMin, this.m_Width, this.m_Height);
		}
	}
}
