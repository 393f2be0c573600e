// Stand-in for Unity's Vector2Int and Vector3Int (UnityEngine): integer vectors.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector2Int : IEquatable<Vector2Int>
	{
		public int x;
		public int y;

		public Vector2Int(int x, int y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2Int zero { get { return new Vector2Int(0, 0); } }
		public static Vector2Int one { get { return new Vector2Int(1, 1); } }

		public float magnitude { get { return (float)Math.Sqrt((double)this.x * this.x + (double)this.y * this.y); } }
		public int sqrMagnitude { get { return this.x * this.x + this.y * this.y; } }

		public static implicit operator Vector2(Vector2Int v) { return new Vector2(v.x, v.y); }

		public static Vector2Int operator +(Vector2Int a, Vector2Int b) { return new Vector2Int(a.x + b.x, a.y + b.y); }
		public static Vector2Int operator -(Vector2Int a, Vector2Int b) { return new Vector2Int(a.x - b.x, a.y - b.y); }
		public static Vector2Int operator *(Vector2Int a, int b) { return new Vector2Int(a.x * b, a.y * b); }
		public static bool operator ==(Vector2Int a, Vector2Int b) { return a.x == b.x && a.y == b.y; }
		public static bool operator !=(Vector2Int a, Vector2Int b) { return !(a == b); }

		public bool Equals(Vector2Int other) { return this == other; }
		public override bool Equals(object other) { return other is Vector2Int && this == (Vector2Int)other; }
		public override int GetHashCode() { return this.x.GetHashCode() ^ (this.y.GetHashCode() << 2); }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0}, {1})", this.x, this.y);
		}
	}

	public struct Vector3Int : IEquatable<Vector3Int>
	{
		public int x;
		public int y;
		public int z;

		public Vector3Int(int x, int y, int z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3Int zero { get { return new Vector3Int(0, 0, 0); } }
		public static Vector3Int one { get { return new Vector3Int(1, 1, 1); } }

		public float magnitude { get { return (float)Math.Sqrt((double)this.x * this.x + (double)this.y * this.y + (double)this.z * this.z); } }
		public int sqrMagnitude { get { return this.x * this.x + this.y * this.y + this.z * this.z; } }

		public static implicit operator Vector3(Vector3Int v) { return new Vector3(v.x, v.y, v.z); }

		public static Vector3Int operator +(Vector3Int a, Vector3Int b) { return new Vector3Int(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3Int operator -(Vector3Int a, Vector3Int b) { return new Vector3Int(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3Int operator *(Vector3Int a, int b) { return new Vector3Int(a.x * b, a.y * b, a.z * b); }
		public static bool operator ==(Vector3Int a, Vector3Int b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
		public static bool operator !=(Vector3Int a, Vector3Int b) { return !(a == b); }

		public bool Equals(Vector3Int other) { return this == other; }
		public override bool Equals(object other) { return other is Vector3Int && this == (Vector3Int)other; }
		public override int GetHashCode() { return this.x.GetHashCode() ^ (this.y.GetHashCode() << 4) ^ (this.y.GetHashCode() >> 28) ^ (this.z.GetHashCode() >> 4) ^ (this.z.GetHashCode() << 28); }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2})", this.x, this.y, this.z);
		}
	}
}
