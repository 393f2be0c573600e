/*
 * Decides which control logic is attached to the player or the main camera: a collision camera
 * setting for the camera, plus a list of control machines, each bound to one place type. Add and
 * Remove mirror each other and route an object to every entry whose place type matches. Objects
 * carrying a NoControl component are skipped entirely.
 */
using UnityEngine;
using Makinom.Behaviours;

namespace Makinom
{
	[System.Serializable]
	public class ControlSettings : BaseData
	{
		[EditorInfo("Collision Camera Settings", "Optionally enable using a collision camera.", "", endFoldout = true)]
		public CollisionCameraSetting collisionCamera = new CollisionCameraSetting();

		[EditorInfo("Control Machines", "Automatically add machine components as controls to the player or main camera.\nControl machine components will be automatically enabled/disabled when the selected control state changes.", "", endFoldout = true)]
		[EditorArray(false,
					 "Add Control Machine", "Adds a control machine.\nControl machine components will be automatically enabled/disabled when the selected control state changes.", "",
					 "Remove", "Removes the control machine.", "",
					 isCopy = true, isMove = true,
					 foldout = true, foldoutText = new string[] { "Control Machine", "Define the schematic and machine component settings.", "" })]
		public ControlMachineSetting[] controlMachine = new ControlMachineSetting[0];



		// Adds the specified gameObject to the collisionCamera and all controlMachines for the specified ControlPlaceType.
		public void Add(GameObject gameObject, ControlPlaceType placeType) {
			// A NoControl component opts the object out of both the collision camera and all
			// control machines.
			NoControl noControl = gameObject.GetComponent<NoControl>();

			if (noControl == null) {
				// Collision camera.
				if (ControlPlaceType.Camera == placeType) {
					// The collision camera only applies to camera placement; objects added as the
					// player never get it.
					collisionCamera.Add(gameObject);
				}

				// Control machines.
				for (int i = 0; i < controlMachine.Length; i++) {
					// Several machines can share a place type, and all matching ones are added in
					// array order; an empty array adds nothing.
					if (placeType == controlMachine[i].placeType) {
						controlMachine[i].Add(gameObject);
					}
				}
			}
		}

		// Removes the specified gameObject from the collisionCamera and all controlMachines for the specified ControlPlaceType.
		public void Remove(GameObject gameObject, ControlPlaceType placeType) {
			// Removal only reaches entries whose place type equals the one given, so it should use
			// the same place type as the earlier Add.
			NoControl noControl = gameObject.GetComponent<NoControl>();

			if (noControl == null) {
				// Collision camera.
				if (ControlPlaceType.Camera == placeType) {
					collisionCamera.Remove(gameObject);
				}

				// Control machines.
				for (int i = 0; i < controlMachine.Length; i++) {
					if (placeType == controlMachine[i].placeType) {
						controlMachine[i].Remove(gameObject);
					}
				}
			}
		}
	}
}
