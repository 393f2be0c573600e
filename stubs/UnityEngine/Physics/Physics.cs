// Stand-in for Unity's Physics (UnityEngine): rays, shape casts and overlap checks over the scene's enabled 3D colliders, gravity, and ignored layer and collider pairs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;

		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

		public const int AllLayers = ~0;

		private static readonly Vector3 DefaultGravity = new Vector3(0, -9.81f, 0);

		// bit j of ignoredLayers[i]: layers i and j don't collide
		private static readonly uint[] ignoredLayers = new uint[32];

		private static readonly HashSet<PhysicsPair> ignoredPairs = new HashSet<PhysicsPair>();

		public static Vector3 gravity { get; set; } = DefaultGravity;

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return First(Cast(origin, direction, maxDistance, layerMask, 0, null, false), out hitInfo);
		}

		// Every collider the ray enters, nearest first; a collider the ray starts in is not hit.
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(origin, direction, maxDistance, layerMask, 0, null, false);
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return First(Cast(origin, direction, maxDistance, layerMask, radius, null, false), out hitInfo);
		}

		// Colliders the sphere overlaps at the start come first, with distance 0 and point zero.
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(origin, direction, maxDistance, layerMask, radius, null, true);
		}

		// The capsule sweeps as its bounds (the box around both end spheres).
		public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			Vector3 center, extents;
			CapsuleBox(point1, point2, radius, out center, out extents);
			return First(Cast(center, direction, maxDistance, layerMask, 0, extents, false), out hitInfo);
		}

		public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			Vector3 center, extents;
			CapsuleBox(point1, point2, radius, out center, out extents);
			return Cast(center, direction, maxDistance, layerMask, 0, extents, true);
		}

		public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
		{
			foreach(Collider collider in PhysicsWorld.ActiveColliders())
			{
				if(InMask(collider, layerMask) && PhysicsGeometry.SphereOverlaps(position, radius, collider.GetWorldShape()))
				{
					return true;
				}
			}
			return false;
		}

		public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layerMask = DefaultRaycastLayers)
		{
			foreach(Collider collider in PhysicsWorld.ActiveColliders())
			{
				if(InMask(collider, layerMask) && PhysicsGeometry.CapsuleOverlaps(start, end, radius, collider.GetWorldShape()))
				{
					return true;
				}
			}
			return false;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			List<Collider> found = new List<Collider>();
			foreach(Collider collider in PhysicsWorld.ActiveColliders())
			{
				if(InMask(collider, layerMask) && PhysicsGeometry.SphereOverlaps(position, radius, collider.GetWorldShape()))
				{
					found.Add(collider);
				}
			}
			return found.ToArray();
		}

		// Ignored pairs get no trigger or collision messages and don't block each other's CharacterController.
		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
		{
			if(collider1 == null || collider2 == null)
			{
				return;
			}
			PhysicsPair pair = new PhysicsPair(collider1, collider2);
			if(ignore)
			{
				ignoredPairs.Add(pair);
			}
			else
			{
				ignoredPairs.Remove(pair);
			}
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if(layer1 < 0 || layer1 > 31 || layer2 < 0 || layer2 > 31)
			{
				Debug.LogError("Layer numbers must be between 0 and 31.");
				return;
			}
			SetLayerBit(ignoredLayers, layer1, layer2, ignore);
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2)
		{
			return GetLayerBit(ignoredLayers, layer1, layer2);
		}

		// ----------------------------------------------------------------------------------------
		// shared with the physics step, the controller and Physics2D
		// ----------------------------------------------------------------------------------------

		internal static bool IgnoresPair(Collider a, Collider b)
		{
			return GetLayerBit(ignoredLayers, a.gameObject.layer, b.gameObject.layer) ||
				ignoredPairs.Contains(new PhysicsPair(a, b));
		}

		internal static void ResetSettings()
		{
			gravity = DefaultGravity;
			Array.Clear(ignoredLayers, 0, ignoredLayers.Length);
			ignoredPairs.Clear();
		}

		internal static void SetLayerBit(uint[] matrix, int layer1, int layer2, bool value)
		{
			if(value)
			{
				matrix[layer1] |= 1u << layer2;
				matrix[layer2] |= 1u << layer1;
			}
			else
			{
				matrix[layer1] &= ~(1u << layer2);
				matrix[layer2] &= ~(1u << layer1);
			}
		}

		internal static bool GetLayerBit(uint[] matrix, int layer1, int layer2)
		{
			if(layer1 < 0 || layer1 > 31 || layer2 < 0 || layer2 > 31)
			{
				return false;
			}
			return (matrix[layer1] & (1u << layer2)) != 0;
		}

		private static bool InMask(Collider collider, int layerMask)
		{
			int layer = collider.gameObject.layer;
			return layer >= 0 && layer < 32 && (layerMask & (1 << layer)) != 0;
		}

		private static void CapsuleBox(Vector3 point1, Vector3 point2, float radius, out Vector3 center, out Vector3 extents)
		{
			radius = Math.Abs(radius);
			center = (point1 + point2) * 0.5f;
			extents = PhysicsGeometry.Abs(point2 - point1) * 0.5f + new Vector3(radius, radius, radius);
		}

		private static bool First(RaycastHit[] hits, out RaycastHit hitInfo)
		{
			if(hits.Length > 0)
			{
				hitInfo = hits[0];
				return true;
			}
			hitInfo = new RaycastHit();
			return false;
		}

		// Sweeps a sphere of radius (a ray for 0) or a box of half size boxExtents along direction.
		// Shapes overlapping at the start are reported only when includeStart is set (the *All shape casts).
		private static RaycastHit[] Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask,
			float radius, Vector3? boxExtents, bool includeStart)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 dir = PhysicsGeometry.Normalize(direction);
			if(PhysicsGeometry.Dot(dir, dir) < 0.5f || maxDistance < 0)
			{
				return hits.ToArray();
			}
			radius = Math.Abs(radius);
			foreach(Collider collider in PhysicsWorld.ActiveColliders())
			{
				if(!InMask(collider, layerMask))
				{
					continue;
				}
				float distance;
				Vector3 point, normal;
				bool startedInside;
				if(PhysicsGeometry.Sweep(origin, dir, maxDistance, radius, boxExtents, collider.GetWorldShape(),
					out distance, out point, out normal, out startedInside))
				{
					if(!startedInside)
					{
						hits.Add(new RaycastHit(collider, point, normal, distance));
					}
					else if(includeStart)
					{
						hits.Add(new RaycastHit(collider, new Vector3(0, 0, 0), -dir, 0));
					}
				}
			}
			// Sorting by distance puts every *All cast nearest first, with starting overlaps
			// (distance 0) at the front. Unity leaves the order of RaycastAll and the other *All
			// results undefined, so code that relies on this order works only in this stub.
			return hits.OrderBy(hit => hit.distance).ToArray();
		}
	}

	// An unordered pair of colliders, compared by reference.
	internal struct PhysicsPair : IEquatable<PhysicsPair>
	{
		public readonly object a;

		public readonly object b;

		public PhysicsPair(object a, object b)
		{
			this.a = a;
			this.b = b;
		}

		public bool Equals(PhysicsPair other)
		{
			return (object.ReferenceEquals(this.a, other.a) && object.ReferenceEquals(this.b, other.b)) ||
				(object.ReferenceEquals(this.a, other.b) && object.ReferenceEquals(this.b, other.a));
		}

		public override bool Equals(object obj)
		{
			return obj is PhysicsPair && this.Equals((PhysicsPair)obj);
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this.a) ^
				System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this.b);
		}
	}
}
