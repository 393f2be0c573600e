/*
 * Stops the current movement of each selected object through its MoverComponent, one object per
 * step, with an optional delay between them. Execute gets the list and evaluates the delay, and
 * Continue stops the current object and advances. The list is pooled when the last object is done
 * or when Execute replaces an unfinished run.
 */
using Makinom.Schematics;
using Makinom.Behaviours;
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics.Nodes {
	[EditorHelp("Stop Movement", "Stops movement from 'Change Position', 'Move Into Direction' and 'Curve Move' nodes.", "")]
	[NodeInfo("Movement/Movement")]
	public class StopMovementNode: BaseSchematicNode {
		
		#region fields
		[EditorInfo(titleLabel="Stopping Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorHelp("Time Between (s)", "The time in seconds between stopping two objects.\nOnly used if greater than 0 and more than one object will be stopped.", "")]
		public SchematicFloat timeBetweenValue = new SchematicFloat();
		
		[EditorHelp("Wait Between", "Wait for all objects to stop moving before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
		public bool waitBetween = true;
		
		List<GameObject> list;
		int index = 0;
		
		float tmpTimeBetween = 0;
		#endregion

		#region API
		public override void SetData (DataObject data) {
			base.SetData(data);

			if (data.Contains<float>("timeBetween")) {
				float time = 0;
				data.Get("timeBetween",ref time);
				timeBetweenValue = new SchematicFloat(time);
			}
			
			if (data.Contains<DataObject>("stopObject")) {
				usedObject.SetData(data.GetFile("stopObject"));
			}
		}
		
		public override void Execute (Schematic schematic) {
			if (list != null) {
				Maki.Pooling.GameObjectLists.Add(list);
			}

			list = usedObject.GetObjects(schematic);
			index = 0;
			if (list.Count > 0) {
				tmpTimeBetween = timeBetweenValue.GetValue(schematic);
				Continue(schematic);
				// If waitBetween is off, the next node starts right after the first object is
				// stopped, while delayed stops continue afterwards.
				if (!waitBetween) {
					schematic.NodeFinished(next);
				}
			} else {
				Maki.Pooling.GameObjectLists.Add(list); list = null;
				schematic.NodeFinished(next);
			}
		}
		
		public override void Continue (Schematic schematic) {
			if (list[index] != null) {
				ComponentHelper.Get<MoverComponent>(list[index]).StopMoving();
			}
			
			index++;
			if (index<list.Count) {
				// A delay of 0 or less stops the next object in the same call. A positive delay
				// hands this node to StartContinue with that delay.
				if (tmpTimeBetween>0) {
					schematic.StartContinue(tmpTimeBetween, this);
				} else {
					Continue(schematic);
				}
			} else {
				Maki.Pooling.GameObjectLists.Add(list); list = null;
				index = 0;
				// The next node is only called here when waitBetween is on, so with it off
				// Execute's earlier call is the only one.
				if (waitBetween) {
					schematic.NodeFinished(next);
				}
			}
		}
		
		public override string GetNodeDetails () {
			return usedObject.ToString();
		}

		public override Color EditorColor {
			get {
				return Maki.EditorSettings.movementNodeColor;
			}
		}
		#endregion
	}
}
