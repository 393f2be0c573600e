/*
 * Finds the side on which each "to" object lies relative to each "from" object on the chosen
 * horizontal plane, compares it with the selected orientation and continues on the success or the
 * failed path. All or Any decides whether every pair or a single pair has to match. The pooled
 * object lists are returned before the next node is started.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Makinom.Schematics.Nodes
{
	/// <summary>
	/// A node used to check the orientation of a game object to another game object.
	/// </summary>
	[EditorHelp("Check Orientation", "Checks the orientation from objects to other objects (e.g. if an object is in front of another object).\nIf the check is valid, 'Success' is executed, otherwise 'Failed'.", "")]
	[NodeInfo("Movement/Rotation", "Check/Movement")]
	public class CheckOrientationNode : BaseSchematicCheckNode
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
		/// The orientation to check.
		/// </summary>
		[EditorHelp("Orientation", "Select the orientation that'll be checked for:\n- None: The orientation is ignored (always valid).\n- Front: The target has to be in front of the user.\n- Back: The target has to be in the back of the user.\n- Left: The target has to be left of the user.\n- Right: The target has to be right of the user.", "")]
		[EditorInfo(isEnumToolbar = true, toolbarWidth = 75f, separator = true, titleLabel = "Check")]
		public Orientation orientation = Orientation.Front;
		/// <summary>
		/// The horizontal plane.
		/// </summary>
		[EditorHelp("Horizontal Plane", "Select the horizontal plane (i.e. which axes are used for horizontal movement):\n- XZ: The game objects are moving on the XZ plane horizontally, i.e. default 3D behaviour.\n- XY: The game objects are moving on the XY plane horizontally, i.e. default 2D behaviour.", "")]
		public HorizontalPlaneType horizontalPlane = HorizontalPlaneType.XZ;
		/// <summary>
		/// Determines if the orientation of all objects must be valid or only of one of the whole list.
		/// </summary>
		[EditorHelp("Needed", "Either all or only one of the objects must match the defined check.", "")]
		[EditorInfo(isEnumToolbar = true, toolbarWidth = 75f)]
		public Needed needed = Needed.All;

		/// <summary>
		/// Sets the schematic node data.
		/// </summary>
		/// <param name="data">The data.</param>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			// The object selections are filled from their own entries when those entries exist.
			if (data.Contains<DataObject>("fromObject"))
			{
				this.usedObject.SetData(data.GetFile("fromObject"));
			}
			if (data.Contains<DataObject>("toObject"))
			{
				this.usedObject2.SetData(data.GetFile("toObject"));
			}
		}

		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The schematic.</param>
		public override void Execute(Schematic schematic)
		{
			List<GameObject> from = this.usedObject.GetObjects(schematic);
			List<GameObject> to = this.usedObject2.GetObjects(schematic);
			// None skips the comparison, so the success path is taken even when both lists are
			// empty.
			if (this.orientation == Orientation.None || this.DoCheck(from, to))
			{
				Maki.Pooling.GameObjectLists.Add(from);
				Maki.Pooling.GameObjectLists.Add(to);
				schematic.NodeFinished(this.next);
			}
			else
			{
				// The lists go back to the pool on this branch too, before the failed path runs.
				Maki.Pooling.GameObjectLists.Add(from);
				Maki.Pooling.GameObjectLists.Add(to);
				schematic.NodeFinished(this.nextFail);
			}
		}

		/// <summary>
		/// Compares the orientation of every pair with the selected one by exact equality. With
		/// Any, the first match returns true; with All, the first mismatch returns false.
		/// </summary>
		private bool DoCheck(List<GameObject> from, List<GameObject> to)
		{
			bool anyDone = false;
			for(int i = 0; i < from.Count; i++)
			{
				for(int k = 0; k < to.Count; k++)
				{
					Orientation check = VectorHelper.GetOrientation(from[i].transform, to[k].transform, this.horizontalPlane);
					if(this.orientation == check)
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
			// True only if at least one pair matched, so an empty from or to list fails.
			return anyDone;
		}

		/// <summary>
		/// Gets the node details of the node.
		/// </summary>
		/// <returns>Returns the node's details.</returns>
		public override string GetNodeDetails()
		{
			// Summarizes both selections and the orientation being checked.
			return this.usedObject + " - " + this.usedObject2 + ": " + this.orientation;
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
