// Stand-in for Unity's physics geometry (UnityEngine, internal): world shapes of colliders and the ray, sweep and overlap tests that Physics and Physics2D run over them.
using System;

namespace UnityEngine
{
	// A collider in world space: an axis-aligned box (box, capsule, character controller; rotation widens the box) or a sphere.
	internal struct Shape3D
	{
		public bool isSphere;
		public Vector3 center;
		public Vector3 extents;
		public float radius;

		public static Shape3D Box(Vector3 center, Vector3 extents)
		{
			Shape3D shape = new Shape3D();
			shape.center = center;
			shape.extents = extents;
			return shape;
		}

		public static Shape3D Sphere(Vector3 center, float radius)
		{
			Shape3D shape = new Shape3D();
			shape.isSphere = true;
			shape.center = center;
			shape.radius = radius;
			shape.extents = new Vector3(radius, radius, radius);
			return shape;
		}

		public Vector3 min
		{
			get { return this.center - this.extents; }
		}

		public Vector3 max
		{
			get { return this.center + this.extents; }
		}
	}

	// A 2D collider in the XY plane of the world: an axis-aligned rectangle or a circle, at the depth z of its transform.
	internal struct Shape2D
	{
		public bool isCircle;
		public float cx;
		public float cy;
		public float ex;
		public float ey;
		public float radius;
		public float z;

		public static Shape2D Rect(float cx, float cy, float ex, float ey, float z)
		{
			Shape2D shape = new Shape2D();
			shape.cx = cx;
			shape.cy = cy;
			shape.ex = ex;
			shape.ey = ey;
			shape.z = z;
			return shape;
		}

		public static Shape2D Circle(float cx, float cy, float radius, float z)
		{
			Shape2D shape = new Shape2D();
			shape.isCircle = true;
			shape.cx = cx;
			shape.cy = cy;
			shape.radius = radius;
			shape.ex = radius;
			shape.ey = radius;
			shape.z = z;
			return shape;
		}
	}

	internal static class PhysicsGeometry
	{
		internal const float Epsilon = 1e-6f;

		internal static float Get(Vector3 v, int axis)
		{
			return axis == 0 ? v.x : (axis == 1 ? v.y : v.z);
		}

		internal static Vector3 Axis(int axis, float value)
		{
			return axis == 0 ? new Vector3(value, 0, 0) : (axis == 1 ? new Vector3(0, value, 0) : new Vector3(0, 0, value));
		}

		internal static Vector3 Abs(Vector3 v)
		{
			return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
		}

		internal static Vector3 Min(Vector3 a, Vector3 b)
		{
			return new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z));
		}

		internal static Vector3 Max(Vector3 a, Vector3 b)
		{
			return new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z));
		}

		internal static float Dot(Vector3 a, Vector3 b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		internal static float Length(Vector3 v)
		{
			return (float)Math.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
		}

		internal static Vector3 Normalize(Vector3 v)
		{
			float length = Length(v);
			return length > 1e-9f ? new Vector3(v.x / length, v.y / length, v.z / length) : new Vector3(0, 0, 0);
		}

		internal static Vector3 ClosestPointOnBox(Vector3 point, Vector3 center, Vector3 extents)
		{
			return new Vector3(
				Math.Max(center.x - extents.x, Math.Min(point.x, center.x + extents.x)),
				Math.Max(center.y - extents.y, Math.Min(point.y, center.y + extents.y)),
				Math.Max(center.z - extents.z, Math.Min(point.z, center.z + extents.z)));
		}

		internal static Vector3 ClosestPointOnSegment(Vector3 point, Vector3 a, Vector3 b)
		{
			Vector3 ab = b - a;
			float lengthSq = Dot(ab, ab);
			if(lengthSq < 1e-12f)
			{
				return a;
			}
			float t = Math.Max(0, Math.Min(1, Dot(point - a, ab) / lengthSq));
			return a + ab * t;
		}

		// ----------------------------------------------------------------------------------------
		// world shapes from a collider's local values and its Transform (position, rotation, scale)
		// ----------------------------------------------------------------------------------------

		// The axis-aligned world box around a local box: its 8 corners go through Transform.TransformPoint.
		internal static Shape3D BoxShape(Transform transform, Vector3 localCenter, Vector3 localExtents)
		{
			// A box turned 45 degrees about Z with local half size 1 gets world half sizes of
			// about 1.414 in X and Y, so points near the corners of those bounds count as hits,
			// unlike Unity, whose box colliders keep their orientation.
			Vector3 min = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
			Vector3 max = new Vector3(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity);
			for(int i = 0; i < 8; i++)
			{
				Vector3 corner = new Vector3(
					localCenter.x + ((i & 1) == 0 ? -localExtents.x : localExtents.x),
					localCenter.y + ((i & 2) == 0 ? -localExtents.y : localExtents.y),
					localCenter.z + ((i & 4) == 0 ? -localExtents.z : localExtents.z));
				Vector3 world = transform.TransformPoint(corner);
				min = Min(min, world);
				max = Max(max, world);
			}
			return Shape3D.Box((min + max) * 0.5f, (max - min) * 0.5f);
		}

		// The largest length a local unit axis gets in world space (Unity scales a sphere's radius by the largest scale axis).
		internal static float MaxScale(Transform transform, Vector3 localCenter, bool useZ)
		{
			Vector3 center = transform.TransformPoint(localCenter);
			float scale = Math.Max(
				Length(transform.TransformPoint(localCenter + new Vector3(1, 0, 0)) - center),
				Length(transform.TransformPoint(localCenter + new Vector3(0, 1, 0)) - center));
			if(useZ)
			{
				scale = Math.Max(scale, Length(transform.TransformPoint(localCenter + new Vector3(0, 0, 1)) - center));
			}
			return scale;
		}

		internal static Shape3D SphereShape(Transform transform, Vector3 localCenter, float radius)
		{
			return Shape3D.Sphere(transform.TransformPoint(localCenter), Math.Abs(radius) * MaxScale(transform, localCenter, true));
		}

		// A capsule along local axis direction (0 = X, 1 = Y, 2 = Z), taken as its bounds.
		internal static Shape3D CapsuleShape(Transform transform, Vector3 localCenter, float radius, float height, int direction)
		{
			radius = Math.Abs(radius);
			// With a height under twice the radius the shape becomes a cube of half size radius,
			// and any capsule keeps square corners, so points beyond its rounded ends still hit,
			// unlike Unity, where such a capsule acts as a sphere and the ends are always round.
			float half = Math.Max(Math.Abs(height) * 0.5f, radius);
			Vector3 extents = new Vector3(
				direction == 0 ? half : radius,
				direction == 1 ? half : radius,
				direction == 2 ? half : radius);
			return BoxShape(transform, localCenter, extents);
		}

		internal static Shape2D RectShape(Transform transform, Vector2 offset, Vector2 size)
		{
			float minX = float.PositiveInfinity, minY = float.PositiveInfinity;
			float maxX = float.NegativeInfinity, maxY = float.NegativeInfinity;
			for(int i = 0; i < 4; i++)
			{
				Vector3 corner = new Vector3(
					offset.x + ((i & 1) == 0 ? -size.x : size.x) * 0.5f,
					offset.y + ((i & 2) == 0 ? -size.y : size.y) * 0.5f,
					0);
				Vector3 world = transform.TransformPoint(corner);
				minX = Math.Min(minX, world.x);
				minY = Math.Min(minY, world.y);
				maxX = Math.Max(maxX, world.x);
				maxY = Math.Max(maxY, world.y);
			}
			// A turned 2D box becomes its axis-aligned bounds here, unlike Unity, whose
			// BoxCollider2D stays oriented, so casts and overlaps near the bounds' corners hit in
			// this stub but not in Unity.
			return Shape2D.Rect((minX + maxX) * 0.5f, (minY + maxY) * 0.5f, (maxX - minX) * 0.5f, (maxY - minY) * 0.5f, transform.position.z);
		}

		internal static Shape2D CircleShape(Transform transform, Vector2 offset, float radius)
		{
			Vector3 local = new Vector3(offset.x, offset.y, 0);
			Vector3 center = transform.TransformPoint(local);
			return Shape2D.Circle(center.x, center.y, Math.Abs(radius) * MaxScale(transform, local, false), transform.position.z);
		}

		// ----------------------------------------------------------------------------------------
		// 3D tests
		// ----------------------------------------------------------------------------------------

		// Slab test of the ray origin + direction * t against a box. tNear < 0 means the origin is inside.
		// normal is the face the ray enters through.
		internal static bool RayBox(Vector3 origin, Vector3 direction, Vector3 center, Vector3 extents,
			out float tNear, out float tFar, out Vector3 normal)
		{
			tNear = float.NegativeInfinity;
			tFar = float.PositiveInfinity;
			normal = new Vector3(0, 0, 0);
			for(int axis = 0; axis < 3; axis++)
			{
				float o = Get(origin, axis);
				float d = Get(direction, axis);
				float lo = Get(center, axis) - Get(extents, axis);
				float hi = Get(center, axis) + Get(extents, axis);
				if(Math.Abs(d) < 1e-12f)
				{
					if(o < lo || o > hi)
					{
						return false;
					}
					continue;
				}
				float t1 = (lo - o) / d;
				float t2 = (hi - o) / d;
				float sign = -1;
				if(t1 > t2)
				{
					float swap = t1;
					t1 = t2;
					t2 = swap;
					sign = 1;
				}
				if(t1 > tNear)
				{
					tNear = t1;
					normal = Axis(axis, sign);
				}
				if(t2 < tFar)
				{
					tFar = t2;
				}
				if(tNear > tFar)
				{
					return false;
				}
			}
			return true;
		}

		// The ray origin + direction * t against a sphere. inside is true when the origin is in the sphere.
		internal static bool RaySphere(Vector3 origin, Vector3 direction, Vector3 center, float radius,
			out float t, out bool inside)
		{
			Vector3 m = origin - center;
			float b = Dot(m, direction);
			float c = Dot(m, m) - radius * radius;
			t = 0;
			inside = c <= 0;
			if(inside)
			{
				return true;
			}
			if(b > 0)
			{
				return false;
			}
			float a = Dot(direction, direction);
			if(a < 1e-12f)
			{
				return false;
			}
			float discriminant = b * b - a * c;
			if(discriminant < 0)
			{
				return false;
			}
			t = (-b - (float)Math.Sqrt(discriminant)) / a;
			return true;
		}

		// Sweeps a sphere (movingExtents null) or a box of half size movingExtents from origin along a
		// normalized direction against a target shape. A ray is a sphere of radius 0.
		// dist is the travel to first touch, point and normal the contact on the target.
		internal static bool Sweep(Vector3 origin, Vector3 direction, float maxDistance,
			float movingRadius, Vector3? movingExtents, Shape3D target,
			out float dist, out Vector3 point, out Vector3 normal, out bool startedInside)
		{
			dist = 0;
			point = new Vector3(0, 0, 0);
			normal = new Vector3(0, 0, 0);
			startedInside = false;
			if(movingExtents == null && target.isSphere)
			{
				float t;
				if(!RaySphere(origin, direction, target.center, target.radius + movingRadius, out t, out startedInside))
				{
					return false;
				}
				if(startedInside)
				{
					return true;
				}
				if(t > maxDistance)
				{
					return false;
				}
				dist = t;
				Vector3 hitCenter = origin + direction * t;
				normal = Normalize(hitCenter - target.center);
				point = target.center + normal * target.radius;
				return true;
			}
			else
			{
				// Only a ray or sphere against a sphere is swept exactly; every other pair is
				// tested as a box grown by the moving half sizes with square edges, so near
				// corners it hits sooner than Unity's casts, which follow the true rounded
				// outline.
				Vector3 moving = movingExtents ?? new Vector3(movingRadius, movingRadius, movingRadius);
				float tNear, tFar;
				if(!RayBox(origin, direction, target.center, target.extents + moving, out tNear, out tFar, out normal))
				{
					return false;
				}
				if(tFar < 0)
				{
					return false;
				}
				if(tNear <= 0)
				{
					startedInside = true;
					return true;
				}
				if(tNear > maxDistance)
				{
					return false;
				}
				dist = tNear;
				Vector3 hitCenter = origin + direction * tNear;
				point = ClosestPointOnBox(hitCenter - new Vector3(normal.x * moving.x, normal.y * moving.y, normal.z * moving.z),
					target.center, target.extents);
				if(target.isSphere)
				{
					Vector3 toPoint = point - target.center;
					if(Length(toPoint) > target.radius)
					{
						point = target.center + Normalize(toPoint) * target.radius;
					}
				}
				return true;
			}
		}

		internal static bool SphereOverlaps(Vector3 center, float radius, Shape3D target)
		{
			if(target.isSphere)
			{
				Vector3 d = center - target.center;
				float r = radius + target.radius;
				return Dot(d, d) <= r * r;
			}
			Vector3 q = ClosestPointOnBox(center, target.center, target.extents);
			Vector3 e = center - q;
			return Dot(e, e) <= radius * radius;
		}

		internal static bool CapsuleOverlaps(Vector3 point1, Vector3 point2, float radius, Shape3D target)
		{
			if(target.isSphere)
			{
				Vector3 q = ClosestPointOnSegment(target.center, point1, point2);
				Vector3 d = q - target.center;
				float r = radius + target.radius;
				return Dot(d, d) <= r * r;
			}
			// the segment against the box grown by the radius
			Vector3 segment = point2 - point1;
			float tNear, tFar;
			Vector3 normal;
			// Growing the box by the radius keeps its corners square, so a capsule passing just
			// off a corner still counts as overlapping, unlike Unity's exact capsule test.
			Vector3 grown = target.extents + new Vector3(radius, radius, radius);
			if(!RayBox(point1, segment, target.center, grown, out tNear, out tFar, out normal))
			{
				return false;
			}
			return tFar >= 0 && tNear <= 1;
		}

		internal static bool ShapesOverlap(Shape3D a, Shape3D b)
		{
			if(a.isSphere)
			{
				return SphereOverlaps(a.center, a.radius, b);
			}
			if(b.isSphere)
			{
				return SphereOverlaps(b.center, b.radius, a);
			}
			Vector3 d = Abs(a.center - b.center);
			Vector3 e = a.extents + b.extents;
			return d.x <= e.x && d.y <= e.y && d.z <= e.z;
		}

		// The contact between two overlapping shapes: a point between them and the normal pointing from other to self.
		internal static void Contact(Shape3D self, Shape3D other, out Vector3 point, out Vector3 normal)
		{
			if(self.isSphere && other.isSphere)
			{
				normal = Normalize(self.center - other.center);
				if(Dot(normal, normal) < 0.5f)
				{
					normal = new Vector3(0, 1, 0);
				}
				point = other.center + normal * other.radius;
				return;
			}
			if(self.isSphere)
			{
				Vector3 q = ClosestPointOnBox(self.center, other.center, other.extents);
				normal = Normalize(self.center - q);
				if(Dot(normal, normal) > 0.5f)
				{
					point = q;
					return;
				}
			}
			else if(other.isSphere)
			{
				Vector3 q = ClosestPointOnBox(other.center, self.center, self.extents);
				normal = Normalize(q - other.center);
				if(Dot(normal, normal) > 0.5f)
				{
					point = q;
					return;
				}
			}
			// boxes: the middle of the overlap, normal along the axis of least penetration
			Vector3 min = Max(self.min, other.min);
			Vector3 max = Min(self.max, other.max);
			point = (min + max) * 0.5f;
			Vector3 depth = max - min;
			int axis = 0;
			if(depth.y < Get(depth, axis))
			{
				axis = 1;
			}
			if(depth.z < Get(depth, axis))
			{
				axis = 2;
			}
			normal = Axis(axis, Get(self.center, axis) >= Get(other.center, axis) ? 1 : -1);
		}

		// ----------------------------------------------------------------------------------------
		// 2D tests (XY plane)
		// ----------------------------------------------------------------------------------------

		internal static bool InDepth(Shape2D shape, float minDepth, float maxDepth)
		{
			return shape.z >= minDepth && shape.z <= maxDepth;
		}

		internal static bool RayRect(float ox, float oy, float dx, float dy, float cx, float cy, float ex, float ey,
			out float tNear, out float tFar, out float nx, out float ny)
		{
			Vector3 normal;
			bool hit = RayBox(new Vector3(ox, oy, 0), new Vector3(dx, dy, 0), new Vector3(cx, cy, 0), new Vector3(ex, ey, 1), out tNear, out tFar, out normal);
			nx = normal.x;
			ny = normal.y;
			return hit;
		}

		// Sweeps a circle (boxExtents null) or a box of half size boxExtents from (ox, oy) along a normalized
		// direction against a 2D shape. A ray is a circle of radius 0.
		internal static bool Sweep2D(float ox, float oy, float dx, float dy, float maxDistance,
			float movingRadius, Vector2? boxExtents, Shape2D target,
			out float dist, out float px, out float py, out float nx, out float ny, out bool startedInside)
		{
			dist = 0;
			px = py = nx = ny = 0;
			startedInside = false;
			if(boxExtents == null && target.isCircle)
			{
				float t;
				if(!RaySphere(new Vector3(ox, oy, 0), new Vector3(dx, dy, 0), new Vector3(target.cx, target.cy, 0),
					target.radius + movingRadius, out t, out startedInside))
				{
					return false;
				}
				if(startedInside)
				{
					return true;
				}
				if(t > maxDistance)
				{
					return false;
				}
				dist = t;
				Vector3 n = Normalize(new Vector3(ox + dx * t - target.cx, oy + dy * t - target.cy, 0));
				nx = n.x;
				ny = n.y;
				px = target.cx + nx * target.radius;
				py = target.cy + ny * target.radius;
				return true;
			}
			else
			{
				// A circle against a rectangle, or a box against a circle, is tested as boxes with
				// square corners, so a cast passing diagonally near a corner hits sooner than in
				// Unity, whose 2D casts follow the rounded outline.
				float mx = boxExtents != null ? boxExtents.Value.x : movingRadius;
				float my = boxExtents != null ? boxExtents.Value.y : movingRadius;
				float tNear, tFar;
				if(!RayRect(ox, oy, dx, dy, target.cx, target.cy, target.ex + mx, target.ey + my, out tNear, out tFar, out nx, out ny))
				{
					return false;
				}
				if(tFar < 0)
				{
					return false;
				}
				if(tNear <= 0)
				{
					startedInside = true;
					return true;
				}
				if(tNear > maxDistance)
				{
					return false;
				}
				dist = tNear;
				px = Math.Max(target.cx - target.ex, Math.Min(ox + dx * tNear - nx * mx, target.cx + target.ex));
				py = Math.Max(target.cy - target.ey, Math.Min(oy + dy * tNear - ny * my, target.cy + target.ey));
				return true;
			}
		}

		internal static bool CircleOverlaps2D(float x, float y, float radius, Shape2D target)
		{
			if(target.isCircle)
			{
				float dx = x - target.cx, dy = y - target.cy, r = radius + target.radius;
				return dx * dx + dy * dy <= r * r;
			}
			float qx = Math.Max(target.cx - target.ex, Math.Min(x, target.cx + target.ex));
			float qy = Math.Max(target.cy - target.ey, Math.Min(y, target.cy + target.ey));
			float ex = x - qx, ey = y - qy;
			return ex * ex + ey * ey <= radius * radius;
		}

		internal static bool RectOverlaps2D(float cx, float cy, float ex, float ey, Shape2D target)
		{
			if(target.isCircle)
			{
				return CircleOverlaps2D(target.cx, target.cy, target.radius, Shape2D.Rect(cx, cy, ex, ey, 0));
			}
			return Math.Abs(cx - target.cx) <= ex + target.ex && Math.Abs(cy - target.cy) <= ey + target.ey;
		}

		internal static bool ShapesOverlap2D(Shape2D a, Shape2D b)
		{
			if(a.isCircle)
			{
				return CircleOverlaps2D(a.cx, a.cy, a.radius, b);
			}
			return RectOverlaps2D(a.cx, a.cy, a.ex, a.ey, b);
		}

		// The contact between two overlapping 2D shapes, normal pointing from other to self.
		internal static void Contact2D(Shape2D self, Shape2D other, out Vector2 point, out Vector2 normal)
		{
			Vector3 n;
			if(self.isCircle && other.isCircle)
			{
				n = Normalize(new Vector3(self.cx - other.cx, self.cy - other.cy, 0));
				if(Dot(n, n) < 0.5f)
				{
					n = new Vector3(0, 1, 0);
				}
				point = new Vector2(other.cx + n.x * other.radius, other.cy + n.y * other.radius);
				normal = new Vector2(n.x, n.y);
				return;
			}
			if(self.isCircle || other.isCircle)
			{
				Shape2D circle = self.isCircle ? self : other;
				Shape2D rect = self.isCircle ? other : self;
				float qx = Math.Max(rect.cx - rect.ex, Math.Min(circle.cx, rect.cx + rect.ex));
				float qy = Math.Max(rect.cy - rect.ey, Math.Min(circle.cy, rect.cy + rect.ey));
				n = Normalize(new Vector3(circle.cx - qx, circle.cy - qy, 0));
				if(Dot(n, n) > 0.5f)
				{
					point = new Vector2(qx, qy);
					// the normal points from the rectangle to the circle; flip it when self is the rectangle
					normal = self.isCircle ? new Vector2(n.x, n.y) : new Vector2(-n.x, -n.y);
					return;
				}
			}
			// rectangles (a circle as its square): the middle of the overlap, normal along the axis of least penetration
			float minX = Math.Max(self.cx - self.ex, other.cx - other.ex);
			float maxX = Math.Min(self.cx + self.ex, other.cx + other.ex);
			float minY = Math.Max(self.cy - self.ey, other.cy - other.ey);
			float maxY = Math.Min(self.cy + self.ey, other.cy + other.ey);
			point = new Vector2((minX + maxX) * 0.5f, (minY + maxY) * 0.5f);
			if(maxX - minX < maxY - minY)
			{
				normal = new Vector2(self.cx >= other.cx ? 1 : -1, 0);
			}
			else
			{
				normal = new Vector2(0, self.cy >= other.cy ? 1 : -1);
			}
		}
	}
}
