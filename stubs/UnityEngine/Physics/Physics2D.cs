// Stand-in for Unity's Physics2D (UnityEngine): rays, shape casts and overlap checks over the scene's enabled 2D colliders in the XY plane, gravity, and ignored layer and collider pairs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Physics2D
	{
		public const int IgnoreRaycastLayer = 1 << 2;

		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

		public const int AllLayers = ~0;

		private static readonly Vector2 DefaultGravity = new Vector2(0, -9.81f);

		private static readonly uint[] ignoredLayers = new uint[32];

		private static readonly HashSet<PhysicsPair> ignoredPairs = new HashSet<PhysicsPair>();

		public static Vector2 gravity { get; set; } = DefaultGravity;

		// A miss has no collider. A ray starting in a collider hits it at distance 0.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
		{
			return First(Cast(origin, direction, distance, layerMask, minDepth, maxDepth, 0, null));
		}

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
		{
			return Cast(origin, direction, distance, layerMask, minDepth, maxDepth, 0, null);
		}

		// The box (turned by angle degrees) sweeps as its bounds.
		public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
		{
			return First(Cast(origin, direction, distance, layerMask, minDepth, maxDepth, 0, BoxExtents(size, angle)));
		}

		public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
		{
			return Cast(origin, direction, distance, layerMask, minDepth, maxDepth, 0, BoxExtents(size, angle));
		}

		public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
		{
			return First(Cast(origin, direction, distance, layerMask, minDepth, maxDepth, Math.Abs(radius), null));
		}

		public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
		{
			return Cast(origin, direction, distance, layerMask, minDepth, maxDepth, Math.Abs(radius), null);
		}

		// pointA and pointB are opposite corners of the area.
		public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
		{
			return FirstOrNull(OverlapAreaAll(pointA, pointB, layerMask, minDepth, maxDepth));
		}

		public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
		{
			float cx = (pointA.x + pointB.x) * 0.5f, cy = (pointA.y + pointB.y) * 0.5f;
			float ex = Math.Abs(pointB.x - pointA.x) * 0.5f, ey = Math.Abs(pointB.y - pointA.y) * 0.5f;
			return Overlap(layerMask, minDepth, maxDepth, shape => PhysicsGeometry.RectOverlaps2D(cx, cy, ex, ey, shape));
		}

		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
		{
			return FirstOrNull(OverlapCircleAll(point, radius, layerMask, minDepth, maxDepth));
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
		{
			float r = Math.Abs(radius);
			return Overlap(layerMask, minDepth, maxDepth, shape => PhysicsGeometry.CircleOverlaps2D(point.x, point.y, r, shape));
		}

		public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
		{
			return FirstOrNull(OverlapPointAll(point, layerMask, minDepth, maxDepth));
		}

		public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
		{
			return Overlap(layerMask, minDepth, maxDepth, shape => PhysicsGeometry.CircleOverlaps2D(point.x, point.y, 0, shape));
		}

		// Ignored pairs get no trigger or collision messages.
		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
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
			Physics.SetLayerBit(ignoredLayers, layer1, layer2, ignore);
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2)
		{
			return Physics.GetLayerBit(ignoredLayers, layer1, layer2);
		}

		// ----------------------------------------------------------------------------------------
		// shared with the physics step
		// ----------------------------------------------------------------------------------------

		internal static bool IgnoresPair(Collider2D a, Collider2D b)
		{
			return Physics.GetLayerBit(ignoredLayers, a.gameObject.layer, b.gameObject.layer) ||
				ignoredPairs.Contains(new PhysicsPair(a, b));
		}

		internal static void ResetSettings()
		{
			gravity = DefaultGravity;
			Array.Clear(ignoredLayers, 0, ignoredLayers.Length);
			ignoredPairs.Clear();
		}

		private static bool InMask(Collider2D collider, int layerMask)
		{
			int layer = collider.gameObject.layer;
			return layer >= 0 && layer < 32 && (layerMask & (1 << layer)) != 0;
		}

		private static Vector2 BoxExtents(Vector2 size, float angle)
		{
			double radians = angle * Math.PI / 180.0;
			float cos = (float)Math.Abs(Math.Cos(radians)), sin = (float)Math.Abs(Math.Sin(radians));
			float hx = Math.Abs(size.x) * 0.5f, hy = Math.Abs(size.y) * 0.5f;
			// For size (2, 2) at 45 degrees both half sizes become about 0.707 + 0.707 = 1.414, so
			// the swept square is about 2.83 wide and hits more than the turned box would, unlike
			// Unity, whose BoxCast sweeps the box at its angle.
			return new Vector2(cos * hx + sin * hy, sin * hx + cos * hy);
		}

		private static RaycastHit2D First(RaycastHit2D[] hits)
		{
			return hits.Length > 0 ? hits[0] : new RaycastHit2D();
		}

		private static Collider2D FirstOrNull(Collider2D[] colliders)
		{
			return colliders.Length > 0 ? colliders[0] : null;
		}

		private static Collider2D[] Overlap(int layerMask, float minDepth, float maxDepth, Func<Shape2D, bool> test)
		{
			List<Collider2D> found = new List<Collider2D>();
			foreach(Collider2D collider in PhysicsWorld.ActiveColliders2D())
			{
				if(InMask(collider, layerMask))
				{
					Shape2D shape = collider.GetWorldShape();
					if(PhysicsGeometry.InDepth(shape, minDepth, maxDepth) && test(shape))
					{
						found.Add(collider);
					}
				}
			}
			return found.ToArray();
		}

		// Sweeps a circle of radius (a ray for 0) or a box of half size boxExtents along direction, nearest first.
		// A shape that overlaps at the start is hit at distance 0 with its point at the origin.
		private static RaycastHit2D[] Cast(Vector2 origin, Vector2 direction, float distance, int layerMask,
			float minDepth, float maxDepth, float radius, Vector2? boxExtents)
		{
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			if(distance < 0)
			{
				return hits.ToArray();
			}
			float length = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
			float dx = length > 1e-9f ? direction.x / length : 0;
			float dy = length > 1e-9f ? direction.y / length : 0;
			foreach(Collider2D collider in PhysicsWorld.ActiveColliders2D())
			{
				if(!InMask(collider, layerMask))
				{
					continue;
				}
				Shape2D shape = collider.GetWorldShape();
				if(!PhysicsGeometry.InDepth(shape, minDepth, maxDepth))
				{
					continue;
				}
				float hitDistance, px, py, nx, ny;
				bool startedInside;
				if(PhysicsGeometry.Sweep2D(origin.x, origin.y, dx, dy, distance, radius, boxExtents, shape,
					out hitDistance, out px, out py, out nx, out ny, out startedInside))
				{
					if(startedInside)
					{
						hits.Add(new RaycastHit2D(collider, origin, new Vector2(-dx, -dy), origin, 0, 0));
					}
					else
					{
						float fraction = float.IsInfinity(distance) || distance <= 0 ? 0 : hitDistance / distance;
						Vector2 centroid = new Vector2(origin.x + dx * hitDistance, origin.y + dy * hitDistance);
						hits.Add(new RaycastHit2D(collider, new Vector2(px, py), new Vector2(nx, ny), centroid, hitDistance, fraction));
					}
				}
			}
			return hits.OrderBy(hit => hit.distance).ToArray();
		}
	}
}
