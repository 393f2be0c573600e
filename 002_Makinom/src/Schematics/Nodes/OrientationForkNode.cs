/*
 * Picks which of five outgoing links a schematic follows, based on where one object lies relative
 * to another. Execute resolves both object selections to lists. GetOrientation then takes the
 * first non-null object of the from list and the first non-null object of the to list, and asks
 * VectorHelper for their orientation on the chosen horizontal plane. That result selects
 * nextFront, nextBack, nextLeft or nextRight. Any other result, including None when either list
 * has no non-null entry, falls through to the inherited next link. GetNextName, GetNext and
 * SetNext share one slot numbering (0 None, 1 Front, 2 Back, 3 Left, 4 Right), which the editor
 * uses to label and wire the slots.
 */
using UnityEngine;
using System.Collections.Generic;
using Makinom;
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes
{
	// Orientation fork node
	[EditorHelp ("Orientation Fork", "Checks the orientation from objects to other objects (e.g. if an object is in front of another object).\nThe next slot of the according orientation will be executed next, e.g. if an object is in front of another object, the 'Front' slot will be executed next.\n" +
		"If no orientation can be determined (e.g. one or both objects are not found), the 'None' slot will be executed next.")]
	[NodeInfo("Movement/Rotation", "Check/Movement")]
	public class OrientationForkNode : BaseSchematicNode
	{
		// Horizontal plane
		[EditorHelp ("Horizontal Plane", "Select the horizontal plane (i.e. which axes are used for horizontal movement):\n- XZ: The game objects are moving on the XZ plane horizontally, i.e. default 3D behaviour.\n" +
			"- XY: The game objects are moving on the XY plane horizontally, i.e. default 2D behaviour.")]
		public HorizontalPlaneType horizontalPlane = HorizontalPlaneType.XZ;

		// From game object
		[EditorInfo (separator = true, titleLabel = "From Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection ();

		// To game object
		[EditorInfo (separator = true, titleLabel = "To Object")]
		public SchematicObjectSelection usedObject2 = new SchematicObjectSelection ();

		// The node to execute if the orientation is 'front'
		[EditorInfo (hide = true)]
		public int nextFront = -1;

		// The node to execute if the orientation is 'back'
		[EditorInfo (hide = true)]
		public int nextBack = -1;

		// The node to execute if the orientation is 'left'
		[EditorInfo (hide = true)]
		public int nextLeft = -1;

		// The node to execute if the orientation is 'right'
		[EditorInfo (hide = true)]
		public int nextRight = -1;

		// Set data
		public override void SetData (DataObject data)
		{
			// Call base function
			base.SetData (data);

			// Get node-specific values
			if (data.Contains<DataObject> ("fromObject")) {
				// Only keys present in the data are read; a missing "fromObject" or "toObject"
				// leaves that selection with its current settings.
				usedObject.SetData (data.GetFile ("fromObject"));
			}
			if (data.Contains<DataObject> ("toObject")) {
				usedObject2.SetData (data.GetFile ("toObject"));
			}
		}

		// On execute
		public override void Execute (Schematic schematic)
		{
			// Set the node to go back on 'none'
			int nextNode = next;

			// Get objects
			List<GameObject> fromObjects = usedObject.GetObjects (schematic);
			List<GameObject> toObjects = usedObject2.GetObjects (schematic);

			// Get the orientation
			Orientation orientation = GetOrientation (fromObjects, toObjects);

			// Add lists to the pool
			Maki.Pooling.GameObjectLists.Add (fromObjects);
			// Both lists go back to the pool once GetOrientation has read them; from here on only
			// the orientation value is used, so neither list may be read again in this call.
			Maki.Pooling.GameObjectLists.Add (toObjects);

			// Check orientation
			if (Orientation.Front == orientation) {
				// Set next node
				nextNode = nextFront;
			} else if (Orientation.Back == orientation) {
				// Set next node
				nextNode = nextBack;
			} else if (Orientation.Left == orientation) {
				// Set next node
				nextNode = nextLeft;
			} else if (Orientation.Right == orientation) {
				// Set next node
				nextNode = nextRight;
			}

			// Finish the execution of the current node
			schematic.NodeFinished (nextNode);
		}

		// Get the orientation
		private Orientation GetOrientation (List<GameObject> from, List<GameObject> to)
		{	
			// Loop through all from game objects
			for (int i = 0; i < from.Count; i++) {
				// Check from game object
				if (from [i] != null) {
					// Loop through all to game objects
					for (int j = 0; j < to.Count; j++) {
						// Check to game object
						if (to [j] != null) {
							// Get the orientation
							return VectorHelper.GetOrientation (from [i].transform, to [j].transform, horizontalPlane);
						}
					}
				}
			}

			// Return none
			return Orientation.None;
		}

		// Get node details for editor visualization
		public override string GetNodeDetails ()
		{
			// Shows both selections joined by a dash, the from object first.
			return usedObject.ToString () + " - " + usedObject2.ToString ();
		}

		// Get editor color
		public override Color EditorColor {
			get {
				return Maki.EditorSettings.movementNodeColor;
			}
		}

		// Get the name of a certain next node
		public override string GetNextName (int index)
		{
			// Switch index
			switch (index) {
			// The index order here must match GetNext and SetNext, otherwise a slot's label would
			// belong to a different link.
			case 0:
				return "None";
			case 1:
				return "Front";
			case 2:
				return "Back";
			case 3:
				return "Left";
			case 4:
				return "Right";
			default:
				return "";
			}
		}

		// Get how many next nodes the node has
		public override int GetNextCount ()
		{
			// Five slots: the None slot plus the four directions.
			return 5;
		}

		// Get a certain next node
		public override int GetNext (int index)
		{
			// Switch index
			switch (index) {
			// Slot 0 is the base next link, which Execute also follows when no direction matches.
			case 0:
				return next;
			case 1:
				return nextFront;
			case 2:
				return nextBack;
			case 3:
				return nextLeft;
			case 4:
				return nextRight;
			default:
				// Unknown indexes give -1, the same value an unconnected direction field holds by
				// default.
				return -1;
			}
		}

		// Set a certain next node
		public override void SetNext (int index, int next)
		{
			// Switch index
			switch (index) {
			// Indexes outside 0 to 4 match no case, so every link stays unchanged.
			case 0:
				this.next = next;
				break;
			case 1:
				nextFront = next;
				break;
			case 2:
				nextBack = next;
				break;
			case 3:
				nextLeft = next;
				break;
			case 4:
				nextRight = next;
				break;
			}
		}
	}
}
