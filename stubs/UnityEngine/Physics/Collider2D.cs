// Stand-in for Unity's 2D colliders (UnityEngine): Collider2D, BoxCollider2D, CircleCollider2D; shapes in the world's XY plane through the collider's Transform.
using System;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger;

		public Vector2 offset = new Vector2(0, 0);

		// The Rigidbody2D on this object or the nearest parent that has one.
		public Rigidbody2D attachedRigidbody
		{
			get
			{
				Transform current = this.transform;
				while(current != null)
				{
					Rigidbody2D body = current.GetComponent<Rigidbody2D>();
					if(body != null)
					{
						return body;
					}
					current = current.parent;
				}
				return null;
			}
		}

		// World-space bounds in the XY plane at the transform's depth; empty when disabled or inactive.
		public Bounds bounds
		{
			get
			{
				if(!this.enabled || !this.gameObject.activeInHierarchy)
				{
					return new Bounds(new Vector3(0, 0, 0), new Vector3(0, 0, 0));
				}
				Shape2D shape = this.GetWorldShape();
				return new Bounds(new Vector3(shape.cx, shape.cy, shape.z), new Vector3(shape.ex * 2, shape.ey * 2, 0));
			}
		}

		internal virtual Shape2D GetWorldShape()
		{
			Vector3 position = this.transform.position;
			return Shape2D.Rect(position.x, position.y, 0, 0, position.z);
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		internal override Shape2D GetWorldShape()
		{
			return PhysicsGeometry.RectShape(this.transform, this.offset, new Vector2(Math.Abs(this.size.x), Math.Abs(this.size.y)));
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override Shape2D GetWorldShape()
		{
			return PhysicsGeometry.CircleShape(this.transform, this.offset, this.radius);
		}
	}
}
