/*
 * One raycast hit in a form shared by 3D and 2D physics: the hit point, normal, distance and hit
 * transform of either kind, plus the values only one kind has (barycentric, texture and lightmap
 * coordinates and triangle index for 3D; centroid and fraction for 2D). is2D tells which set is
 * filled. An output made with the empty constructor stands for no hit.
 */
using UnityEngine;

namespace Makinom
{
	public class RaycastOutput
	{
		/// <summary>
		/// True when the values come from a 2D hit (centroid and fraction are set), false for a 3D
		/// hit or an empty output.
		/// </summary>
		public bool is2D = false;

		public Vector3 point = Vector3.zero;

		public Vector3 normal = Vector3.zero;

		public float distance = 0;

		/// <summary>
		/// The transform of the hit collider, null for an empty output.
		/// </summary>
		public Transform transform;

		// 3D only
		public Vector3 barycentricCoord = Vector3.zero;

		public Vector3 lightmapCoord = Vector3.zero;

		public Vector3 textureCoord = Vector3.zero;

		public Vector3 textureCoord2 = Vector3.zero;

		public int triangleIndex = 0;

		// 2D only
		public Vector3 centroid = Vector3.zero;

		public float fraction = 0;

		public RaycastOutput()
		{
		}

		public RaycastOutput(RaycastHit hit)
		{
			is2D = false;
			point = hit.point;
			normal = hit.normal;
			distance = hit.distance;
			transform = hit.transform;
			barycentricCoord = hit.barycentricCoordinate;
			// The 2D texture and lightmap coordinates are kept as Vector3 with z = 0.
			lightmapCoord = hit.lightmapCoord;
			textureCoord = hit.textureCoord;
			textureCoord2 = hit.textureCoord2;
			triangleIndex = hit.triangleIndex;
		}

		public RaycastOutput(RaycastHit2D hit)
		{
			is2D = true;
			point = hit.point;
			normal = hit.normal;
			distance = hit.distance;
			transform = hit.transform;
			centroid = hit.centroid;
			fraction = hit.fraction;
		}
	}
}
