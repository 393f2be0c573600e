/*
 * Adds a small rotation to each selected object on every call, so the node has to be run
 * repeatedly. The change vector is scaled by speed, optionally limited to a length of speed, and
 * optionally multiplied by delta time. It is then applied through
 * componentSettings.ChangeRotation, after which the list is pooled and the node finishes right
 * away.
 */
using UnityEngine;
using static Makinom.Maki;
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes
{
	/// <summary>
	/// Rotates a game object - use this node for 'Update' type machines/schematics.
	/// This node will only move the game object a tiny distance and needs to be called repeatedly, e.g. in a 'Tick' machine.
	/// </summary>
	[EditorHelp("Rotate", "Rotates a game object - use this node for 'Update' type machines/schematics.\nThis node will only move the game object a tiny distance and needs to be called repeatedly, e.g. in a 'Tick' machine.", "")]
	[NodeInfo("Movement/Rotation")]
	public class RotateNode : BaseSchematicNode
	{
		[EditorInfo(titleLabel = "Rotating Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		public RotationComponentSettings componentSettings = new RotationComponentSettings(RotationComponentType.Auto);

		[EditorInfo(titleLabel = "Rotation Change", separator = true)]
		public SchematicVector3 change = new SchematicVector3();
		[EditorHelp("Rotation Speed", "The speed used for the rotation.", "")]
		[EditorInfo(separator = true)]
		public SchematicFloat speed = new SchematicFloat(1);
		[EditorHelp("Clamp Magnitude", "Make sure the the rotation vector's magnitute doesn't exceed the speed.", "")]
		public bool clampMagnitude = false;

		[EditorHelp("Use Delta Time", "Multiply the rotation change vector with Time.deltaTime.", "")]
		[EditorInfo(separator = true)]
		public bool useDeltaTime = true;

		public override void SetData(DataObject data)
		{
			base.SetData(data);
			if (data.Contains<DataObject>("moveObject"))
				usedObject.SetData(data.GetFile("moveObject"));
		}

		public override void Execute(Schematic schematic)
		{
			var objects = usedObject.GetObjects(schematic);
			for (int i = 0; i < objects.Count; i++)
			{
				if (objects[i] != null)
				{
					// Change and speed are read again for every object, so values that depend on
					// the object or context can differ per object.
					var rotate = change.GetValue(schematic);
					var spd = speed.GetValue(schematic);
					// Example: change (0,3,4) with speed 2 becomes (0,6,8) of length 10; clamping
					// shortens it to length 2, giving (0,1.2,1.6), while without clamping it stays
					// (0,6,8).
					if (clampMagnitude)
						rotate = Vector3.ClampMagnitude(rotate * spd, spd);
					else
						rotate *= spd;
					// Delta time scales the final vector, e.g. (0,6,8) times 0.02 gives
					// (0,0.12,0.16) for this call.
					if (useDeltaTime)
						rotate *= schematic.GetDeltaTime();

					componentSettings.ChangeRotation(objects[i], rotate);
				}
			}
			Makinom.Maki.Pooling.GameObjectLists.Add(objects);

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			// Shows the object selection, the speed, the change vector and a Delta Time marker
			// when it is used.
			return usedObject + ": " + speed + " " + change + (useDeltaTime ? " Delta Time" : "");
		}

		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.movementNodeColor;
			}
		}
	}
}
