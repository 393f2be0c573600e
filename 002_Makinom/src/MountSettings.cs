/*
 * Where and how a game object is placed on or mounted to another game object: an optional child
 * of the target (by name), a position offset (in the target's local or world space), optionally
 * the target's rotation plus a rotation offset, and optionally a scale set before or after
 * mounting (scale after mount sets the local scale relative to the new parent). MountTo and Place
 * change the object; GetMountTo and GetPlace only give the position and rotation it would get.
 */
using UnityEngine;

namespace Makinom
{
	public class MountSettings : BaseData
	{
		[EditorHelp("Child Name", "The name of the target's child object the object will be placed on or mounted to.\nLeave empty to use the target itself.", "")]
		[EditorInfo(expandWidth = true)]
		public string childName = "";

		public LocalSpace localSpace = new LocalSpace(true);

		[EditorHelp("Position Offset", "The offset added to the target's position.", "")]
		public Vector3 positionOffset = Vector3.zero;

		[EditorHelp("Use Rotation", "The object is rotated like the target (plus the rotation offset).", "")]
		[EditorInfo(separator = true)]
		public bool useRotation = true;

		[EditorHelp("Rotation Offset", "The offset added to the target's rotation.", "")]
		[EditorLayout("useRotation", true, endCheckGroup = true)]
		public Vector3 rotationOffset = Vector3.zero;

		[EditorHelp("Set Scale", "Set the scale of the object.", "")]
		[EditorInfo(separator = true)]
		public bool setScale = false;

		[EditorHelp("Scale After Mount", "The scale is set after mounting the object, i.e. relative to the new parent.\nIf disabled, the scale is set before mounting.", "")]
		[EditorLayout("setScale", true)]
		public bool scaleAfterMount = false;

		[EditorHelp("Scale", "The scale the object will be set to.", "")]
		[EditorLayout(endCheckGroup = true)]
		public Vector3 scale = Vector3.one;

		public MountSettings()
		{
		}

		/// <summary>
		/// Places the child on the target (or the target's named child) and mounts it there.
		/// </summary>
		public void MountTo(Transform target, Transform child)
		{
			if (target != null && child != null)
			{
				TransformHelper.Mount(TransformHelper.GetChild(childName, target), child, localSpace,
					positionOffset, useRotation, rotationOffset, setScale, scaleAfterMount, scale);
			}
		}

		/// <summary>
		/// The position and rotation a mounted object would get; the rotation stays unchanged if
		/// the rotation isn't used.
		/// </summary>
		public void GetMountTo(Transform target, ref Vector3 position, ref Vector3 rotation)
		{
			if (target != null)
			{
				TransformHelper.GetMount(TransformHelper.GetChild(childName, target), localSpace,
					positionOffset, useRotation, rotationOffset, ref position, ref rotation);
			}
		}

		/// <summary>
		/// Places the child on the target (or the target's named child) without mounting it.
		/// </summary>
		public void Place(Transform target, Transform child)
		{
			if (target != null && child != null)
			{
				TransformHelper.Place(TransformHelper.GetChild(childName, target), child, localSpace,
					positionOffset, useRotation, rotationOffset, setScale, scale);
			}
		}

		/// <summary>
		/// The position and rotation a placed object would get.
		/// </summary>
		public void GetPlace(Transform target, ref Vector3 position, ref Vector3 rotation)
		{
			if (target != null)
			{
				TransformHelper.GetPlace(TransformHelper.GetChild(childName, target), localSpace,
					positionOffset, useRotation, rotationOffset, ref position, ref rotation);
			}
		}

		public override string ToString()
		{
			return childName != "" ? childName : positionOffset.ToString();
		}
	}
}
