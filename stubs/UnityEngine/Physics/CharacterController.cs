// Stand-in for Unity's CharacterController and ControllerColliderHit (UnityEngine): Move sweeps the controller's bounds through the solid colliders and slides along what it hits.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Unity's CharacterController climbs steps up to stepOffset and stops on slopes steeper than
	/// slopeLimit. This stub has neither stepOffset, slopeLimit nor skinWidth, so any obstacle
	/// blocks the motion or deflects it.
	/// </summary>
	public class CharacterController : Collider
	{
		// overlaps up to this depth count as touching, so a controller resting on the ground still hits it when moving down
		private const float Skin = 0.01f;

		public Vector3 center = new Vector3(0, 0, 0);

		public float radius = 0.5f;

		public float height = 2;

		private bool grounded;

		// Whether the last Move touched something below.
		public bool isGrounded
		{
			get { return this.grounded; }
		}

		// Moves at once, stopping at the first solid collider and sliding the rest of the motion along it;
		// OnControllerColliderHit goes to this object for each hit.
		public CollisionFlags Move(Vector3 motion)
		{
			CollisionFlags flags = CollisionFlags.None;
			if(!this.enabled || !this.gameObject.activeInHierarchy)
			{
				return flags;
			}
			List<Collider> obstacles = new List<Collider>();
			foreach(Collider collider in PhysicsWorld.ActiveColliders())
			{
				if(!collider.isTrigger && !object.ReferenceEquals(collider, this) &&
					!PhysicsWorld.IsWithin(collider.transform, this.transform) &&
					!Physics.IgnoresPair(this, collider))
				{
					obstacles.Add(collider);
				}
			}

			List<ControllerColliderHit> hits = new List<ControllerColliderHit>();
			Vector3 remaining = motion;
			for(int step = 0; step < 4; step++)
			{
				float length = PhysicsGeometry.Length(remaining);
				if(length < 1e-7f)
				{
					break;
				}
				Vector3 direction = remaining / length;
				Shape3D self = this.GetWorldShape();
				float best = length;
				Vector3 bestNormal = new Vector3(0, 0, 0);
				Collider bestCollider = null;
				for(int i = 0; i < obstacles.Count; i++)
				{
					Shape3D other = obstacles[i].GetWorldShape();
					float tNear, tFar;
					Vector3 normal;
					// Both shapes are taken as boxes: their extents are summed, and a ray from the
					// controller's centre is cast into that box. So a corner blocks where Unity's
					// capsule would slide round it.
					if(!PhysicsGeometry.RayBox(self.center, direction, other.center, other.extents + self.extents, out tNear, out tFar, out normal) ||
						tFar <= 0)
					{
						continue;
					}
					if(tNear < 0)
					{
						// already inside: only a contact within the skin blocks, a deeper overlap is left to get out of
						if(-tNear * Math.Abs(PhysicsGeometry.Dot(direction, normal)) > Skin)
						{
							continue;
						}
						tNear = 0;
					}
					if(tNear < best)
					{
						best = tNear;
						bestNormal = normal;
						bestCollider = obstacles[i];
					}
				}

				this.transform.position = this.transform.position + direction * best;
				if(bestCollider == null)
				{
					break;
				}
				if(bestNormal.y > 0.5f)
				{
					flags |= CollisionFlags.Below;
				}
				else if(bestNormal.y < -0.5f)
				{
					flags |= CollisionFlags.Above;
				}
				else
				{
					flags |= CollisionFlags.Sides;
				}
				Shape3D moved = this.GetWorldShape();
				Shape3D hitShape = bestCollider.GetWorldShape();
				Vector3 point = PhysicsGeometry.ClosestPointOnBox(
					moved.center - new Vector3(bestNormal.x * moved.extents.x, bestNormal.y * moved.extents.y, bestNormal.z * moved.extents.z),
					hitShape.center, hitShape.extents);
				hits.Add(new ControllerColliderHit(this, bestCollider, point, bestNormal,
					PhysicsGeometry.Normalize(motion), PhysicsGeometry.Length(motion)));

				remaining = direction * (length - best);
				remaining = remaining - bestNormal * PhysicsGeometry.Dot(remaining, bestNormal);
			}

			this.grounded = (flags & CollisionFlags.Below) != 0;
			for(int i = 0; i < hits.Count; i++)
			{
				if(this == null)
				{
					break;
				}
				this.gameObject.SendMessage("OnControllerColliderHit", hits[i], SendMessageOptions.DontRequireReceiver);
			}
			return flags;
		}

		internal override Shape3D GetWorldShape()
		{
			return PhysicsGeometry.CapsuleShape(this.transform, this.center, this.radius, this.height, 1);
		}
	}

	public class ControllerColliderHit
	{
		private CharacterController hitController;

		private Collider hitCollider;

		private Vector3 hitPoint;

		private Vector3 hitNormal;

		private Vector3 hitMoveDirection;

		private float hitMoveLength;

		internal ControllerColliderHit(CharacterController controller, Collider collider, Vector3 point, Vector3 normal, Vector3 moveDirection, float moveLength)
		{
			this.hitController = controller;
			this.hitCollider = collider;
			this.hitPoint = point;
			this.hitNormal = normal;
			this.hitMoveDirection = moveDirection;
			this.hitMoveLength = moveLength;
		}

		public CharacterController controller
		{
			get { return this.hitController; }
		}

		public Collider collider
		{
			get { return this.hitCollider; }
		}

		public Rigidbody rigidbody
		{
			get { return this.hitCollider != null ? this.hitCollider.attachedRigidbody : null; }
		}

		public GameObject gameObject
		{
			get { return this.hitCollider != null ? this.hitCollider.gameObject : null; }
		}

		public Transform transform
		{
			get { return this.hitCollider != null ? this.hitCollider.transform : null; }
		}

		public Vector3 point
		{
			get { return this.hitPoint; }
		}

		public Vector3 normal
		{
			get { return this.hitNormal; }
		}

		public Vector3 moveDirection
		{
			get { return this.hitMoveDirection; }
		}

		public float moveLength
		{
			get { return this.hitMoveLength; }
		}
	}
}
