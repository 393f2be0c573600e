/*
 * Keeps the camera from looking through objects between the player and the camera: each frame,
 * after the camera controls have placed the camera, rays are cast from the player (or a child of
 * the player) to the camera's position and, depending on the check type, to points left/right
 * and/or up/down of it (a part of the camera's near plane, see view size). If a ray hits an
 * object of the layer mask, the camera is placed at the nearest hit, moved towards the player by
 * the move towards distance.
 */
using UnityEngine;

namespace Makinom.Behaviours
{
	[AddComponentMenu("Makinom/Collision Camera")]
	public class CollisionCamera : MonoBehaviour
	{
		public CollisionCameraType type = CollisionCameraType.Center;

		public LayerMask layerMask = -1;

		public float moveTowards = 0;

		/// <summary>
		/// The part (0-1) of the camera's near plane checked left/right and up/down.
		/// </summary>
		public float viewSize = 0.5f;

		/// <summary>
		/// The name of the player's child object used as the check's origin (empty = the player).
		/// </summary>
		public string childName = "";

		private Camera cam;

		private void Start()
		{
			cam = GetComponent<Camera>();
		}

		private void LateUpdate()
		{
			GameObject player = Maki.Game.Player.GameObject;
			if (player == null)
			{
				return;
			}
			Transform origin = player.transform;
			if (!string.IsNullOrEmpty(childName))
			{
				Transform child = origin.Find(childName);
				if (child != null)
				{
					origin = child;
				}
			}

			Vector3 start = origin.position;
			Vector3 toCamera = transform.position - start;
			float distance = toCamera.magnitude;
			if (distance <= 0.0001f)
			{
				return;
			}
			Vector3 direction = toCamera / distance;

			// offsets of the checked points on the near plane
			float halfHeight = 0;
			float halfWidth = 0;
			if (cam != null)
			{
				halfHeight = Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad) * cam.nearClipPlane * viewSize;
				halfWidth = halfHeight * cam.aspect;
			}

			float nearest = distance;
			bool found = Check(start, transform.position, direction, distance, ref nearest);
			if (CollisionCameraType.Horizontal == type || CollisionCameraType.Cross == type)
			{
				found |= Check(start, transform.position + transform.right * halfWidth, direction, distance, ref nearest);
				found |= Check(start, transform.position - transform.right * halfWidth, direction, distance, ref nearest);
			}
			if (CollisionCameraType.Vertical == type || CollisionCameraType.Cross == type)
			{
				found |= Check(start, transform.position + transform.up * halfHeight, direction, distance, ref nearest);
				found |= Check(start, transform.position - transform.up * halfHeight, direction, distance, ref nearest);
			}

			if (found)
			{
				transform.position = start + direction * Mathf.Max(0, nearest - moveTowards);
			}
		}

		/// <summary>
		/// Casts a ray from the start to the point; a hit closer than the current nearest distance
		/// (measured along the camera direction) becomes the new nearest distance.
		/// </summary>
		private bool Check(Vector3 start, Vector3 point, Vector3 direction, float distance, ref float nearest)
		{
			Vector3 ray = point - start;
			float length = ray.magnitude;
			RaycastHit hit;
			if (length > 0 && Physics.Raycast(start, ray / length, out hit, length, layerMask) &&
				!hit.transform.IsChildOf(Maki.Game.Player.GameObject.transform))
			{
				float along = Vector3.Dot(hit.point - start, direction);
				if (along < nearest)
				{
					nearest = Mathf.Max(0, along);
					return true;
				}
			}
			return false;
		}
	}
}
