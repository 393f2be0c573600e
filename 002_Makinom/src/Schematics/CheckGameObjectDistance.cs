/*
 * Measures the distance from a given game object to each object chosen by toObject and tests it
 * with a SchematicValueCheck, requiring all of them or just one to pass as set by needed. Axes
 * enabled in ignoreDistance are left out of the measurement, and ignoreRadius is passed along to
 * VectorHelper.Distance.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Makinom.Schematics
{
	/// <summary>
	/// Check game object distance.
	/// </summary>
	public class CheckGameObjectDistance : BaseData
	{
		[EditorInfo(titleLabel = "To Object")]
		public SchematicObjectSelection toObject = new SchematicObjectSelection();
		[EditorInfo(separator = true, titleLabel = "Check", isEnumToolbar = true, toolbarWidth = 75f)]
		[EditorHelp("Needed", "Either all or only one of the objects must match the defined check.", "")]
		public Needed needed = Needed.All;
		[EditorHelp("Ignore Distance", "The distance along the enabled axes will be ignored, e.g. enabling Y will ignore the height difference.", "")]
		public AxisBool ignoreDistance = new AxisBool();
		[EditorHelp("Ignore Radius", "The radius of the game objects will be ignored.", "")]
		public bool ignoreRadius = true;
		[EditorHelp("Check Type", "Checks if the distance is equal, not equal, less or greater than the defined distance." + "\n" +
		                             "Range inclusive checks if the distance is between two defined values, including the values." + "\n" +
		                             "Range exclusive checks if the distance is between two defined values, excluding the values." + "\n" +
		                             "Approximately checks if the distance is similar to the defined value.", "")]
		public SchematicValueCheck check = new SchematicValueCheck();
		
		/// <summary>
		/// Sets the data.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			
			// When data holds the older bool "ignoreYDistance", it is read into ignoreDistance.y
			// after the base load, so it takes precedence for the Y axis.
			if (data.Contains<bool>("ignoreYDistance"))
			{
				data.Get<bool>("ignoreYDistance", ref ignoreDistance.y);
			}

			check.UpgradeSchematicFloat(data, "check", "distance", "distance2");
		}

		/// <summary>
		/// Checks the distance.
		/// </summary>
		public bool CheckDistance(GameObject from, Schematic schematic)
		{
			List<GameObject> objects = toObject.GetObjects(schematic);
			// Stays false unless some object passes, so an empty selection returns false even with
			// All.
			bool isObject = false;
			
			for (int i = 0; i < objects.Count; i++)
			{
				// Each chosen object is measured against from using the same axis and radius
				// settings.
				if (check.Check(VectorHelper.Distance(from, objects[i], ignoreDistance, ignoreRadius), schematic))
				{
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
					// All stops at the first failure and One at the first success; every exit adds
					// the list to Maki.Pooling.GameObjectLists once.
					Maki.Pooling.GameObjectLists.Add(objects);
					return false;
				} 
			}

			Maki.Pooling.GameObjectLists.Add(objects);
			return isObject;
		}
	}
}
