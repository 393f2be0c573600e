/*
 * Reads a position, rotation or scale vector from each selected object and checks its X, Y and Z
 * values, each axis with its own optional check, then branches to success or fail. The
 * TransformVector3 setting decides which vector is read, and the enabled axis checks are combined
 * with AND. The object list goes back to the pool before the branch is taken.
 */
using Makinom.Schematics;
using Makinom.Behaviours;
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics.Nodes {
	[EditorHelp("Check Transform", "An object's position, rotation or scale is checked against a value.\nEach axis (X, Y, Z) can be checked individually.\nCan also use the change since the last frame as value.\nIf the check is valid, 'Success' is executed, otherwise 'Failed'.", "")]
	[NodeInfo(new string[] {"Movement/Movement","Check/Movement"})]
	public class CheckTransformNode: BaseSchematicCheckNode {
		#region fields
		[EditorInfo(titleLabel="Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorInfo(isEnumToolbar=true, toolbarWidth=75f)]
		[EditorHelp("Needed", "Either all or only one of the objects must match the defined check.", "")]
		public Needed needed = Needed.All;
		
		// Decides which transform vector is read; its GetValue receives the game object itself.
		public TransformVector3 value = new TransformVector3();
		
		[EditorInfo("X-Axis", "Define if and how the X-axis of the vector will be checked.", "")]
		[EditorHelp("Check X-Axis", "The X-axis of the vector will be checked.", "")]
		public bool useX = false;
		
		[EditorHelp("Check Type", "Checks if the X-axis value is equal, not equal, less or greater than a value.\nRange inclusive checks if the value is between two defined values, including the values.\nRange exclusive checks if the value is between two defined values, excluding the values.\nApproximately checks if the value is similar to the defined value.", "")]
		[EditorLayout("useX", true, endCheckGroup=true)]
		public SchematicValueCheck checkX = new SchematicValueCheck();
		
		[EditorInfo("Y-Axis", "Define if and how the Y-axis of the vector will be checked.", "")]
		[EditorHelp("Check Y-Axis", "The Y-axis of the vector will be checked.", "")]
		public bool useY = false;
		
		[EditorHelp("Check Type", "Checks if the Y-axis value is equal, not equal, less or greater than a value.\nRange inclusive checks if the value is between two defined values, including the values.\nRange exclusive checks if the value is between two defined values, excluding the values.\nApproximately checks if the value is similar to the defined value.", "")]
		[EditorLayout("useY", true, endCheckGroup=true)]
		public SchematicValueCheck checkY = new SchematicValueCheck();
		
		[EditorInfo("Z-Axis", "Define if and how the Z-axis of the vector will be checked.", "")]
		[EditorHelp("Check Z-Axis", "The Z-axis of the vector will be checked.", "")]
		public bool useZ = false;
		
		[EditorHelp("Check Type", "Checks if the Z-axis value is equal, not equal, less or greater than a value.\nRange inclusive checks if the value is between two defined values, including the values.\nRange exclusive checks if the value is between two defined values, excluding the values.\nApproximately checks if the value is similar to the defined value.", "")]
		[EditorLayout("useZ", true, endCheckGroup=true)]
		public SchematicValueCheck checkZ = new SchematicValueCheck();
		#endregion
		
		#region API
		
		public override void SetData (DataObject data) {
			base.SetData(data);
			
			if (data.Contains<DataObject>("fromObject")) {
				usedObject.SetData(data.GetFile("fromObject"));
			}
			
			checkX.UpgradeSchematicFloat(data,"checkX","valueX","valueX2");
			checkY.UpgradeSchematicFloat(data,"checkY","valueY","valueY2");
			checkZ.UpgradeSchematicFloat(data,"checkZ","valueZ","valueZ2");
		}
		
		// Nothing is kept between executions; the list is fetched, checked and pooled within this
		// single call.
		public override void Execute (Schematic schematic) {
			List<GameObject> list = usedObject.GetObjects(schematic);
			if (DoCheck(list,schematic)) {
				Maki.Pooling.GameObjectLists.Add(list);
				schematic.NodeFinished(next);
			} else {
				Maki.Pooling.GameObjectLists.Add(list);
				schematic.NodeFinished(nextFail);
			}
		}
		
		/// <summary>
		/// Checks all objects
		/// </summary>
		/// <param name="list">List of objects to check.</param>
		/// <param name="schematic">Current schematic.</param>
		/// <returns>True if all were valid, otherwise false.</returns>
		private bool DoCheck(List<GameObject> list, Schematic schematic) {
			// valid only turns true once an object passes, so an empty list or one holding only
			// nulls gives false in both Needed modes. With Needed.One, the first passing object
			// returns true immediately.
			bool valid = false;
			for (int a=0;a<list.Count;a++) {
				if (list[a]!=null) {
					Vector3 vector = value.GetValue(list[a]);
					// A disabled axis counts as passed, so with no axis enabled every non-null
					// object passes. The checks short-circuit, so if X fails, Y and Z are not
					// evaluated. For example, position (1, 5, 0) with only Y enabled and a
					// 'greater than 3' check passes.
					if ((!useX || checkX.Check(vector.x, schematic)) &&
					    (!useY || checkY.Check(vector.y, schematic)) &&
					    (!useZ || checkZ.Check(vector.z, schematic))) {
						if (Needed.One==needed) {
							return true;
						} else {
							valid = true;
						}
					} else if (needed==Needed.All) {
						return false;
					}
				}
			}
			
			return valid;
		}
		
		// The details show only the object selection and the chosen vector, not the axis checks.
		public override string GetNodeDetails () {
			return usedObject.ToString()+": "+value;
		}

		public override Color EditorColor {
			get {
				return Maki.EditorSettings.movementNodeColor;
			}
		}
		#endregion
	}
}
