/*
 * Decides whether a game object passes a set of filters. Check first rejects the object if any
 * exclude selection contains it. It then runs the name, tag and component checks, the distance
 * checks and the angle checks in that order, stopping at the first group that fails. Each group
 * has its own needed setting for how many of its checks must pass, and an empty group always
 * passes. Distance and angle checks use the tested object as their from object, and each of them
 * also applies its own needed over its selected objects.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Makinom.Schematics
{
	/// <summary>
	/// Game object filter.
	/// </summary>
	public class GameObjectFilter : BaseData
	{
		[EditorInfo("Object Checks", "Check a game object's name, tag or added components.", "", isEnumToolbar = true, toolbarWidth = 75f)]
		[EditorHelp("Needed", "Either all or just one of the object checks needs to be valid.", "")]
		public Needed needed = Needed.All;
		[EditorInfo(endFoldout = true)]
		[EditorArray(false, "Add Object Check", "Adds a game object check.", "", "Remove", "Removes this game object check.", "", foldout = true, foldoutText = new string[] { "Object Check", "Define how the game object will be checked.", "" })]
		public CheckGameObjectName[] objectCheck = new CheckGameObjectName[0];
		[EditorInfo("Distance Checks", "Check the distance to another game object.", "", isEnumToolbar = true, toolbarWidth = 75f)]
		[EditorHelp("Needed", "Either all or just one of the distance checks needs to be valid.", "")]
		public Needed neededDistance = Needed.All;
		[EditorInfo(endFoldout = true)]
		[EditorArray(false, "Add Distance Check", "Adds a distance check.", "", "Remove", "Removes this distance check.", "", foldout = true, foldoutText = new string[] { "Distance Check", "Define the game object and distance used for the check.", "" })]
		public CheckGameObjectDistance[] distanceCheck = new CheckGameObjectDistance[0];
		[EditorInfo("Angle Checks", "Check the angle to another game object.", "", isEnumToolbar = true, toolbarWidth = 75f)]
		[EditorHelp("Needed", "Either all or just one of the angle checks needs to be valid.", "")]
		public Needed neededAngle = Needed.All;
		[EditorInfo(endFoldout = true)]
		[EditorArray(false, "Add Angle Check", "Adds an angle check.", "", "Remove", "Removes this angle check.", "", foldout = true, foldoutText = new string[] { "Angle Check", "Define the game object and angle used for the check.", "" })]
		public CheckGameObjectAngle[] angleCheck = new CheckGameObjectAngle[0];
		[EditorInfo("Excluded Objects", "Exclude defined game objects.", "", endFoldout = true)]
		[EditorArray(false, "Add Excluded Object", "Adds a game object that will be excluded from being used.", "", "Remove", "Removes this excluded game object.", "", foldout = true, foldoutText = new string[] { "Excluded Object", "Select the game object that will be excluded from being used.", "" })]
		public SchematicObjectSelection[] excludeObject = new SchematicObjectSelection[0];


		/// <summary>
		/// Gets a value indicating whether this <see cref="Makinom.Schematics.GameObjectFilter"/> has any filters.
		/// </summary>
		public bool HasFilter
		{
			get
			{
				// False only when all four arrays are empty; Check still returns true for any
				// object in that case.
				return objectCheck.Length > 0 || distanceCheck.Length > 0 || angleCheck.Length > 0 || excludeObject.Length > 0;
			}
		}

		/// <summary>
		/// Checks the game object.
		/// </summary>
		public bool Check(GameObject gameObject, Schematic schematic)
		{
			// Exclusion runs before every other check. Each selection's list goes to
			// Maki.Pooling.GameObjectLists whether or not it holds the object.
			for (int i = 0; i < excludeObject.Length; i++)
			{
				List<GameObject> objects = excludeObject[i].GetObjects(schematic);

				if (objects.Contains(gameObject))
				{
					Maki.Pooling.GameObjectLists.Add(objects);
					return false;
				}

				Maki.Pooling.GameObjectLists.Add(objects);
			}
				
			// Groups run in order and stop at the first failure, so later groups are never
			// evaluated once one fails.
			if (!DoObjectChecks(gameObject, schematic))
			{
				return false;
			}
			
			if (!DoDistanceChecks(gameObject, schematic))
			{
				return false;
			}
			
			if (!DoAngleCheck(gameObject, schematic))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Do object checks.
		/// </summary>
		private bool DoObjectChecks(GameObject gameObject, Schematic schematic)
		{
			// With One, the first passing check returns true. With All, the first failing check
			// returns false. E.g. three checks with One where only the third passes: the loop
			// reaches the third and returns true.
			if (objectCheck.Length > 0)
			{
				for (int i = 0; i < objectCheck.Length; i++)
				{
					if (objectCheck[i].CheckObject(gameObject, schematic))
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
				
				// Reached with All only when every check passed, or with One only when none did.
				if (needed == Needed.All)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				// Having no checks configured counts as a pass.
				return true;
			}
		}

		/// <summary>
		/// Do distance checks.
		/// </summary>
		private bool DoDistanceChecks(GameObject gameObject, Schematic schematic)
		{
			if (distanceCheck.Length > 0)
			{
				for (int i = 0; i < distanceCheck.Length; i++)
				{
					// The rules nest. E.g. with neededDistance One and two checks, if the first
					// check's own All fails on one of its objects but the second check passes, the
					// filter still passes.
					if (distanceCheck[i].CheckDistance(gameObject, schematic))
					{
						if (Needed.One == neededDistance)
						{
							return true;
						}
					}
					else if (neededDistance == Needed.All)
					{
						return false;
					}
				}
				
				if (neededDistance == Needed.All)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Do angle check.
		/// </summary>
		private bool DoAngleCheck(GameObject gameObject, Schematic schematic)
		{
			if (angleCheck.Length > 0)
			{
				for (int i = 0; i < angleCheck.Length; i++)
				{
					// Follows the same pattern as the object checks, using neededAngle.
					if (angleCheck[i].CheckAngle(gameObject, schematic))
					{
						if (Needed.One == neededAngle)
						{
							return true;
						}
					}
					else if (neededAngle == Needed.All)
					{
						return false;
					}
				}
				
				if (neededAngle == Needed.All)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				return true;
			}
		}
	}
}
