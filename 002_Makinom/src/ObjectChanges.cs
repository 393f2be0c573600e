/*
 * Records how a game object changes from frame to frame: the change of its position, rotation
 * (euler angles, each axis from -180 to 180), scale, local position and local rotation since the
 * last frame, and its speed (world units per second) on the horizontal plane (X/Z) and the
 * vertical axis (Y, negative when falling). Values are measured after all movement of a frame
 * (LateUpdate); a newly added component reports no change until its second frame.
 */
using UnityEngine;

namespace Makinom
{
	[AddComponentMenu("")]
	public class ObjectChanges : MonoBehaviour
	{
		private Vector3 lastPosition;

		private Vector3 lastRotation;

		private Vector3 lastScale;

		private Vector3 lastLocalPosition;

		private Vector3 lastLocalRotation;

		private Vector3 positionChange = Vector3.zero;

		private Vector3 rotationChange = Vector3.zero;

		private Vector3 scaleChange = Vector3.zero;

		private Vector3 localPositionChange = Vector3.zero;

		private Vector3 localRotationChange = Vector3.zero;

		private float horizontalSpeed = 0;

		private float verticalSpeed = 0;

		private void Awake()
		{
			Store();
		}

		private void Store()
		{
			lastPosition = transform.position;
			lastRotation = transform.eulerAngles;
			lastScale = transform.localScale;
			lastLocalPosition = transform.localPosition;
			lastLocalRotation = transform.localEulerAngles;
		}

		private void LateUpdate()
		{
			positionChange = transform.position - lastPosition;
			rotationChange = AngleChange(lastRotation, transform.eulerAngles);
			scaleChange = transform.localScale - lastScale;
			localPositionChange = transform.localPosition - lastLocalPosition;
			localRotationChange = AngleChange(lastLocalRotation, transform.localEulerAngles);

			float dt = Time.deltaTime;
			if (dt > 0)
			{
				horizontalSpeed = new Vector2(positionChange.x, positionChange.z).magnitude / dt;
				verticalSpeed = positionChange.y / dt;
			}
			else
			{
				horizontalSpeed = 0;
				verticalSpeed = 0;
			}

			Store();
		}

		/// <summary>
		/// The change per axis between two euler angles, wrapped to -180 to 180 (e.g. 350 to 10 is
		/// a change of 20).
		/// </summary>
		private static Vector3 AngleChange(Vector3 from, Vector3 to)
		{
			return new Vector3(
				Mathf.DeltaAngle(from.x, to.x),
				Mathf.DeltaAngle(from.y, to.y),
				Mathf.DeltaAngle(from.z, to.z));
		}

		public Vector3 PositionChange
		{
			get { return positionChange; }
		}

		public Vector3 RotationChange
		{
			get { return rotationChange; }
		}

		public Vector3 ScaleChange
		{
			get { return scaleChange; }
		}

		public Vector3 LocalPositionChange
		{
			get { return localPositionChange; }
		}

		public Vector3 LocalRotationChange
		{
			get { return localRotationChange; }
		}

		/// <summary>
		/// The speed on the X/Z plane in world units per second.
		/// </summary>
		public float HorizontalSpeed
		{
			get { return horizontalSpeed; }
		}

		/// <summary>
		/// The speed on the Y axis in world units per second (negative when moving down).
		/// </summary>
		public float VerticalSpeed
		{
			get { return verticalSpeed; }
		}
	}
}
