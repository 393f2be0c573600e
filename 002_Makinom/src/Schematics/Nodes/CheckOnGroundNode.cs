using System.Collections.Generic;
using Makinom.Schematics;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
	/// <summary>
	/// Checks if a game object is on the ground, using either a CharacterController component or a raycast.
	/// </summary>
	[EditorHelp("Check On Ground", "Checks if a game object is on the ground - uses either a 'CharacterController' component or a raycast.\nIf the check is valid, 'On Ground' is executed, otherwise 'In Air'.", "")]
	[NodeInfo("Movement/Movement", "Check/Movement")]
	public class CheckOnGroundNode : BaseSchematicCheckNode
	{
		/// <summary>
		/// The maximum distance of the raycast if it is used.
		/// </summary>
		[EditorHelp("Distance", "The distance the raycast will use.\nIf nothing is hit within this distance, the game object isn't on the ground.", "")]
		[EditorLayout(autoInit = true)]
		public SchematicFloat distanceValue;

		/// <summary>
		/// The game object that will be used.
		/// </summary>
		[EditorInfo(titleLabel = "Check Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		/// <summary>
		/// If all or only one game object must match the defined check.
		/// </summary>
		[EditorHelp("Needed", "Either all or only one of the objects must match the defined check.", "")]
		[EditorInfo(isEnumToolbar = true, toolbarWidth = 75f, separator = true)]
		public Needed needed = Needed.All;
		/// <summary>
		/// Use a raycast to determine wether an object is on the ground or not.
		/// Optionally the CharacterController component can be used.
		/// </summary>
		[EditorHelp("Use Raycast", "Use a raycast to determine if the game object is on the ground.\nIf disabled, a 'CharacterController' component is required on the game object.", "")]
		public bool useRaycast = false;
		/// <summary>
		/// Defines if a custom raycast type is used.
		/// </summary>
		[EditorHelp("Own Raycast Type", "Use a different 'Raycast Type' (2D or 3D)than defined in the game settings.", "")]
		[EditorInfo(separator = true, titleLabel = "Raycast Settings")]
		[EditorLayout("useRaycast", true)]
		public bool ownRaycastType = false;
		/// <summary>
		/// The type of raycast used.
		/// </summary>
		[EditorHelp("Raycast Type", "Select the type of raycast that is used:\n- Only 3D: Only 3D raycasts are used.\n- Only 2D: Only 2D raycasts are used.\n- First 3D: Uses a 3D raycast first, if no object is found, a 2D raycast are used.\n- First 2D: Uses a 2D raycast first, if no object is found, a 3D raycast is used.", "")]
		[EditorLayout("ownRaycastType", true, endCheckGroup = true)]
		public RaycastType raycastType = RaycastType.First3D;
		/// <summary>
		/// The layer mask used for the raycast.
		/// </summary>
		[EditorHelp("Layer Mask", "Select the layer the raycast will use.\nOnly objects on this layer can be hit by the raycast.", "")]
		public LayerMask layerMask = -1;
		/// <summary>
		/// The down direction (default down of the object).
		/// It will be transformed into local space of the object if the "local space" variable is active.
		/// </summary>
		[EditorInfo(separator = true, titleLabel = "Down Direction", label = "The down direcion of the raycast, by default (0, -1, 0).")]
		public SchematicVector3 direction = new SchematicVector3(new Vector3(0, -1, 0));
		/// <summary>
		/// If the object's local should be used instead of the scene's world space.
		/// The direction will transformed into local space this way.
		/// </summary>
		[EditorHelp("Local Space", "The down direction will be used in local space of the game object.\nIf disabled, the down direction is in world space.", "")]
		[EditorLayout(endCheckGroup = true)]
		public bool localSpace = false;

		/// <summary>
		/// Set the data of this node, e.g. the next nodes.
		/// </summary>
		/// <param name="data">The object's data.</param>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if (data.Contains<float>("distance"))
			{
				float distance = 0;
				data.Get("distance", ref distance);

				distanceValue = new SchematicFloat(distance);
			}

			if (data.Contains<DataObject>("checkObject"))
			{
				usedObject.SetData(data.GetFile("checkObject"));
			}
		}

		/// <summary>
		/// Execute the node.
		/// </summary>
		/// <param name="schematic">The schematic instance this node belongs to.</param>
		public override void Execute(Schematic schematic)
		{
			List<GameObject> objects = usedObject.GetObjects(schematic);

			if (DoCheck(objects, direction.GetValue(schematic), useRaycast ? distanceValue.GetValue(schematic) : 0))
			{
				Maki.Pooling.GameObjectLists.Add(objects);
				schematic.NodeFinished(next);
			}
			else
			{
				Maki.Pooling.GameObjectLists.Add(objects);
				schematic.NodeFinished(nextFail);
			}
		}

		private bool DoCheck(List<GameObject> list, Vector3 dir, float distance)
		{
			if (list.Count > 0)
			{
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i] != null)
					{
						if (useRaycast)
						{
							RaycastOutput output;

							if (RaycastHelper.Raycast(ownRaycastType ? raycastType : Maki.GameSettings.raycastType, list[i].transform.position, localSpace ? list[i].transform.TransformDirection(dir) : dir, out output, distance, layerMask))
							{
								if (Needed.One == needed)
								{
									return true;
								}
							}
							else if (needed == Needed.All)
							{
								return false;
							}
						}
						else
						{
							CharacterController cc = list[i].GetComponent<CharacterController>();

							if (cc != null && cc.isGrounded)
							{
								if (Needed.One == needed)
								{
									return true;
								}
							}
							else if (needed == Needed.All)
							{
								return false;
							}
						}
					}
				}

				if (needed == Needed.All)
				{
					return true;
				}
			}

			return false;
		}

		public override string GetNodeDetails()
		{
			return usedObject + ": " + (useRaycast ? "Raycast " + distanceValue : "CharacterController");
		}

		public override string GetNextName(int index)
		{
			if (index == 0) return "On Ground";
			if (index == 1) return "In Air";

			return "";
		}

		public override UnityEngine.Color EditorColor { get { return Maki.EditorSettings.movementNodeColor; } }
	}
}
