/*
 * Grows or shrinks a collider by adding an offset to its dimensions, using only the offset
 * components that fit each shape; collider types not listed stay unchanged.
 */
using UnityEngine;

namespace Makinom
{
	public static class ColliderHelper
	{
		public static void Expand(Collider collider, Vector3 value)
		{
			if (collider is BoxCollider)
			{
				BoxCollider boxCollider = (BoxCollider)collider;

				boxCollider.size += value;
			}
			else if (collider is SphereCollider)
			{
				SphereCollider sphereCollider = (SphereCollider)collider;

				// Spheres use only x of the offset; y and z are ignored.
				sphereCollider.radius += value.x;
			}
			else if (collider is CapsuleCollider)
			{
				CapsuleCollider capsuleCollider = (CapsuleCollider)collider;

				capsuleCollider.radius += value.x;
				// Capsules take x for the radius and y for the height; z is unused.
				capsuleCollider.height += value.y;
			}
		}

		public static void Expand(Collider2D collider, Vector3 value)
		{
			if (collider is BoxCollider2D)
			{
				BoxCollider2D boxCollider = (BoxCollider2D)collider;

				// The cast to Vector2 drops z.
				boxCollider.size += (Vector2)value;
			}
			else if (collider is CircleCollider2D)
			{
				CircleCollider2D circleCollider = (CircleCollider2D)collider;

				circleCollider.radius += value.x;
			}
		}
	}
}
