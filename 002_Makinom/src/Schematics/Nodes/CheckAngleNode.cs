/*
 * Measures the horizontal angle for every pair of a "from" object and a "to" object and tests it
 * against a value check, continuing on the success or the failed path. The angle is taken between
 * the forward directions of both objects or toward the target's position, on the chosen horizontal
 * plane, and can be made absolute first. The lists of objects come from pools and are returned
 * before the next node is started.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
	/// <summary>
	/// A node used to check the angle between objects.
	/// </summary>
	[EditorHelp("Check Angle", "The angle between two objects is checked against a value.\nIf the check is valid, 'Success' is executed, otherwise 'Failed'.", "")]
	[NodeInfo("Movement/Rotation", "Check/Movement")]
	public class CheckAngleNode : BaseSchematicCheckNode
	{
		/// <summary>
		/// The game objects used as base objects.
		/// </summary>
		[EditorInfo(titleLabel = "From Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		/// <summary>
		/// The game objects used as targets.
		/// </summary>
		[EditorInfo(separator = true, titleLabel = "To Object")]
		public SchematicObjectSelection usedObject2 = new SchematicObjectSelection();

		/// <summary>
		/// Determines if the angle of all objects must be in the range or only of any object of the whole list.
		/// </summary>
		[EditorHelp("Needed", "Either all or only one of the objects must match the defined check.", "")]
		[EditorInfo(isEnumToolbar = true, toolbarWidth = 75f, separator = true, titleLabel = "Check")]
		public Needed needed = Needed.All;
		/// <summary>
		/// If enabled, the angle between the forwards direction of the objects is checked.
		/// </summary>
		[EditorHelp("Use Direction", "The angle between the forward directions of the objects will be checked.\nE.g. the angle will be 0 if both are looking into the same direction, -180/180 if they look into opposite directions.\nIf disabled, the angle between the positions will be checked.\nE.g. the result will be 0 if 'from' looks directly at the 'to', -180/180 if he looks away from the 'to'.", "")]
		public bool direction = false;

		/// <summary>
		/// The horizontal plane.
		/// </summary>
		[EditorHelp("Horizontal Plane", "Select the horizontal plane (i.e. which axes are used for horizontal movement):\n- XZ: The game objects are moving on the XZ plane horizontally, i.e. default 3D behaviour.\n- XY: The game objects are moving on the XY plane horizontally, i.e. default 2D behaviour.", "")]
		public HorizontalPlaneType horizontalPlane = HorizontalPlaneType.XZ;
		/// <summary>
		/// If enabled, the check uses absolute angles, i.e. -10 becomes 10.
		/// </summary>
		[EditorHelp("Use Absolute Value", "Use the absolute value of the angle, e.g. -90 will become 90.", "")]
		public bool useAbs = false;
		/// <summary>
		/// A check node to check a float value for a check type (equal, not equal, less than...).
		/// </summary>
		[EditorHelp("Check Type", "Checks if the angle is equal, not equal, less or greater than the defined distance.\nRange inclusive checks if the angle is between two defined values, including the values.\nRange exclusive checks if the angle is between two defined values, excluding the values.\nApproximately checks if the angle is similar to the defined value.", "")]
		public SchematicValueCheck check = new SchematicValueCheck();

		/// <summary>
		/// Sets the schematic node data.
		/// </summary>
		/// <param name="data">The data.</param>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			if (data.Contains<DataObject>("fromObject"))
			{
				// The object selections are filled from their own entries when those entries
				// exist.
				this.usedObject.SetData(data.GetFile("fromObject"));
			}
			if (data.Contains<DataObject>("toObject"))
			{
				this.usedObject2.SetData(data.GetFile("toObject"));
			}
			// Turns the plain "angle" and "angle2" entries into the check's value fields.
			this.check.UpgradeSchematicFloat(data, "check", "angle", "angle2");
		}

		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The schematic.</param>
		public override void Execute(Schematic schematic)
		{
			List<GameObject> from = this.usedObject.GetObjects(schematic);
			List<GameObject> to = this.usedObject2.GetObjects(schematic);
			// Both lists go back to the pool on either branch; only the next node chosen differs.
			if (this.DoCheck(from, to, schematic))
			{
				Maki.Pooling.GameObjectLists.Add(from);
				Maki.Pooling.GameObjectLists.Add(to);
				schematic.NodeFinished(this.next);
			}
			else
			{
				Maki.Pooling.GameObjectLists.Add(from);
				Maki.Pooling.GameObjectLists.Add(to);
				schematic.NodeFinished(this.nextFail);
			}
		}

		/// <summary>
		/// Every pair is tested, e.g. 2 from objects and 3 to objects give 6 checks. With Any, the
		/// first passing pair returns true; with All, the first failing pair returns false.
		/// </summary>
		private bool DoCheck(List<GameObject> from, List<GameObject> to, Schematic schematic)
		{
			bool anyDone = false;
			for(int i = 0; i < from.Count; i++)
			{
				for(int k = 0; k < to.Count; k++)
				{
					if(from[i] == null || to[k] == null)
					{
						continue;
					}
					float angle = this.direction ? VectorHelper.HorizontalDirectionAngle(from[i].transform, to[k].transform, this.horizontalPlane) : VectorHelper.HorizontalAngle(from[i].transform, to[k].transform, this.horizontalPlane);
					// With absolute values, -30 is checked as 30, so a range such as 0 to 45
					// covers both sides.
					if(this.check.Check(this.useAbs ? Mathf.Abs(angle) : angle, schematic))
					{
						if(Needed.Any == this.needed)
						{
							return true;
						}
						else
						{
							anyDone = true;
						}
					}
					else if(this.needed == Needed.All)
					{
						return false;
					}
				}
			}
			// True only if at least one pair passed, so an empty from or to list fails in both
			// modes.
			return anyDone;
		}

		/// <summary>
		/// Gets the node details of the node.
		/// </summary>
		/// <returns>Returns the node's details.</returns>
		public override string GetNodeDetails()
		{
			// Summarizes both selections and the check, adding " Direction" when forward
			// directions are compared.
			return this.usedObject + " - " + this.usedObject2 + ": " + this.check + (this.direction ? " Direction" : "");
		}

		/// <summary>
		/// Gets the editor color of the node.
		/// </summary>
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.movementNodeColor;
			}
		}
	}
}
