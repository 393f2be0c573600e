using UnityEngine;

namespace Makinom {
	/// <summary>
	/// Settings for a runtime component that rotates a game object.
	/// </summary>
	public struct RotationComponentSettings : IBaseData {
		/// <summary>
		/// Type of the rotation component.
		/// </summary>
		[EditorHelp ("Rotation Component", "Select how the object will be rotated:\n- Auto: Looks for a movement component in the order 'Rigidbody' > 'Transform'. 'Transform' will use 'Set', 'Rigidbody' will use the 'Move Rotation' function.\n- Transform: Uses transform.rotation for changes.\n- Rigidbody: Uses a 'Rigidbody' component for changes.", "")]
		public RotationComponentType type;
		/// <summary>
		/// Transform rotation type.
		/// </summary>
		[EditorHelp ("Rotation Function", "Select how the transform will rotate:\n- Set: Set the rotation of the transform directly.\n- Rotate: Uses transform.Rotate function (can lead to reversing axes, e.g. rotating X around 90 can cause Y or Z to change from 0 to 180).", "")]
		[EditorLayout ("type", RotationComponentType.Transform)]
		public TransformRotationType transformType;
		/// <summary>
		/// Use local transformation.
		/// </summary>
		[EditorHelp ("Local Rotation", "Set the local rotation of the transform.\nThis can be useful when changing the rotation of mounted game objects.", "")]
		[EditorLayout ("transformType", TransformRotationType.Set, endCheckGroup = true, endGroups = 2)]
		public bool transformLocal;
		/// <summary>
		/// Rigidbody rotation type.
		/// </summary>
		[EditorHelp ("Rotation Function", "Select how the rigidbody will rotate:\n- Set: Set rigidbody.rotation.\n- Move Rotation: Uses rigidbody.MoveRotation function.", "")]
		[EditorLayout ("type", RotationComponentType.Rigidbody, endCheckGroup = true)]
		public RigidbodyRotationType rigidbodyType;
		/// <summary>
		/// Lock the rotation on each axis.
		/// </summary>
		[EditorHelp ("Lock Rotation", "Enable the axes the game object should not rotate on.", "")]
		public AxisBool lockAxis;

		GameObject lastObject;
		Rigidbody rigidbody;

		/// <summary>
		/// Initializes a new instance of the <see cref="Makinom.RotationComponentSettings"/> struct with default values.
		/// </summary>
		public RotationComponentSettings (RotationComponentType type) {
			this.type = type;
			this.transformType = TransformRotationType.Set;
			this.transformLocal = false;
			this.rigidbodyType = RigidbodyRotationType.MoveRotation;
			this.lockAxis = new AxisBool ();

			lastObject = null;
			rigidbody = null;
		}

		public override string ToString () {
			return type.ToString ();
		}

		/// <summary>
		/// Check if the current settings will use a rigidbody.
		/// </summary>
		public bool IsRigidbody (GameObject gameObject) {
			return
				RotationComponentType.Rigidbody == type ||
				(RotationComponentType.Auto == type && CheckAutoRigidbody (gameObject));
		}

		#region Settings

		bool CheckAutoRigidbody (GameObject gameObject) {
			CheckGameObject (gameObject);
			return rigidbody != null;
		}

		public void DoChangeLock (ref Vector3 rotationChange) {
			if (lockAxis.x) rotationChange.x = 0;
			if (lockAxis.y) rotationChange.y = 0;
			if (lockAxis.z) rotationChange.z = 0;
		}

		public void DoSetLock (ref Vector3 rotation, GameObject gameObject) {
			if (lockAxis.x) rotation.x = gameObject.transform.eulerAngles.x;
			if (lockAxis.y) rotation.y = gameObject.transform.eulerAngles.y;
			if (lockAxis.z) rotation.z = gameObject.transform.eulerAngles.z;
		}

		void CheckGameObject (GameObject gameObject) {
			if (lastObject != gameObject) {
				lastObject = gameObject;
				rigidbody = null;

				if (RotationComponentType.Auto == type || RotationComponentType.Rigidbody == type) {
					rigidbody = gameObject.GetComponent<Rigidbody> ();
				}
			}
		}

		#endregion
		#region Change & Set

		/// <summary>
		/// Changes the rotation of the game object.
		/// </summary>
		/// <param name="gameObject">Game object to rotate.</param>
		/// <param name="rotationChange">Rotation change in euler angles.</param>
		public void ChangeRotation (GameObject gameObject, Vector3 rotationChange) {
			if (gameObject != null) {
				CheckGameObject (gameObject);
				DoChangeLock (ref rotationChange);

				if (RotationComponentType.Auto == type) { // Try to set the rotation of a game object, first checking if there is a rigidbody component.
					if (rigidbody != null) { // If there is a rigidbody component, set the rotation of the rigidbody.
						rigidbody.MoveRotation (rigidbody.rotation * Quaternion.Euler (rotationChange));
					} else { // If there is no rigidbody component, use the transform.
						if (TransformRotationType.Set == transformType) {
							if (transformLocal) gameObject.transform.localRotation *= Quaternion.Euler (rotationChange);
							else gameObject.transform.rotation *= Quaternion.Euler (rotationChange);
						} else if (TransformRotationType.Rotate == transformType) {
							gameObject.transform.Rotate (rotationChange);
						}
					}
				} else if (RotationComponentType.Transform == type) { // Uses the transform.
					if (TransformRotationType.Set == transformType) {
						if (transformLocal) gameObject.transform.localRotation *= Quaternion.Euler (rotationChange);
						else gameObject.transform.rotation *= Quaternion.Euler (rotationChange);
					} else if (TransformRotationType.Rotate == transformType) {
						gameObject.transform.Rotate (rotationChange);
					}
				} else if (RotationComponentType.Rigidbody == type) { // Uses the rigidbody component.
					if (rigidbody != null) {
						if (RigidbodyRotationType.Set == rigidbodyType) {
							rigidbody.rotation *= Quaternion.Euler (rotationChange);
						} else if (RigidbodyRotationType.MoveRotation == rigidbodyType) {
							rigidbody.MoveRotation (rigidbody.rotation * Quaternion.Euler (rotationChange));
						}
					}
				}
			}
		}

		/// <summary>
		/// Sets the rotation of the game object.
		/// </summary>
		/// <param name="gameObject">Game object to rotate.</param>
		/// <param name="rotation">Set rotation in euler angles.</param>
		public void SetRotation (GameObject gameObject, Vector3 rotation) {
			if (gameObject != null) {
				CheckGameObject (gameObject);
				DoSetLock (ref rotation, gameObject);

				if (RotationComponentType.Auto == type) { // Try to set the rotation of a game object, first checking if there is a rigidbody component.
					if (rigidbody != null) { // If there is a rigidbody component, set the rotation of the rigidbody.
						rigidbody.MoveRotation (Quaternion.Euler (rotation));
					} else { // If there is no rigidbody component, use the transform.
						if (TransformRotationType.Set == transformType) {
							if (transformLocal) gameObject.transform.localRotation = Quaternion.Euler (rotation);
							else gameObject.transform.rotation = Quaternion.Euler (rotation);
						} else if (TransformRotationType.Rotate == transformType) {
							gameObject.transform.Rotate (rotation - gameObject.transform.eulerAngles);
						}
					}
				} else if (RotationComponentType.Transform == type) { // Uses the transform.
					if (TransformRotationType.Set == transformType) {
						if (transformLocal) gameObject.transform.localRotation = Quaternion.Euler (rotation);
						else gameObject.transform.rotation = Quaternion.Euler (rotation);
					} else if (TransformRotationType.Rotate == transformType) {
						gameObject.transform.Rotate (rotation - gameObject.transform.eulerAngles);
					}
				} else if (RotationComponentType.Rigidbody == type) { // Uses the rigidbody component.
					if (rigidbody != null) {
						if (RigidbodyRotationType.Set == rigidbodyType) {
							rigidbody.rotation = Quaternion.Euler (rotation);
						} else if (RigidbodyRotationType.MoveRotation == rigidbodyType) {
							rigidbody.MoveRotation (Quaternion.Euler (rotation));
						}
					}
				}
			}
		}

		/// <summary>
		/// Aim the game object at a specific position.
		/// </summary>
		/// <param name="gameObject">Game object to aim.</param>
		/// <param name="position">Target position in world-space.</param>
		/// <param name="worldUp">Up-vector in world-space to determine up direction.</param>
		public void LookAt (GameObject gameObject, Vector3 position, Vector3 worldUp) {
			if (gameObject != null) {
				CheckGameObject (gameObject);
				position -= gameObject.transform.position;

				if (position != Vector3.zero) {
					position = Quaternion.LookRotation (position, worldUp).eulerAngles;
					DoSetLock (ref position, gameObject);

					if (RotationComponentType.Auto == type) { // Try to set the rotation of a game object, first checking if there is a rigidbody component.
						if (rigidbody != null) { // If there is a rigidbody component, set the rotation of the rigidbody.
							rigidbody.MoveRotation (Quaternion.Euler (position));
						} else { // If there is no rigidbody component, use the transform.
							gameObject.transform.rotation = Quaternion.Euler (position);
						}
					} else if (RotationComponentType.Transform == type) { // Uses the transform.
						gameObject.transform.rotation = Quaternion.Euler (position);
					} else if (RotationComponentType.Rigidbody == type) { // Uses the rigidbody component.
						if (rigidbody != null) {
							if (RigidbodyRotationType.Set == rigidbodyType) {
								rigidbody.rotation = Quaternion.Euler (position);
							} else if (RigidbodyRotationType.MoveRotation == rigidbodyType) {
								rigidbody.MoveRotation (Quaternion.Euler (position));
							}
						}
					}
				}
			}
		}

		#endregion
		#region Save & Load

		public DataObject GetData () {
			var data = new DataObject ();
			data.Set ("type", type);

			data.Set ("transformType", transformType);
			data.Set ("transformLocal", transformLocal);

			data.Set ("rigidbodyType", rigidbodyType);

			// Lock axis.
			data.Set ("lockAxis", lockAxis.GetData ());

			return data;
		}

		public void SetData (DataObject data) {
			DataSerializer.SetDataObject (data, this);

			if (data != null) {
				data.Get ("type", ref type);

				data.Get ("transformType", ref transformType);
				data.Get ("transformLocal", ref transformLocal);

				data.Get ("rigidbodyType", ref rigidbodyType);

				// Lock axis: backwards-compatibility.
				lockAxis = new AxisBool ();
				var axisData = data.GetFile ("lockAxis");

				if (axisData != null) {
					lockAxis.SetData (axisData);
				} else {
					data.Get ("lockXAxis", ref lockAxis.x);
					data.Get ("lockYAxis", ref lockAxis.y);
					data.Get ("lockZAxis", ref lockAxis.z);
				}
			}
		}

		public void EditorAutoSetup (string fieldName) {
			
		}

		#endregion
	}
}
