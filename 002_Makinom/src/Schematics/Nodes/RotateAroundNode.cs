/*
 * Rotates each selected object around a point by a small angle per call, so the node has to be run
 * repeatedly. The point is either the current position of a second object or a fixed position. The
 * axis comes from change and the angle from speed, which is multiplied by the schematic's delta
 * time when useDeltaTime is on. Nothing is kept between calls: the object list is pooled and the
 * node finishes right away.
 */
using UnityEngine;
using static Makinom.Maki;
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes
{
	/// <summary>
	/// Rotates a game object around a position or another object - use this node for 'Update' type machines/schematics.
	/// This node will only move the game object a tiny distance and needs to be called repeatedly, e.g. in a 'Tick' machine.
	/// </summary>
	[EditorHelp("Rotate Around", "Rotates a game object around a position or another object - use this node for 'Update' type machines/schematics.\nThis node will only move the game object a tiny distance and needs to be called repeatedly, e.g. in a 'Tick' machine.", "")]
	[NodeInfo("Movement/Rotation")]
	public class RotateAroundNode : BaseSchematicNode
	{
		[EditorInfo(titleLabel = "Rotating Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorInfo(titleLabel = "Rotation Change", separator = true)]
		public SchematicVector3 change = new SchematicVector3();
		[EditorHelp("Rotation Speed", "The speed used for the rotation.", "")]
		[EditorInfo(separator = true)]
		public SchematicFloat speed = new SchematicFloat(1);

		[EditorHelp("Use Delta Time", "Multiply the rotation speed with Time.deltaTime.", "")]
		[EditorInfo(separator = true)]
		public bool useDeltaTime = true;

		[EditorHelp("Around Object", "Rotates around another object.\nIf disabled, the object rotates around a defined position.", "")]
		[EditorInfo(separator = true, titleLabel = "Rotate Around")]
		public bool aroundObject = false;

		[EditorInfo(separator = true, titleLabel = "Target Object")]
		[EditorLayout("aroundObject", true, autoInit = true)]
		public SchematicObjectSelection usedObject2;

		[EditorInfo(titleLabel = "Target Position", separator = true)]
		[EditorLayout(elseCheckGroup = true, endCheckGroup = true)]
		public SchematicVector3 targetPosition = new SchematicVector3();

		public override void SetData(DataObject data)
		{
			base.SetData(data);
			if (data.Contains<DataObject>("moveObject"))
				usedObject.SetData(data.GetFile("moveObject"));
			// usedObject2 is only created when loading data with aroundObject enabled, matching
			// the only branch that reads it.
			if (data.Contains<DataObject>("targetObject") && aroundObject)
			{
				usedObject2 = new SchematicObjectSelection();
				usedObject2.SetData(data.GetFile("targetObject"));
			}
		}

		public override void Execute(Schematic schematic)
		{
			var objects = usedObject.GetObjects(schematic);
			// The target object is resolved once for all rotating objects; if it is null, no
			// object is rotated in the around-object case.
			var obj = aroundObject ? usedObject2.GetObject(schematic) : null;
			for (int i = 0; i < objects.Count; i++)
			{
				if (objects[i] != null)
				{
					if (aroundObject)
					{
						if (obj != null)
							objects[i].transform.RotateAround(obj.transform.position, change.GetValue(schematic), useDeltaTime ? speed.GetValue(schematic) * schematic.GetDeltaTime() : speed.GetValue(schematic));
					}
					else
						objects[i].transform.RotateAround(targetPosition.GetValue(schematic), change.GetValue(schematic), useDeltaTime ? speed.GetValue(schematic) * schematic.GetDeltaTime() : speed.GetValue(schematic));
				}
			}
			// The list from GetObjects is handed back to the pool after the loop and is not used
			// again.
			Makinom.Maki.Pooling.GameObjectLists.Add(objects);

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			// Shows the rotating object, the target object or position, the axis, and a Delta Time
			// marker when it is used.
			return usedObject + ": " + (aroundObject ? usedObject2.ToString() : targetPosition.ToString()) + change + (useDeltaTime ? " Delta Time" : "");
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
