/*
 * Holds how an object rotates while following a path, and turns a transform toward a target point
 * with optional axis locks and smoothing. SetData also reads older per-axis rotation lock keys.
 */
using System;
using UnityEngine;

namespace Makinom
{
	[Serializable]
	public class PathRotationSettings : BaseData
	{
		[EditorHelp("Lock Rotation", "Enable the axes the game object should not rotate on when looking into the direction.", "")]
		[EditorLayout(new string[] { "type", "type" }, new object[] { PathRotationType.MoveDirection, PathRotationType.LookAtObject }, needed = Needed.One, endCheckGroup = true)]
		public AxisBool lockAxis;
		[EditorHelp("Rotation Type", "Select how the moving game object will rotate while moving along the path:\n- None: No rotation.\n- Value: To a defined rotation value.\n- Move Direction: Look into the move direction.\n- Look At Object: Look at an object.", "")]
		public PathRotationType type = PathRotationType.None;

		public PathRotationSettings()
		{

		}

		/// <summary>
		/// The old keys override the loaded lockAxis only for the two types that use it, and only
		/// when the old x key is present.
		/// </summary>
		public override void SetData(DataObject data)
		{
			// parent
			base.SetData(data);

			// old lockRotation
			if (
				(PathRotationType.MoveDirection == type || PathRotationType.LookAtObject == type) &&
				data.Contains<bool>("lockXRotation")
			)
			{
				// create
				lockAxis = new AxisBool();

				// set
				data.Get<bool>("lockXRotation", ref lockAxis.x);
				data.Get<bool>("lockYRotation", ref lockAxis.y);
				data.Get<bool>("lockZRotation", ref lockAxis.z);
			}
		}

		/// <summary>
		/// Locked axes take the user's own coordinate, so that component of the direction becomes
		/// zero; e.g. y locked, target (4, 7, 0), user at (0, 1, 0) give direction (4, 0, 0), a
		/// turn around y only.
		/// </summary>
		public void LookAt(Transform user, Vector3 target, float smooth)
		{
			// update
			if (lockAxis.x)
			{
				target.x = user.position.x;
			}
			if (lockAxis.y)
			{
				target.y = user.position.y;
			}
			if (lockAxis.z)
			{
				target.z = user.position.z;
			}

			target -= user.position;
			// smooth is the Slerp fraction, so 0.1 covers a tenth of the remaining angle per call
			// and values over 1 act as 1; zero or below snaps straight to the target rotation.
			if (smooth > 0.0f)
			{
				user.rotation = Quaternion.Slerp(user.rotation, Quaternion.LookRotation(target), smooth);
			}
			else
			{
				user.rotation = Quaternion.LookRotation(target);
			}
		}
	}
}
