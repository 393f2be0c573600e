// Stand-in for Unity's Collision, Collision2D, ContactPoint and ContactPoint2D (UnityEngine): what OnCollision and OnCollision2D messages carry.
using System;

namespace UnityEngine
{
	public struct ContactPoint
	{
		private Vector3 contactPoint;

		private Vector3 contactNormal;

		private Collider contactThisCollider;

		private Collider contactOtherCollider;

		internal ContactPoint(Vector3 point, Vector3 normal, Collider thisCollider, Collider otherCollider)
		{
			this.contactPoint = point;
			this.contactNormal = normal;
			this.contactThisCollider = thisCollider;
			this.contactOtherCollider = otherCollider;
		}

		public Vector3 point
		{
			get { return this.contactPoint; }
		}

		// points from the other collider towards this one
		public Vector3 normal
		{
			get { return this.contactNormal; }
		}

		public Collider thisCollider
		{
			get { return this.contactThisCollider; }
		}

		public Collider otherCollider
		{
			get { return this.contactOtherCollider; }
		}
	}

	public class Collision
	{
		private Collider otherCollider;

		private Rigidbody otherRigidbody;

		private Vector3 collisionRelativeVelocity;

		private ContactPoint[] collisionContacts;

		internal Collision(Collider other, Rigidbody otherBody, Vector3 relativeVelocity, ContactPoint[] contacts)
		{
			this.otherCollider = other;
			this.otherRigidbody = otherBody;
			this.collisionRelativeVelocity = relativeVelocity;
			this.collisionContacts = contacts;
		}

		// the collider that was hit
		public Collider collider
		{
			get { return this.otherCollider; }
		}

		public Rigidbody rigidbody
		{
			get { return this.otherRigidbody; }
		}

		// the hit Rigidbody's object if there is one, else the hit collider's
		public GameObject gameObject
		{
			get
			{
				if(this.otherRigidbody != null)
				{
					return this.otherRigidbody.gameObject;
				}
				return this.otherCollider != null ? this.otherCollider.gameObject : null;
			}
		}

		public Transform transform
		{
			get
			{
				GameObject hit = this.gameObject;
				return hit != null ? hit.transform : null;
			}
		}

		// the other body's velocity minus this one's
		public Vector3 relativeVelocity
		{
			get { return this.collisionRelativeVelocity; }
		}

		// empty for OnCollisionExit
		public ContactPoint[] contacts
		{
			get { return this.collisionContacts; }
		}
	}

	public struct ContactPoint2D
	{
		private Vector2 contactPoint;

		private Vector2 contactNormal;

		private Collider2D contactCollider;

		private Collider2D contactOtherCollider;

		internal ContactPoint2D(Vector2 point, Vector2 normal, Collider2D collider, Collider2D otherCollider)
		{
			this.contactPoint = point;
			this.contactNormal = normal;
			this.contactCollider = collider;
			this.contactOtherCollider = otherCollider;
		}

		public Vector2 point
		{
			get { return this.contactPoint; }
		}

		// points from the other collider towards this one
		public Vector2 normal
		{
			get { return this.contactNormal; }
		}

		// the collider that was hit
		public Collider2D collider
		{
			get { return this.contactCollider; }
		}

		// the receiving object's own collider
		public Collider2D otherCollider
		{
			get { return this.contactOtherCollider; }
		}
	}

	public class Collision2D
	{
		private Collider2D hitCollider;

		private Collider2D ownCollider;

		private Vector2 collisionRelativeVelocity;

		private ContactPoint2D[] collisionContacts;

		internal Collision2D(Collider2D collider, Collider2D otherCollider, Vector2 relativeVelocity, ContactPoint2D[] contacts)
		{
			this.hitCollider = collider;
			this.ownCollider = otherCollider;
			this.collisionRelativeVelocity = relativeVelocity;
			this.collisionContacts = contacts;
		}

		// the collider that was hit
		public Collider2D collider
		{
			get { return this.hitCollider; }
		}

		// the receiving object's own collider
		public Collider2D otherCollider
		{
			get { return this.ownCollider; }
		}

		public Rigidbody2D rigidbody
		{
			get { return this.hitCollider != null ? this.hitCollider.attachedRigidbody : null; }
		}

		public Rigidbody2D otherRigidbody
		{
			get { return this.ownCollider != null ? this.ownCollider.attachedRigidbody : null; }
		}

		// the hit Rigidbody2D's object if there is one, else the hit collider's
		public GameObject gameObject
		{
			get
			{
				Rigidbody2D body = this.rigidbody;
				if(body != null)
				{
					return body.gameObject;
				}
				return this.hitCollider != null ? this.hitCollider.gameObject : null;
			}
		}

		public Transform transform
		{
			get
			{
				GameObject hit = this.gameObject;
				return hit != null ? hit.transform : null;
			}
		}

		// the other body's velocity minus this one's
		public Vector2 relativeVelocity
		{
			get { return this.collisionRelativeVelocity; }
		}

		// empty for OnCollisionExit2D
		public ContactPoint2D[] contacts
		{
			get { return this.collisionContacts; }
		}
	}
}
