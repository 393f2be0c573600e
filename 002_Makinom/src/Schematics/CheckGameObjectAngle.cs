/*
 * Measures the horizontal angle between a given game object and each object chosen by toObject,
 * and tests each angle with a SchematicValueCheck. The needed setting decides whether every chosen
 * object or just one must pass. The angle is taken either between forward directions or between
 * positions, on the XZ or XY plane, with an optional absolute value. SetData loads the stored
 * settings and hands older angle keys to the check.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Makinom.Schematics
{
	/// <summary>
	/// Check game object angle.
	/// </summary>
	public class CheckGameObjectAngle : BaseData
	{
		[EditorInfo(titleLabel = "To Object")]
		public SchematicObjectSelection toObject = new SchematicObjectSelection();
		[EditorHelp("From This Object", "Calculate the angle from this object." + "\n" +
		                                "If disabled, the angle will be calculated to this object.", "")]
		public bool isFrom = false;
		[EditorInfo(separator = true, titleLabel = "Check", isEnumToolbar = true, toolbarWidth = 75f)]
		[EditorHelp("Needed", "Either all or only one of the objects must match the defined check.", "")]
		public Needed needed = Needed.All;
		[EditorHelp("Use Direction", "The angle between the forward directions of the objects will be checked." + "\n" +
		                             "E.g. the angle will be 0 if both are looking into the same direction, -180/180 if they look into opposite directions." + "\n" +
		                             "If disabled, the angle between the positions will be checked." + "\n" +
		                             "E.g. the result will be 0 if 'from' looks directly at the 'to', -180/180 if he looks away from the 'to'.", "")]
		public bool direction = false;
		[EditorHelp("Horizontal Plane", "Select the horizontal plane (i.e. which axes are used for horizontal movement):" + "\n" +
		                                "- XZ: The game objects are moving on the XZ plane horizontally, i.e. default 3D behaviour." + "\n" +
		                                "- XY: The game objects are moving on the XY plane horizontally, i.e. default 2D behaviour.", "")]
		public HorizontalPlaneType horizontalPlane = HorizontalPlaneType.XZ;
		[EditorHelp("Use Absolute Value", "Use the absolute value of the angle, e.g. -90 will become 90.", "")]
		public bool useAbs = false;
		[EditorHelp("Check Type", "Checks if the angle is equal, not equal, less or greater than the defined distance." + "\n" +
		                          "Range inclusive checks if the angle is between two defined values, including the values." + "\n" +
		                          "Range exclusive checks if the angle is between two defined values, excluding the values." + "\n" +
		                          "Approximately checks if the angle is similar to the defined value.", "")]
		public SchematicValueCheck check = new SchematicValueCheck();

		/// <summary>
		/// Sets the data.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			// After the base load, the value check receives the "check", "angle" and "angle2" keys
			// through UpgradeSchematicFloat.
			check.UpgradeSchematicFloat(data, "check", "angle", "angle2");
		}

		/// <summary>
		/// Checks the angle.
		/// </summary>
		public bool CheckAngle(GameObject from, Schematic schematic)
		{
			// The list from the selection is added to Maki.Pooling.GameObjectLists on each of the
			// three exits below, so any new return needs the same call.
			List<GameObject> objects = toObject.GetObjects(schematic);
			// Stays false unless some object passes, so an empty selection yields false for both
			// All and One.
			bool isObject = false;

			for (int i = 0; i < objects.Count; i++)
			{
				// isFrom only swaps the argument order: when true the selected object's transform
				// goes first and from goes second, otherwise from goes first. direction picks
				// HorizontalDirectionAngle over HorizontalAngle.
				float angle = isFrom ? (direction ? VectorHelper.HorizontalDirectionAngle(objects[i].transform, from.transform, horizontalPlane) : VectorHelper.HorizontalAngle(objects[i].transform, from.transform, horizontalPlane)) : (direction ? VectorHelper.HorizontalDirectionAngle(from.transform, objects[i].transform, horizontalPlane) : VectorHelper.HorizontalAngle(from.transform, objects[i].transform, horizontalPlane));

				// With useAbs an angle of -90 is checked as 90, so one check value covers both
				// sides.
				if (check.Check(useAbs ? Mathf.Abs(angle) : angle, schematic))
				{
					// With One, the first passing object ends the loop with true.
					if (Needed.One == needed)
					{
						Maki.Pooling.GameObjectLists.Add(objects);
						return true;
					}
					else
					{
						isObject = true;
					}
				}
				else if (needed == Needed.All)
				{
					// With All, the first failing object ends the loop with false; e.g. angles 10
					// and 120 against "less than 90" stop at 120.
					Maki.Pooling.GameObjectLists.Add(objects);
					return false;
				} 
			}

			Maki.Pooling.GameObjectLists.Add(objects);
			return isObject;
		}
	}
}
