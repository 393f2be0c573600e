/*
 * One point of a waypoint path: its position in the path object's local space, the tangents that
 * bend the curve leaving (out) and entering (in) the point, the number of steps used to
 * approximate the curve to the next point, and optional own rotation settings that replace the
 * path's rotation settings while moving from this point to the next.
 */
using System;
using UnityEngine;

namespace Makinom.Behaviours
{
	[Serializable]
	public class PathPoint
	{
		/// <summary>
		/// The position in the local space of the path's game object.
		/// </summary>
		public Vector3 position = Vector3.zero;

		/// <summary>
		/// The tangent leaving the point, relative to the position.
		/// </summary>
		public Vector3 outTangent = Vector3.zero;

		/// <summary>
		/// The tangent entering the point, relative to the position.
		/// </summary>
		public Vector3 inTangent = Vector3.zero;

		/// <summary>
		/// The number of straight steps used to approximate the curve to the next point (lengths,
		/// nearest positions); at least 1.
		/// </summary>
		public int approximation = 10;

		/// <summary>
		/// Use this point's rotation settings instead of the path's.
		/// </summary>
		public bool ownRotation = false;

		public PathRotationSettings rotationSettings = new PathRotationSettings();

		public GameObject lookAtObject;

		public Vector3 rotation = Vector3.zero;

		public float smoothRotation = 0;

		public PathPoint()
		{
		}
	}
}
