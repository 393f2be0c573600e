// Stand-in for Unity's Rigidbody (UnityEngine): velocity, gravity and forces move the body each fixed step; MovePosition/MoveRotation land at the next step. No collision response.
using System;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity = new Vector3(0, 0, 0);

		public float mass = 1;

		public bool useGravity = true;

		public bool isKinematic;

		public RigidbodyConstraints constraints = RigidbodyConstraints.None;

		// forces waiting for the next fixed step: per second (Force, Acceleration) and at once (Impulse, VelocityChange)
		private Vector3 pendingAcceleration;

		private Vector3 pendingVelocityChange;

		private bool hasMovePosition;

		private Vector3 movePosition;

		private bool hasMoveRotation;

		private Quaternion moveRotation;

		// Teleports the body (the Transform's world position).
		public Vector3 position
		{
			get { return this.transform.position; }
			set { this.transform.position = value; }
		}

		public Quaternion rotation
		{
			get { return this.transform.rotation; }
			set { this.transform.rotation = value; }
		}

		public void MovePosition(Vector3 position)
		{
			this.hasMovePosition = true;
			this.movePosition = position;
		}

		public void MoveRotation(Quaternion rot)
		{
			this.hasMoveRotation = true;
			this.moveRotation = rot;
		}

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			float inverseMass = this.mass > 0 ? 1 / this.mass : 0;
			if(ForceMode.Force == mode)
			{
				this.pendingAcceleration = this.pendingAcceleration + force * inverseMass;
			}
			else if(ForceMode.Acceleration == mode)
			{
				this.pendingAcceleration = this.pendingAcceleration + force;
			}
			else if(ForceMode.Impulse == mode)
			{
				this.pendingVelocityChange = this.pendingVelocityChange + force * inverseMass;
			}
			else
			{
				this.pendingVelocityChange = this.pendingVelocityChange + force;
			}
		}

		// Without rotation dynamics the position of the force only matters for torque, which is not simulated.
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
		{
			this.AddForce(force, mode);
		}

		// A push away from explosionPosition (lowered by upwardsModifier for the direction), falling off
		// linearly to 0 at explosionRadius; nothing outside the radius. A radius of 0 pushes at full force.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0, ForceMode mode = ForceMode.Force)
		{
			Vector3 bodyPosition = this.transform.position;
			float distance = PhysicsGeometry.Length(bodyPosition - explosionPosition);
			if(explosionRadius > 0 && distance > explosionRadius)
			{
				return;
			}
			float falloff = explosionRadius > 0 ? 1 - distance / explosionRadius : 1;
			Vector3 origin = explosionPosition - new Vector3(0, upwardsModifier, 0);
			Vector3 direction = PhysicsGeometry.Normalize(bodyPosition - origin);
			if(PhysicsGeometry.Dot(direction, direction) < 0.5f)
			{
				direction = new Vector3(0, 1, 0);
			}
			this.AddForce(direction * (explosionForce * falloff), mode);
		}

		// One fixed step: pending moves, then (unless kinematic) forces, gravity and velocity.
		internal void Simulate(float deltaTime)
		{
			if(this.hasMoveRotation)
			{
				this.hasMoveRotation = false;
				this.transform.rotation = this.moveRotation;
			}
			if(this.hasMovePosition)
			{
				this.hasMovePosition = false;
				this.transform.position = this.movePosition;
			}
			if(!this.isKinematic)
			{
				Vector3 v = this.velocity + this.pendingAcceleration * deltaTime + this.pendingVelocityChange;
				if(this.useGravity)
				{
					v = v + Physics.gravity * deltaTime;
				}
				if((this.constraints & RigidbodyConstraints.FreezePositionX) != 0)
				{
					v.x = 0;
				}
				if((this.constraints & RigidbodyConstraints.FreezePositionY) != 0)
				{
					v.y = 0;
				}
				if((this.constraints & RigidbodyConstraints.FreezePositionZ) != 0)
				{
					v.z = 0;
				}
				this.velocity = v;
				if(v.x != 0 || v.y != 0 || v.z != 0)
				{
					this.transform.position = this.transform.position + v * deltaTime;
				}
			}
			this.pendingAcceleration = new Vector3(0, 0, 0);
			this.pendingVelocityChange = new Vector3(0, 0, 0);
		}
	}
}
