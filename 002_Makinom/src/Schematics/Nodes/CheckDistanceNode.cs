/*
 * Measures the distance between every pair of objects from two selections and branches to success
 * or fail depending on whether the pairs pass a value check. The distance can ignore chosen axes
 * and the objects' radii. Both lists are returned to the pool on either branch.
 */
using Makinom.Schematics;
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics.Nodes {
	[EditorHelp("Check Distance", "The distance between two objects is checked against a value.\nIf the check is valid, 'Success' is executed, otherwise 'Failed'.", "")]
	[NodeInfo(new string[] {"Movement/Movement","Check/Movement"})]
	public class CheckDistanceNode: BaseSchematicCheckNode {

		#region fields
		[EditorInfo(titleLabel="From Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorInfo(titleLabel="To Object", separator=true)]
		public SchematicObjectSelection usedObject2 = new SchematicObjectSelection();
		
		[EditorInfo(titleLabel="Check", separator=true, isEnumToolbar=true, toolbarWidth=75f)]
		[EditorHelp("Needed", "Either all or only one of the objects must match the defined check.", "")]
		public Needed needed = Needed.All;
		
		[EditorHelp("Ignore Distance", "The distance along the enabled axes will be ignored, e.g. enabling Y will ignore the height difference.", "")]
		public AxisBool ignoreDistance = new AxisBool();
		
		[EditorHelp("Ignore Radius", "The radius of the game objects will be ignored.", "")]
		public bool ignoreRadius = true;
		
		[EditorHelp("Check Type", "Checks if the distance is equal, not equal, less or greater than the defined distance.\nRange inclusive checks if the distance is between two defined values, including the values.\nRange exclusive checks if the distance is between two defined values, excluding the values.\nApproximately checks if the distance is similar to the defined value.", "")]
		public SchematicValueCheck check = new SchematicValueCheck();
		#endregion

		#region API
		
		public override void SetData (DataObject data) {
			base.SetData(data);
			
			// A stored 'ignoreYDistance' flag is mapped onto the Y axis of ignoreDistance.
			if (data.Contains<bool>("ignoreYDistance")) {
				data.Get("ignoreYDistance",ref ignoreDistance.y);
			}

			if (data.Contains<DataObject>("fromObject")) {
				usedObject.SetData(data.GetFile("fromObject"));
			}
			if (data.Contains<DataObject>("toObject")) {
				usedObject2.SetData(data.GetFile("toObject"));
			}

			check.UpgradeSchematicFloat(data,"check","distance","distance2");
		}
		
		public override void Execute (Schematic schematic) {
			List<GameObject> from = usedObject.GetObjects(schematic);
			List<GameObject> to = usedObject2.GetObjects(schematic);
			if (DoCheck(from,to,schematic)) {
				Maki.Pooling.GameObjectLists.Add(from);
				Maki.Pooling.GameObjectLists.Add(to);
				schematic.NodeFinished(next);
			} else {
				Maki.Pooling.GameObjectLists.Add(from);
				Maki.Pooling.GameObjectLists.Add(to);
				schematic.NodeFinished(nextFail);
			}
		}

		// With Needed.All, the first failing pair returns false at once. With Needed.One, the
		// first passing pair returns true. Null entries are skipped, so an empty list, or one
		// holding only nulls, compares no pair and gives false, even for All.
		private bool DoCheck(List<GameObject> from, List<GameObject> to, Schematic schematic) {
			bool valid = false;
			for (int a=0;a<from.Count;a++) {
				if (from[a]!=null) {
					for (int b=0;b<to.Count;b++) {
						if (to[b]!=null) {
							// Every from-object is compared with every to-object, so 3 and 2
							// objects give up to 6 checks.
							if (check.Check(VectorHelper.Distance(from[a],to[b],ignoreDistance,ignoreRadius), schematic)) {
								if (Needed.One==needed) {
									return true;
								} else {
									// For All, this only records that at least one pair passed; a
									// later failing pair still returns false.
									valid = true;
								}
							} else if (needed==Needed.All) {
								return false;
							}
						}
					}	
				}
			}
			
			return valid;
		}
		
		public override string GetNodeDetails () {
			return usedObject.ToString()+" - "+usedObject2.ToString()+": "+check.ToString();
		}

		public override Color EditorColor {
			get {
				return Maki.EditorSettings.movementNodeColor;
			}
		}
		#endregion
	}
}
