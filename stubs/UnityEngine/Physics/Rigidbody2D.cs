// Stand-in for Unity's Rigidbody2D (UnityEngine): a body in the XY plane; dynamic bodies take forces and gravity, dynamic and kinematic ones move by their velocity each fixed step, static ones stay.
using System;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;

		public Vector2 velocity = new Vector2(0, 0);

		public float mass = 1;

		public float gravityScale = 1;

		public RigidbodyConstraints2D constraints = RigidbodyConstraints2D.None;

		private Vector2 pendingAcceleration;

		private Vector2 pendingVelocityChange;

		private bool hasMovePosition;

		private Vector2 movePosition;

		private bool hasMoveRotation;

		private float moveRotation;

		public bool isKinematic
		{
			get { return RigidbodyType2D.Kinematic == this.bodyType; }
			set { this.bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
		}

		// The Transform's world X and Y; setting it keeps the depth.
		public Vector2 position
		{
			get
			{
				Vector3 p = this.transform.position;
				return new Vector2(p.x, p.y);
			}
			set
			{
				Vector3 p = this.transform.position;
				this.transform.position = new Vector3(value.x, value.y, p.z);
			}
		}

		public void MovePosition(Vector2 position)
		{
			this.hasMovePosition = true;
			this.movePosition = position;
		}

		// angle in degrees around Z
		public void MoveRotation(float angle)
		{
			this.hasMoveRotation = true;
			this.moveRotation = angle;
		}

		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			float inverseMass = this.mass > 0 ? 1 / this.mass : 0;
			if(ForceMode2D.Force == mode)
			{
				this.pendingAcceleration = this.pendingAcceleration + force * inverseMass;
			}
			else
			{
				this.pendingVelocityChange = this.pendingVelocityChange + force * inverseMass;
			}
		}

		// Without rotation dynamics the position of the force only matters for torque, which is not simulated.
		public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force)
		{
			this.AddForce(force, mode);
		}

		internal void Simulate(float deltaTime)
		{
			if(RigidbodyType2D.Static != this.bodyType)
			{
				if(this.hasMoveRotation)
				{
					Vector3 euler = this.transform.eulerAngles;
					this.transform.rotation = Quaternion.Euler(euler.x, euler.y, this.moveRotation);
				}
				if(this.hasMovePosition)
				{
					this.position = this.movePosition;
				}
				Vector2 v = this.velocity;
				if(RigidbodyType2D.Dynamic == this.bodyType)
				{
					v = v + this.pendingAcceleration * deltaTime + this.pendingVelocityChange +
						Physics2D.gravity * (this.gravityScale * deltaTime);
				}
				if((this.constraints & RigidbodyConstraints2D.FreezePositionX) != 0)
				{
					v.x = 0;
				}
				if((this.constraints & RigidbodyConstraints2D.FreezePositionY) != 0)
				{
					v.y = 0;
				}
				this.velocity = v;
				if(v.x != 0 || v.y != 0)
				{
					Vector3 p = this.transform.position;
					this.transform.position = new Vector3(p.x + v.x * deltaTime, p.y + v.y * deltaTime, p.z);
				}
			}
			this.hasMovePosition = false;
			this.hasMoveRotation = false;
			this.pendingAcceleration = new Vector2(0, 0);
			this.pendingVelocityChange = new Vector2(0, 0);
		}
	}
}
