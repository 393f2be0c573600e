/*
 * The settings of setting a camera to a camera position (camPosID; the event itself is not part
 * of this version): the main camera or one
 * found by tag or name, placed on an object, optionally changing the field of view and looking at
 * the object, interpolated over a time with an ease type.
 */
using UnityEngine;

namespace Makinom.Behaviours
{
	[AddComponentMenu("Makinom/Camera/Camera Event")]
	public class CameraEvent : MonoBehaviour
	{
		public bool mainCamera = true;

		public string cameraTag = "";

		public string cameraName = "";

		public bool onObject = false;

		public GameObject placementObject;

		public bool foV = false;

		public bool lookAt = false;

		public int camPosID = 0;

		public bool resetPosition = false;

		public bool useEventObject = false;

		public bool updatePosition = false;

		public bool interpolate = false;

		public EaseType easeType = EaseType.Linear;

		public float time = 1;
	}
}
