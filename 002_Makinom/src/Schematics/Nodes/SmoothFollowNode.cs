using System.Collections.Generic;
using Makinom.Schematics;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
	/// <summary>
	/// Smooth the follow of a game object.
	/// </summary>
	[EditorHelp("Smooth Follow", "Moves a game object to follow another game object.\nUse this node for 'Update' type machines/schematics.\nThis node will only move the game object a tiny distance and needs to be called repeatedly, e.g. in a 'Tick' machine.", "")]
	[NodeInfo("Movement/Movement")]
	public class SmoothFollowNode : BaseSchematicNode
	{
		/// <summary>
		/// The game object that will be moved.
		/// </summary>
		[EditorInfo(titleLabel = "Move Object", label = "The object that will be moved.")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		/// <summary>
		/// The game object that will be followed.
		/// </summary>
		[EditorInfo(separator = true, titleLabel = "Follow Object", label = "The object that will be followed.")]
		public SchematicObjectSelection usedObject2 = new SchematicObjectSelection();
		/// <summary>
		/// If the position of the used object should be followed on the X axis.
		/// </summary>
		[EditorHelp("Follow X Position", "Use the follow object's X position.\nIf disabled, the moving object's X position will be used.", "")]
		public bool followXPosition = true;
		/// <summary>
		/// If the position of the used object should be followed on the Y axis.
		/// </summary>
		[EditorHelp("Follow Y Position", "Use the follow object's Y position.\nIf disabled, the moving object's Y position will be used.", "")]
		public bool followYPosition = true;
		/// <summary>
		/// If the position of the used object should be followed on the Z axis.
		/// </summary>
		[EditorHelp("Follow Z Position", "Use the follow object's Z position.\nIf disabled, the moving object's Z position will be used.", "")]
		public bool followZPosition = true;
		/// <summary>
		/// The smooth time in seconds.
		/// </summary>
		[EditorHelp("Smoothing Time", "The time used for smoothing.", "")]
		[EditorInfo(separator = true)]
		public SchematicFloat smoothing = new SchematicFloat(0.3f);
		/// <summary>
		/// Smooth either the rotation or the position changers.
		/// </summary>
		[EditorHelp("Smooth Rotation", "Smooth rotation changes instead of position changes.", "")]
		[EditorLayout(new string[]
				{
					"followXRotation",
					"followYRotation",
					"followZRotation"
				},
			new object[]
				{
					true,
					true,
					true
				},
			needed = Needed.One,
			endCheckGroup = true,
			setDefault = true,
			defaultValue = false
		)]
		public bool smoothRotation = false;
		/// <summary>
		/// The position offset to add to the moving object's target position.
		/// </summary>
		[EditorInfo(separator = true, titleLabel = "Position Offset", label = "Offset added to the followed object's position.")]
		public SchematicVector3 positionOffset = new SchematicVector3();
		/// <summary>
		/// If the rotation on the X axis should be used.
		/// </summary>
		[EditorHelp("Follow X Rotation", "Follow the object's X rotation.\nYou can optionally add an offset to the rotation.", "")]
		[EditorInfo(separator = true, titleLabel = "X Rotation Offset")]
		public bool followXRotation = false;
		/// <summary>
		/// The offset on the X axis.
		/// </summary>
		[EditorHelp("X-Axis Offset", "The offset on the rotation's X-axis.", "")]
		public SchematicFloat xRotation = new SchematicFloat();
		/// <summary>
		/// If the rotation on the Y axis should be used.
		/// </summary>
		[EditorHelp("Follow Y Rotation", "Follow the object's Y rotation.\nYou can optionally add an offset to the rotation.", "")]
		[EditorInfo(separator = true, titleLabel = "Y Rotation Offset")]
		public bool followYRotation = true;
		/// <summary>
		/// The offset on the Y axis.
		/// </summary>
		[EditorHelp("Y-Axis Offset", "The offset on the rotation's Y-axis.", "")]
		public SchematicFloat yRotation = new SchematicFloat();
		/// <summary>
		/// If the rotation on the Z axis should be used.
		/// </summary>
		[EditorHelp("Follow Z Rotation", "Follow the object's Z rotation.\nYou can optionally add an offset to the rotation.", "")]
		[EditorInfo(separator = true, titleLabel = "Z Rotation Offset")]
		public bool followZRotation = false;
		/// <summary>
		/// The offset on the Z axis.
		/// </summary>
		[EditorHelp("Z-Axis Offset", "The offset on the rotation's Z-axis.", "")]
		public SchematicFloat zRotation = new SchematicFloat();

		private Vector3 velocity = Vector3.zero;

		/// <summary>
		/// Set the data of this node, e.g. the next nodes.
		/// </summary>
		/// <param name="data">The object's data.</param>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if (data.Contains<DataObject>("moveObject"))
			{
				usedObject.SetData(data.GetFile("moveObject"));
			}

			if (data.Contains<DataObject>("followObject"))
			{
				usedObject2.SetData(data.GetFile("followObject"));
			}
		}

		/// <summary>
		/// Execute the node.
		/// </summary>
		/// <param name="schematic">The schematic instance this node belongs to.</param>
		public override void Execute(Schematic schematic)
		{
			float smooth = smoothing.GetValue(schematic);
			Vector3 distance = positionOffset.GetValue(schematic);
			Vector3 rotation = new Vector3(xRotation.GetValue(schematic), yRotation.GetValue(schematic), zRotation.GetValue(schematic));

			List<GameObject> objects = usedObject.GetObjects(schematic);
			List<GameObject> followObjects = usedObject2.GetObjects(schematic);

			Vector3 targetPosition = TransformHelper.GetCenterPosition(followObjects);
			Vector3 targetRotation = TransformHelper.GetAverageEulerAngles(followObjects);

			for (int i = 0; i < objects.Count; i++)
			{
				if (objects[i] != null)
				{
					Smooth(objects[i], new Vector3(followXPosition ? targetPosition.x : objects[i].transform.position.x, followYPosition ? targetPosition.y : objects[i].transform.position.y, followZPosition ? targetPosition.z : objects[i].transform.position.z), targetRotation, rotation, distance, smooth, schematic);
				}
			}

			Maki.Pooling.GameObjectLists.Add(objects);
			Maki.Pooling.GameObjectLists.Add(followObjects);

			schematic.NodeFinished(next);
		}

		private void Smooth(GameObject gameObject, Vector3 targetPosition, Vector3 targetRotation, Vector3 rotation, Vector3 distance, float smooth, Schematic schematic)
		{
			// add the target rotation and offset
			rotation += new Vector3(followXRotation ? targetRotation.x : 0, followYRotation ? targetRotation.y : 0, followZRotation ? targetRotation.z : 0);

			if (smoothRotation)
			{
				if (followXRotation)
				{
					rotation.x = Mathf.SmoothDampAngle(gameObject.transform.eulerAngles.x, rotation.x, ref velocity.x, smooth);
				}
				if (followYRotation)
				{
					rotation.y = Mathf.SmoothDampAngle(gameObject.transform.eulerAngles.y, rotation.y, ref velocity.y, smooth);
				}
				if (followZRotation)
				{
					rotation.z = Mathf.SmoothDampAngle(gameObject.transform.eulerAngles.z, rotation.z, ref velocity.z, smooth);
				}
			}

			targetPosition += Quaternion.Euler(rotation) * distance;

			if (!smoothRotation)
			{
				targetPosition = Vector3.SmoothDamp(gameObject.transform.position, targetPosition, ref velocity, smooth);
			}

			// move object
			gameObject.transform.position = targetPosition;
		}

		public override string GetNodeDetails()
		{
			return usedObject + ": " + usedObject2;
		}

		public override UnityEngine.Color EditorColor { get { return Maki.EditorSettings.movementNodeColor; } }
	}
}
