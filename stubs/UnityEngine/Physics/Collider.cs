// Stand-in for Unity's 3D colliders (UnityEngine): Collider, BoxCollider, SphereCollider, CapsuleCollider; shapes in world space through the collider's Transform.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;

		public bool isTrigger;

		// The Rigidbody on this object or the nearest parent that has one.
		public Rigidbody attachedRigidbody
		{
			get
			{
				Transform current = this.transform;
				while(current != null)
				{
					Rigidbody body = current.GetComponent<Rigidbody>();
					if(body != null)
					{
						return body;
					}
					current = current.parent;
				}
				return null;
			}
		}

		// World-space axis-aligned bounds; empty when the collider is disabled or its object inactive.
		public Bounds bounds
		{
			get
			{
				if(!this.enabled || !this.gameObject.activeInHierarchy)
				{
					return new Bounds(new Vector3(0, 0, 0), new Vector3(0, 0, 0));
				}
				Shape3D shape = this.GetWorldShape();
				return new Bounds(shape.center, shape.extents * 2);
			}
		}

		internal virtual Shape3D GetWorldShape()
		{
			return Shape3D.Box(this.transform.position, new Vector3(0, 0, 0));
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = new Vector3(0, 0, 0);

		public Vector3 size = new Vector3(1, 1, 1);

		internal override Shape3D GetWorldShape()
		{
			return PhysicsGeometry.BoxShape(this.transform, this.center, PhysicsGeometry.Abs(this.size) * 0.5f);
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = new Vector3(0, 0, 0);

		public float radius = 0.5f;

		internal override Shape3D GetWorldShape()
		{
			return PhysicsGeometry.SphereShape(this.transform, this.center, this.radius);
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center = new Vector3(0, 0, 0);

		public float radius = 0.5f;

		public float height = 2;

		// the capsule's axis: 0 = X, 1 = Y, 2 = Z
		public int direction = 1;

		internal override Shape3D GetWorldShape()
		{
			return PhysicsGeometry.CapsuleShape(this.transform, this.center, this.radius, this.height, this.direction);
		}
	}
}
