/*
 * A path of points that game objects can follow (see WaypointPathMover). Two following points are
 * joined by a cubic curve through the first point's out tangent and the second point's in
 * tangent (a straight line when both are zero); a looping path joins the last point to the first.
 * Positions on the path are given by a point index and a value from 0 (at the point) to 1 (at the
 * next point). The component gives world positions, segment lengths, the whole length and the
 * position on the path nearest to a world position, and holds the path's rotation settings that
 * followers use when they don't have their own.
 */
using UnityEngine;

namespace Makinom.Behaviours
{
	[AddComponentMenu("Makinom/Waypoint Path")]
	public class WaypointPathComponent : MonoBehaviour
	{
		/// <summary>
		/// The color and width used to show the path in the editor.
		/// </summary>
		public Color pathColor = Color.white;

		public float pathWidth = 1;

		/// <summary>
		/// The last point is joined to the first point.
		/// </summary>
		public bool loopPath = false;

		public PathRotationSettings rotationSettings = new PathRotationSettings();

		public GameObject lookAtObject;

		public Vector3 rotation = Vector3.zero;

		public float smoothRotation = 0;

		public PathPoint[] pathPoint = new PathPoint[0];

		/// <summary>
		/// The number of segments (curves between two points) of the path.
		/// </summary>
		public int SegmentCount
		{
			get
			{
				if (pathPoint.Length < 2)
				{
					return 0;
				}
				return loopPath ? pathPoint.Length : pathPoint.Length - 1;
			}
		}

		/// <summary>
		/// The index of the point following the index (-1 if there's none).
		/// </summary>
		public int NextIndex(int index)
		{
			if (index + 1 < pathPoint.Length)
			{
				return index + 1;
			}
			return loopPath && pathPoint.Length > 1 ? 0 : -1;
		}

		/// <summary>
		/// The world position of a path point.
		/// </summary>
		public Vector3 GetPointPosition(int index)
		{
			if (index >= 0 && index < pathPoint.Length)
			{
				return transform.TransformPoint(pathPoint[index].position);
			}
			return transform.position;
		}

		/// <summary>
		/// The world position on the path between the point at the index and the next point,
		/// value 0 being the point and 1 the next point.
		/// </summary>
		public Vector3 GetPosition(int index, float value)
		{
			if (pathPoint.Length == 0)
			{
				return transform.position;
			}
			index = Mathf.Clamp(index, 0, pathPoint.Length - 1);
			int next = NextIndex(index);
			if (next < 0)
			{
				return GetPointPosition(index);
			}

			Vector3 p0 = pathPoint[index].position;
			Vector3 p3 = pathPoint[next].position;
			// a zero tangent points a third of the way to the other point, so a segment without
			// tangents is a straight line followed at an even pace
			Vector3 p1 = pathPoint[index].outTangent != Vector3.zero ?
				p0 + pathPoint[index].outTangent : p0 + (p3 - p0) / 3.0f;
			Vector3 p2 = pathPoint[next].inTangent != Vector3.zero ?
				p3 + pathPoint[next].inTangent : p3 + (p0 - p3) / 3.0f;

			float t = Mathf.Clamp01(value);
			float u = 1 - t;
			Vector3 local = u * u * u * p0 + 3 * u * u * t * p1 + 3 * u * t * t * p2 + t * t * t * p3;
			return transform.TransformPoint(local);
		}

		/// <summary>
		/// The approximated world length of the curve from the point at the index to the next.
		/// </summary>
		public float GetSegmentLength(int index)
		{
			if (index < 0 || index >= pathPoint.Length || NextIndex(index) < 0)
			{
				return 0;
			}
			int steps = Mathf.Max(1, pathPoint[index].approximation);
			float length = 0;
			Vector3 last = GetPosition(index, 0);
			for (int i = 1; i <= steps; i++)
			{
				Vector3 current = GetPosition(index, (float)i / steps);
				length += Vector3.Distance(last, current);
				last = current;
			}
			return length;
		}

		/// <summary>
		/// The approximated world length of the whole path.
		/// </summary>
		public float GetLength()
		{
			float length = 0;
			int count = SegmentCount;
			for (int i = 0; i < count; i++)
			{
				length += GetSegmentLength(i);
			}
			return length;
		}

		/// <summary>
		/// The position on the path nearest to a world position.
		/// </summary>
		public Vector3 FindNearestPosition(Vector3 position)
		{
			int index = 0;
			float value = 0;
			Vector3 nearest = position;
			FindNearestPosition(position, ref index, ref value, ref nearest);
			return nearest;
		}

		/// <summary>
		/// Finds the position on the path nearest to a world position: index and value give the
		/// place on the path, nearest the world position. Each segment is checked in its
		/// approximation steps, taking the closest point of each straight step. Without points,
		/// index is -1; with a single point, it's that point.
		/// </summary>
		public void FindNearestPosition(Vector3 position, ref int index, ref float value, ref Vector3 nearest)
		{
			if (pathPoint.Length == 0)
			{
				index = -1;
				value = 0;
				nearest = transform.position;
				return;
			}

			index = 0;
			value = 0;
			nearest = GetPointPosition(0);
			float bestDistance = Vector3.Distance(position, nearest);

			int count = SegmentCount;
			for (int i = 0; i < count; i++)
			{
				int steps = Mathf.Max(1, pathPoint[i].approximation);
				Vector3 last = GetPosition(i, 0);
				for (int s = 1; s <= steps; s++)
				{
					Vector3 current = GetPosition(i, (float)s / steps);
					Vector3 line = current - last;
					float lineLength = line.sqrMagnitude;
					float f = lineLength > 0 ? Mathf.Clamp01(Vector3.Dot(position - last, line) / lineLength) : 0;
					Vector3 point = last + line * f;
					float distance = Vector3.Distance(position, point);
					if (distance < bestDistance)
					{
						bestDistance = distance;
						index = i;
						value = ((s - 1) + f) / steps;
						nearest = point;
					}
					last = current;
				}
			}

			// the end of a segment is the start of the next one
			if (value >= 1 && NextIndex(index) >= 0)
			{
				index = NextIndex(index);
				value = 0;
			}
		}
	}
}
