// Stand-in for Unity's RaycastHit and RaycastHit2D (UnityEngine): what a ray or shape cast hit.
using System;

namespace UnityEngine
{
	public struct RaycastHit
	{
		private Collider hitCollider;

		private Vector3 hitPoint;

		private Vector3 hitNormal;

		private float hitDistance;

		internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
		{
			this.hitCollider = collider;
			this.hitPoint = point;
			this.hitNormal = normal;
			this.hitDistance = distance;
		}

		public Collider collider
		{
			get { return this.hitCollider; }
		}

		public Rigidbody rigidbody
		{
			get { return this.hitCollider != null ? this.hitCollider.attachedRigidbody : null; }
		}

		// The Rigidbody's Transform if the collider has one, else the collider's.
		public Transform transform
		{
			get
			{
				Rigidbody body = this.rigidbody;
				if(body != null)
				{
					return body.transform;
				}
				return this.hitCollider != null ? this.hitCollider.transform : null;
			}
		}

		public Vector3 point
		{
			get { return this.hitPoint; }
			set { this.hitPoint = value; }
		}

		public Vector3 normal
		{
			get { return this.hitNormal; }
			set { this.hitNormal = value; }
		}

		public float distance
		{
			get { return this.hitDistance; }
			set { this.hitDistance = value; }
		}

		// Mesh data: no collider here is a mesh, so these stay empty and triangleIndex is -1.
		public Vector3 barycentricCoordinate
		{
			get { return new Vector3(0, 0, 0); }
		}

		public Vector2 textureCoord
		{
			get { return new Vector2(0, 0); }
		}

		public Vector2 textureCoord2
		{
			get { return new Vector2(0, 0); }
		}

		public Vector2 lightmapCoord
		{
			get { return new Vector2(0, 0); }
		}

		public int triangleIndex
		{
			get { return -1; }
		}
	}

	public struct RaycastHit2D
	{
		private Collider2D hitCollider;

		private Vector2 hitPoint;

		private Vector2 hitNormal;

		private Vector2 hitCentroid;

		private float hitDistance;

		private float hitFraction;

		internal RaycastHit2D(Collider2D collider, Vector2 point, Vector2 normal, Vector2 centroid, float distance, float fraction)
		{
			this.hitCollider = collider;
			this.hitPoint = point;
			this.hitNormal = normal;
			this.hitCentroid = centroid;
			this.hitDistance = distance;
			this.hitFraction = fraction;
		}

		// null on a miss
		public Collider2D collider
		{
			get { return this.hitCollider; }
		}

		public Rigidbody2D rigidbody
		{
			get { return this.hitCollider != null ? this.hitCollider.attachedRigidbody : null; }
		}

		// The Rigidbody2D's Transform if the collider has one, else the collider's.
		public Transform transform
		{
			get
			{
				Rigidbody2D body = this.rigidbody;
				if(body != null)
				{
					return body.transform;
				}
				return this.hitCollider != null ? this.hitCollider.transform : null;
			}
		}

		public Vector2 point
		{
			get { return this.hitPoint; }
			set { this.hitPoint = value; }
		}

		public Vector2 normal
		{
			get { return this.hitNormal; }
			set { this.hitNormal = value; }
		}

		// where the cast shape's center was at the hit (the point itself for a ray)
		public Vector2 centroid
		{
			get { return this.hitCentroid; }
			set { this.hitCentroid = value; }
		}

		public float distance
		{
			get { return this.hitDistance; }
			set { this.hitDistance = value; }
		}

		// distance as a part of the cast's length
		public float fraction
		{
			get { return this.hitFraction; }
			set { this.hitFraction = value; }
		}
	}
}
