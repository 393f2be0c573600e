/*
 * A camera position of the project: where a camera is placed relative to a target (offset in the
 * target's space or the world's), whether it looks at the target (with an offset) or uses a fixed
 * rotation, and optionally its field of view. Use places a camera at the position for a target.
 */
using System;
using UnityEngine;

namespace Makinom
{
	public class CameraPosition : BaseIndexData
	{
		[EditorHelp("Name", "The name of this camera position.", "")]
		[EditorInfo("Base Settings", "Set the name of this camera position.", "", expandWidth = true, endFoldout = true)]
		public string name = "";

		[EditorHelp("Local Space", "The offset is in the target's local space (i.e. follows its rotation).\nIf disabled, the offset is in world space.", "")]
		[EditorInfo("Position Settings", "Define where the camera is placed relative to the target.", "")]
		public bool localSpace = true;

		[EditorHelp("Position Offset", "The offset from the target's position where the camera is placed.", "")]
		[EditorInfo(endFoldout = true)]
		public Vector3 offset = new Vector3(0, 2, -5);

		[EditorHelp("Look At", "The camera looks at the target.\nIf disabled, the camera uses the defined rotation.", "")]
		[EditorInfo("Rotation Settings", "Define the camera's rotation.", "")]
		public bool lookAt = true;

		[EditorHelp("Look At Offset", "The offset from the target's position the camera looks at.", "")]
		[EditorLayout("lookAt", true)]
		public Vector3 lookAtOffset = Vector3.zero;

		[EditorHelp("Rotation", "The rotation (euler angles) of the camera.", "")]
		[EditorLayout(elseCheckGroup = true, endCheckGroup = true)]
		[EditorInfo(endFoldout = true)]
		public Vector3 rotation = Vector3.zero;

		[EditorHelp("Set Field of View", "The camera's field of view is changed.", "")]
		[EditorInfo("Field of View", "Optionally change the camera's field of view.", "")]
		public bool setFieldOfView = false;

		[EditorHelp("Field of View", "The field of view of the camera.", "")]
		[EditorLimit(1.0f, 179.0f)]
		[EditorLayout("setFieldOfView", true, endCheckGroup = true)]
		[EditorInfo(endFoldout = true)]
		public float fieldOfView = 60;

		public CameraPosition()
		{
		}

		public CameraPosition(string name)
		{
			this.name = name;
		}

		public override string Name
		{
			get { return this.name; }
		}

		/// <summary>
		/// Places the camera at this position for the target (without a target, the offset is a
		/// world position).
		/// </summary>
		public void Use(Transform cameraTransform, Transform target)
		{
			if(cameraTransform == null)
			{
				return;
			}
			Vector3 targetPosition = target != null ? target.position : Vector3.zero;
			cameraTransform.position = target != null && this.localSpace ?
				target.TransformPoint(this.offset) : targetPosition + this.offset;
			if(this.lookAt)
			{
				cameraTransform.LookAt(targetPosition + this.lookAtOffset);
			}
			else
			{
				cameraTransform.rotation = Quaternion.Euler(this.rotation);
			}
			if(this.setFieldOfView)
			{
				Camera camera = cameraTransform.GetComponent<Camera>();
				if(camera != null)
				{
					camera.fieldOfView = this.fieldOfView;
				}
			}
		}
	}
}
