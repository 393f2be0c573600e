/*
 * Checks the horizontal or vertical speed reported by each selected object's ObjectChanges
 * component against a value check, then continues on the success or fail output. The object list
 * is returned to the pool before either branch is taken.
 */
using Makinom.Schematics;
using Makinom.Behaviours;
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics.Nodes {
	[EditorHelp("Check Speed", "The horizontal or vertical movement speed of an object is checked against a value.\nIf the check is valid, 'Success' is executed, otherwise 'Failed'.", "")]
	[NodeInfo(new string[] {"Movement/Movement","Check/Movement"})]
	public class CheckSpeedNode: BaseSchematicCheckNode {

		#region fields
		[EditorInfo(titleLabel="Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorInfo(isEnumToolbar=true, toolbarWidth=75f)]
		[EditorHelp("Needed", "Either all or only one of the objects must match the defined check.", "")]
		public Needed needed = Needed.All;

		[EditorInfo(titleLabel="Check", separator=true)]
		[EditorHelp("Movement", "Select if the horizontal or vertical speed will be checked.", "")]
		public ColumnFill speedType = ColumnFill.Horizontal;

		[EditorHelp("Check Type", "The check is valid if the current speed is equal, not equal, less or greater than the defined value.\nRange inclusive checks if the current speed is between two defined values, including the values.\nRange exclusive checks if the current speed is between two defined values, excluding the values.\nApproximately checks if the current speed is similar to the defined value.", "")]
		public SchematicValueCheck check = new SchematicValueCheck();
		#endregion

		#region API
		
		public override void SetData (DataObject data) {
			base.SetData(data);
			
			if (data.Contains<DataObject>("checkObject")) {
				usedObject.SetData(data.GetFile("checkObject"));
			}

			check.UpgradeSchematicFloat(data,"checkType","value","value2");
		}
		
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
		
		// Objects that are null or have no ObjectChanges component are skipped rather than
		// failing. With Needed.All, the result is true only if at least one object was actually
		// checked and none failed. With Needed.One, the first passing object returns true;
		// otherwise the result is false, as it is for an empty list.
		private bool DoCheck(List<GameObject> list, Schematic schematic) {
			if (list.Count>0) {
				bool found = false;
				for (int a=0;a<list.Count;a++) {
					if (list[a]!=null) {
						ObjectChanges changes = ComponentHelper.Get<ObjectChanges>(list[a]);
						if (changes!=null) {
							found = true;
							// speedType selects the component's horizontal speed for Horizontal
							// and its vertical speed for any other value.
							if (check.Check(ColumnFill.Horizontal==speedType ? changes.HorizontalSpeed : changes.VerticalSpeed, schematic)) {
								if (Needed.One==needed) {
									return true;
								} 
							} else if (needed==Needed.All) {
								return false;
							}
						}
					}
				}
				
				if (needed==Needed.All) {
					// found stays false when no object had the component, so a list of untracked
					// objects fails an All check.
					return found;
				}
			}
			
			return false;
		}

		public override string GetNodeDetails () {
			return usedObject.ToString()+": "+speedType+" "+check.ToString();
		}
		
		public override Color EditorColor {
			get {
				return Maki.EditorSettings.movementNodeColor;
			}
		}
		#endregion
	}
}
