// Stand-in for Unity's physics scene (UnityEngine, internal): finds the live colliders and runs the fixed step (bodies move, then trigger and collision messages between overlapping pairs).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class PhysicsWorld
	{
		private class PairState
		{
			public object a;

			public object b;

			public bool trigger;
		}

		private static Dictionary<PhysicsPair, PairState> pairs = new Dictionary<PhysicsPair, PairState>();

		private static Dictionary<PhysicsPair, PairState> pairs2D = new Dictionary<PhysicsPair, PairState>();

		// Enabled 3D colliders on active objects.
		internal static List<Collider> ActiveColliders()
		{
			List<Collider> list = new List<Collider>();
			foreach(Collider collider in Object.FindObjectsOfType<Collider>())
			{
				if(collider != null && collider.enabled && collider.gameObject.activeInHierarchy)
				{
					list.Add(collider);
				}
			}
			return list;
		}

		// Enabled 2D colliders on active objects.
		internal static List<Collider2D> ActiveColliders2D()
		{
			List<Collider2D> list = new List<Collider2D>();
			foreach(Collider2D collider in Object.FindObjectsOfType<Collider2D>())
			{
				if(collider != null && collider.enabled && collider.gameObject.activeInHierarchy)
				{
					list.Add(collider);
				}
			}
			return list;
		}

		// Whether transform is root or below it.
		internal static bool IsWithin(Transform transform, Transform root)
		{
			while(transform != null)
			{
				if(object.ReferenceEquals(transform, root))
				{
					return true;
				}
				transform = transform.parent;
			}
			return false;
		}

		/// <summary>
		/// Bodies only move by their own velocity and forces: overlapping colliders are reported to
		/// scripts but never pushed apart, unlike Unity, whose solver separates colliding
		/// non-trigger bodies.
		/// </summary>
		internal static void Step(float fixedDeltaTime)
		{
			foreach(Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
			{
				if(body != null && body.gameObject.activeInHierarchy)
				{
					body.Simulate(fixedDeltaTime);
				}
			}
			foreach(Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
			{
				if(body != null && body.gameObject.activeInHierarchy)
				{
					body.Simulate(fixedDeltaTime);
				}
			}
			// CharacterController.Move moves at once when called, so controllers are already where they were asked to go.
			Contacts3D();
			Contacts2D();
		}

		internal static void Reset()
		{
			pairs.Clear();
			pairs2D.Clear();
			Physics.ResetSettings();
			Physics2D.ResetSettings();
		}

		// ----------------------------------------------------------------------------------------
		// 3D
		// ----------------------------------------------------------------------------------------

		private static void Contacts3D()
		{
			List<Collider> colliders = ActiveColliders();
			int count = colliders.Count;
			Shape3D[] shapes = new Shape3D[count];
			Rigidbody[] bodies = new Rigidbody[count];
			for(int i = 0; i < count; i++)
			{
				shapes[i] = colliders[i].GetWorldShape();
				bodies[i] = colliders[i].attachedRigidbody;
			}

			Dictionary<PhysicsPair, PairState> current = new Dictionary<PhysicsPair, PairState>();
			for(int i = 0; i < count; i++)
			{
				for(int j = i + 1; j < count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if(object.ReferenceEquals(a.gameObject, b.gameObject) ||
						(bodies[i] != null && object.ReferenceEquals(bodies[i], bodies[j])))
					{
						continue;
					}
					bool trigger = a.isTrigger || b.isTrigger;
					if(trigger)
					{
						// a trigger needs a rigidbody (kinematic or not) or a character controller on one side
						if(bodies[i] == null && bodies[j] == null && !(a is CharacterController) && !(b is CharacterController))
						{
							continue;
						}
					}
					else if(!IsDynamic(bodies[i]) && !IsDynamic(bodies[j]))
					{
						// a collision needs a non-kinematic rigidbody on one side
						continue;
					}
					if(Physics.IgnoresPair(a, b) || !PhysicsGeometry.ShapesOverlap(shapes[i], shapes[j]))
					{
						continue;
					}
					PairState state = new PairState();
					state.a = a;
					state.b = b;
					state.trigger = trigger;
					current[new PhysicsPair(a, b)] = state;
				}
			}

			Dictionary<PhysicsPair, PairState> previous = pairs;
			pairs = current;
			SendPhases(previous, current, Send3D, pair => IsLive((Collider)pair.a) && IsLive((Collider)pair.b));
		}

		// Sends Stay to the pairs that go on, Exit (for a pair that changed between trigger and
		// collision) and Enter to the new ones, and Exit to the ended ones whose colliders both still
		// live: a pair that ended because a collider was disabled, deactivated or destroyed gets no
		// exit, as in Unity.
		private static void SendPhases(Dictionary<PhysicsPair, PairState> previous, Dictionary<PhysicsPair, PairState> current,
			Action<PairState, string> send, Func<PairState, bool> live)
		{
			foreach(KeyValuePair<PhysicsPair, PairState> entry in current)
			{
				PairState old;
				if(previous.TryGetValue(entry.Key, out old) && old.trigger == entry.Value.trigger)
				{
					send(entry.Value, "Stay");
				}
				else
				{
					if(old != null)
					{
						send(old, "Exit");
					}
					send(entry.Value, "Enter");
				}
			}
			foreach(KeyValuePair<PhysicsPair, PairState> entry in previous)
			{
				if(!current.ContainsKey(entry.Key) && live(entry.Value))
				{
					send(entry.Value, "Exit");
				}
			}
		}

		private static bool IsDynamic(Rigidbody body)
		{
			return body != null && !body.isKinematic;
		}

		private static bool IsLive(Collider collider)
		{
			return collider != null && collider.enabled && collider.gameObject.activeInHierarchy;
		}

		private static void Send3D(PairState pair, string phase)
		{
			Collider a = (Collider)pair.a, b = (Collider)pair.b;
			if(a == null || b == null)
			{
				return;
			}
			if(pair.trigger)
			{
				Deliver(a.gameObject, a.attachedRigidbody, "OnTrigger" + phase, b);
				Deliver(b.gameObject, b.attachedRigidbody, "OnTrigger" + phase, a);
			}
			else
			{
				Deliver(a.gameObject, a.attachedRigidbody, "OnCollision" + phase, MakeCollision(a, b, phase));
				if(b != null && a != null)
				{
					Deliver(b.gameObject, b.attachedRigidbody, "OnCollision" + phase, MakeCollision(b, a, phase));
				}
			}
		}

		private static Collision MakeCollision(Collider self, Collider other, string phase)
		{
			Rigidbody selfBody = self.attachedRigidbody;
			Rigidbody otherBody = other.attachedRigidbody;
			Vector3 relativeVelocity = (otherBody != null ? otherBody.velocity : new Vector3(0, 0, 0)) -
				(selfBody != null ? selfBody.velocity : new Vector3(0, 0, 0));
			ContactPoint[] contacts;
			if("Exit" == phase)
			{
				contacts = new ContactPoint[0];
			}
			else
			{
				Vector3 point, normal;
				PhysicsGeometry.Contact(self.GetWorldShape(), other.GetWorldShape(), out point, out normal);
				// One contact point is built for each collision, where Unity can report several
				// for a single contact.
				contacts = new ContactPoint[] { new ContactPoint(point, normal, self, other) };
			}
			return new Collision(other, otherBody, relativeVelocity, contacts);
		}

		// ----------------------------------------------------------------------------------------
		// 2D
		// ----------------------------------------------------------------------------------------

		private static void Contacts2D()
		{
			List<Collider2D> colliders = ActiveColliders2D();
			int count = colliders.Count;
			Shape2D[] shapes = new Shape2D[count];
			Rigidbody2D[] bodies = new Rigidbody2D[count];
			for(int i = 0; i < count; i++)
			{
				shapes[i] = colliders[i].GetWorldShape();
				Rigidbody2D body = colliders[i].attachedRigidbody;
				// a static body behaves as no body
				bodies[i] = body != null && RigidbodyType2D.Static != body.bodyType ? body : null;
			}

			Dictionary<PhysicsPair, PairState> current = new Dictionary<PhysicsPair, PairState>();
			for(int i = 0; i < count; i++)
			{
				for(int j = i + 1; j < count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					if(object.ReferenceEquals(a.gameObject, b.gameObject) ||
						(bodies[i] != null && object.ReferenceEquals(bodies[i], bodies[j])))
					{
						continue;
					}
					bool trigger = a.isTrigger || b.isTrigger;
					if(trigger)
					{
						if(bodies[i] == null && bodies[j] == null)
						{
							continue;
						}
					}
					else if(!IsDynamic2D(bodies[i]) && !IsDynamic2D(bodies[j]))
					{
						continue;
					}
					if(Physics2D.IgnoresPair(a, b) || !PhysicsGeometry.ShapesOverlap2D(shapes[i], shapes[j]))
					{
						continue;
					}
					PairState state = new PairState();
					state.a = a;
					state.b = b;
					state.trigger = trigger;
					current[new PhysicsPair(a, b)] = state;
				}
			}

			Dictionary<PhysicsPair, PairState> previous = pairs2D;
			pairs2D = current;
			SendPhases(previous, current, Send2D, pair => IsLive2D((Collider2D)pair.a) && IsLive2D((Collider2D)pair.b));
		}

		private static bool IsDynamic2D(Rigidbody2D body)
		{
			return body != null && RigidbodyType2D.Dynamic == body.bodyType;
		}

		private static bool IsLive2D(Collider2D collider)
		{
			return collider != null && collider.enabled && collider.gameObject.activeInHierarchy;
		}

		private static void Send2D(PairState pair, string phase)
		{
			Collider2D a = (Collider2D)pair.a, b = (Collider2D)pair.b;
			if(a == null || b == null)
			{
				return;
			}
			if(pair.trigger)
			{
				Deliver(a.gameObject, a.attachedRigidbody, "OnTrigger" + phase + "2D", b);
				Deliver(b.gameObject, b.attachedRigidbody, "OnTrigger" + phase + "2D", a);
			}
			else
			{
				Deliver(a.gameObject, a.attachedRigidbody, "OnCollision" + phase + "2D", MakeCollision2D(a, b, phase));
				if(b != null && a != null)
				{
					Deliver(b.gameObject, b.attachedRigidbody, "OnCollision" + phase + "2D", MakeCollision2D(b, a, phase));
				}
			}
		}

		private static Collision2D MakeCollision2D(Collider2D self, Collider2D other, string phase)
		{
			Rigidbody2D selfBody = self.attachedRigidbody;
			Rigidbody2D otherBody = other.attachedRigidbody;
			Vector2 relativeVelocity = (otherBody != null ? otherBody.velocity : new Vector2(0, 0)) -
				(selfBody != null ? selfBody.velocity : new Vector2(0, 0));
			ContactPoint2D[] contacts;
			if("Exit" == phase)
			{
				contacts = new ContactPoint2D[0];
			}
			else
			{
				Vector2 point, normal;
				PhysicsGeometry.Contact2D(self.GetWorldShape(), other.GetWorldShape(), out point, out normal);
				contacts = new ContactPoint2D[] { new ContactPoint2D(point, normal, other, self) };
			}
			return new Collision2D(other, self, relativeVelocity, contacts);
		}

		// ----------------------------------------------------------------------------------------

		// Sends to the collider's object and, if the rigidbody sits on another object, to that one too.
		private static void Deliver(GameObject target, Component body, string message, object argument)
		{
			if(target != null)
			{
				target.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
			}
			if(body != null && !object.ReferenceEquals(body.gameObject, target) && body.gameObject != null)
			{
				body.gameObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
