using System.Collections.Generic;
using Makinom.Schematics;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
	/// <summary>
	/// Clamps the axes of a game object's position, rotation, scale, veloctiy or a direction (e.g. up, left, etc.) between two values.
	/// </summary>
	[EditorHelp("Clamp Transform", "Clamps the axes of a game object's position, rotation, scale, veloctiy or a direction (e.g. up, left, etc.) between two values.", "")]
	[NodeInfo("Movement/Movement")]
	public class ClampTransformNode : BaseSchematicNode
	{
		/// <summary>
		/// The minimum value (position or degree angle) of the X axis of a transform or the axis of a direction.
		/// </summary>
		[EditorHelp("X-Axis Minimum", "The minimum value the X-axis will have.", "")]
		[EditorInfo(separator = true)]
		[EditorLayout(autoInit = true)]
		public SchematicFloat xMin;
		/// <summary>
		/// The maximum value (position or degree angle) of the X axis of a transform or the axis of a direction.
		/// </summary>
		[EditorHelp("X-Axis Maximum", "The maximum value the X-axis will have.", "")]
		[EditorInfo(separator = true)]
		[EditorLayout(endCheckGroup = true, autoInit = true)]
		public SchematicFloat xMax;
		/// <summary>
		/// The minimum value (position or degree angle) of the Y axis of a transform or the axis of a direction.
		/// </summary>
		[EditorHelp("Y-Axis Minimum", "The minimum value the Y-axis will have.", "")]
		[EditorInfo(separator = true)]
		[EditorLayout(autoInit = true)]
		public SchematicFloat yMin;
		/// <summary>
		/// The maximum value (position or degree angle) of the Y axis of a transform or the axis of a direction.
		/// </summary>
		[EditorHelp("Y-Axis Maximum", "The maximum value the Y-axis will have.", "")]
		[EditorInfo(separator = true)]
		[EditorLayout(endCheckGroup = true, autoInit = true)]
		public SchematicFloat yMax;
		/// <summary>
		/// The minimum value (position or degree angle) of the Z axis of a transform or the axis of a direction.
		/// </summary>
		[EditorHelp("Z-Axis Minimum", "The minimum value the Z-axis will have.", "")]
		[EditorInfo(separator = true)]
		[EditorLayout(autoInit = true)]
		public SchematicFloat zMin;
		/// <summary>
		/// The maximum value (position or degree angle) of the Z axis of a transform or the axis of a direction.
		/// </summary>
		[EditorHelp("Z-Axis Maximum", "The maximum value the Z-axis will have.", "")]
		[EditorInfo(separator = true)]
		[EditorLayout(endCheckGroup = true, autoInit = true)]
		public SchematicFloat zMax;

		/// <summary>
		/// The game object that will be clamped (position, rotation, scale etc.).
		/// </summary>
		[EditorInfo(titleLabel = "Clamp Object", label = "The object that will be used.")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		/// <summary>
		/// The used value in the transform (e.g. position, rotation or velocity).
		/// </summary>
		[EditorHelp("Value Origin", "Select the Vector3 value that will be clamped:\n- Position: The position of the transform (in world space).\n- Rotation: The rotation (euler angles) of the transform.\n- Scale: The scale (local scale) of the transform.\n- Up: The up direction of the game object in world space.\n- Down: The down direction of the game object in world space.\n- Forward: The forward direction of the game object in world space.\n- Back: The back direction of the game object in world space.\n- Right: The right direction of the game object in world space.\n- Left: The left direction of the game object in world space.\n- Velocity: The velocity of a 'Rigidbody' or 'Rigidbody2D' component attached to the game object.\n- Local Position: The local position of the transform.\n- Local Rotation: The local rotation (euler angles) of the transform.", "")]
		[EditorInfo(separator = true)]
		public TransformVectorOrigin valueOrigin = TransformVectorOrigin.Position;
		/// <summary>
		/// The position of a rigidbody (2D or 3D) will be clamped instead of the position of the transform.
		/// </summary>
		[EditorHelp("Use Rigidbody", "The position of a 'Rigidbody' or 'Rigidbody2D' component will be clamped instead.\nIf disabled or no rigidbody was found, the transform will be clamped.", "")]
		[EditorLayout("valueOrigin", TransformVectorOrigin.Position, endCheckGroup = true)]
		public bool useRigidbody = false;
		/// <summary>
		/// If the X axis of the Vector3 will be clamped.
		/// </summary>
		[EditorHelp("Clamp X-Axis", "The X-axis of the Vector3 will be clamped.", "")]
		[EditorInfo(separator = true, titleLabel = "Clamp X-Axis")]
		public bool clampX = false;
		/// <summary>
		/// If the X axis value is a rotation. Clamping for rotations is different since the values won't be clamped between
		/// two numbers, but rotated between 0-360.
		/// </summary>
		[EditorHelp("Is Rotation Clamp", "The axis will be clamped as a rotation, considering the rotation's loop (0-360).", "")]
		[EditorLayout("clampX", true)]
		public bool xRotationClamp = false;
		/// <summary>
		/// If the Y axis of the Vector3 will be clamped.
		/// </summary>
		[EditorHelp("Clamp Y-Axis", "The Y-axis of the Vector3 will be clamped.", "")]
		[EditorInfo(separator = true, titleLabel = "Clamp Y-Axis")]
		public bool clampY = false;
		/// <summary>
		/// If the Y axis value is a rotation. Clamping for rotations is different since the values won't be clamped between
		/// two numbers, but rotated between 0-360.
		/// </summary>
		[EditorHelp("Is Rotation Clamp", "The axis will be clamped as a rotation, considering the rotation's loop (0-360).", "")]
		[EditorLayout("clampY", true)]
		public bool yRotationClamp = false;
		/// <summary>
		/// If the Z axis of the Vector3 will be clamped.
		/// </summary>
		[EditorHelp("Clamp Z-Axis", "The Z-axis of the Vector3 will be clamped.", "")]
		[EditorInfo(separator = true, titleLabel = "Clamp Z-Axis")]
		public bool clampZ = false;
		/// <summary>
		/// If the Z axis value is a rotation. Clamping for rotations is different since the values won't be clamped between
		/// two numbers, but rotated between 0-360.
		/// </summary>
		[EditorHelp("Is Rotation Clamp", "The axis will be clamped as a rotation, considering the rotation's loop (0-360).", "")]
		[EditorLayout("clampZ", true)]
		public bool zRotationClamp = false;

		/// <summary>
		/// Set the data of this node, e.g. the next nodes.
		/// </summary>
		/// <param name="data">The object's data.</param>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if (data.Contains<DataObject>("clampObject"))
			{
				usedObject.SetData(data.GetFile("clampObject"));
			}
		}

		/// <summary>
		/// Execute the node.
		/// </summary>
		/// <param name="schematic">The schematic instance this node belongs to.</param>
		public override void Execute(Schematic schematic)
		{
			List<GameObject> objects = usedObject.GetObjects(schematic);

			for (int i = 0; i < objects.Count; i++)
			{
				if (objects[i] != null)
				{
					// position
					if (valueOrigin == TransformVectorOrigin.Position)
					{
						if (useRigidbody)
						{
							// try to get rigidbody (3D/2D)
							Rigidbody r = objects[i].GetComponent<Rigidbody>();
							if (r != null)
							{
								r.position = Clamp(r.position, schematic);
							}
							else
							{
								Rigidbody2D d = objects[i].GetComponent<Rigidbody2D>();
								if (d != null)
								{
									d.position = Clamp(d.position, schematic);
								}
								else
								{
									// clamp transform
									objects[i].transform.position = Clamp(objects[i].transform.position, schematic);
								}
							}
						}
						else
						{
							// clamp transform
							objects[i].transform.position = Clamp(objects[i].transform.position, schematic);
						}
					}
					// rotation
					else if (TransformVectorOrigin.Rotation == valueOrigin)
					{
						objects[i].transform.eulerAngles = Clamp(objects[i].transform.eulerAngles, schematic);
					}
					// scale
					else if (TransformVectorOrigin.Scale == valueOrigin)
					{
						objects[i].transform.localScale = Clamp(objects[i].transform.localScale, schematic);
					}
					// up
					else if (TransformVectorOrigin.Up == valueOrigin)
					{
						objects[i].transform.up = Clamp(objects[i].transform.up, schematic);
					}
					// down
					else if (TransformVectorOrigin.Down == valueOrigin)
					{
						objects[i].transform.up = -Clamp(-objects[i].transform.up, schematic);
					}
					// forward
					else if (TransformVectorOrigin.Forward == valueOrigin)
					{
						objects[i].transform.forward = Clamp(objects[i].transform.forward, schematic);
					}
					// back
					else if (TransformVectorOrigin.Back == valueOrigin)
					{
						objects[i].transform.forward = -Clamp(-objects[i].transform.forward, schematic);
					}
					// right
					else if (TransformVectorOrigin.Right == valueOrigin)
					{
						objects[i].transform.right = Clamp(objects[i].transform.right, schematic);
					}
					// left
					else if (TransformVectorOrigin.Left == valueOrigin)
					{
						objects[i].transform.right = -Clamp(-objects[i].transform.right, schematic);
					}
					// velocity
					else if (TransformVectorOrigin.Velocity == valueOrigin)
					{
						// try to get rigidbody (3D/2D)
						Rigidbody r = objects[i].GetComponent<Rigidbody>();

						if (r != null)
						{
							r.velocity = Clamp(r.velocity, schematic);
						}
						else
						{
							Rigidbody2D d = objects[i].GetComponent<Rigidbody2D>();

							if (d != null)
							{
								d.velocity = Clamp(d.velocity, schematic);
							}
						}
					}
					// local position
					else if (TransformVectorOrigin.LocalPosition == valueOrigin)
					{
						objects[i].transform.localPosition = Clamp(objects[i].transform.localPosition, schematic);
					}
					// local rotation
					else if (TransformVectorOrigin.LocalRotation == valueOrigin)
					{
						objects[i].transform.localEulerAngles = Clamp(objects[i].transform.localEulerAngles, schematic);
					}
				}
			}

			Maki.Pooling.GameObjectLists.Add(objects);

			schematic.NodeFinished(next);
		}

		private Vector3 Clamp(Vector3 value, Schematic schematic)
		{
			return new Vector3(clampX ? (xRotationClamp ? ValueHelper.ClampAngle(value.x, xMin.GetValue(schematic), xMax.GetValue(schematic)) : Mathf.Clamp(value.x, xMin.GetValue(schematic), xMax.GetValue(schematic))) : value.x,
				clampY ? (yRotationClamp ? ValueHelper.ClampAngle(value.y, yMin.GetValue(schematic), yMax.GetValue(schematic)) : Mathf.Clamp(value.y, yMin.GetValue(schematic), yMax.GetValue(schematic))) : value.y,
				clampZ ? (zRotationClamp ? ValueHelper.ClampAngle(value.z, zMin.GetValue(schematic), zMax.GetValue(schematic)) : Mathf.Clamp(value.z, zMin.GetValue(schematic), zMax.GetValue(schematic))) : value.z);
		}

		public override string GetNodeDetails()
		{
			return usedObject + ": " + valueOrigin.ToString() + " Clamp" + (clampX ? " X" : "") + (clampY ? " Y" : "") + (clampZ ? " Z" : "");
		}

		public override UnityEngine.Color EditorColor { get { return Maki.EditorSettings.movementNodeColor; } }
	}
}
