/*
 * Sets or fades the local scale of each selected game object, one object per step, with an
 * optional delay between objects. Execute fetches the object list and evaluates the timings once.
 * Continue then handles the object at the current index and either recurses, schedules itself
 * through StartContinue, or finishes. The list, index and evaluated times are instance state
 * shared by these calls. The list goes back to the pool when processing ends or when a new Execute
 * replaces it. Fading is handed to a ScalerComponent on the object.
 */
using Makinom.Schematics;
using Makinom.Behaviours;
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics.Nodes {
	[EditorHelp("Change Scale", "Sets or fades the scale of a game object.", "")]
	[NodeInfo("Movement/Movement")]
	public class ChangeScaleNode: BaseSchematicNode {
		
		#region fields
		[EditorInfo(titleLabel="Scaling Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorHelp("Time Between (s)", "The time in seconds between scaling two objects.\nOnly used if greater than 0 and more than one object will be scaled.", "")]
		public SchematicFloat timeBetweenValue = new SchematicFloat();
		
		[EditorHelp("Wait Between", "Wait for all objects to start scaling before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
		public bool waitBetween = true;
		
		[EditorInfo(titleLabel="Scale", separator=true)]
		public SchematicVector3 scale = new SchematicVector3(Vector3.one);
		
		[EditorHelp("Fade Scale", "The scale is changed over time to the new scale.\nIf disabled, the object's scale is set to the new scale immediately.", "")]
		[EditorInfo(titleLabel="Fade Settings", separator=true)]
		public bool fade = false;
		
		[EditorHelp("Time (s)", "The time in seconds used to scale.", "")]
		[EditorLayout("fade", true, autoInit=true)]
		public SchematicFloat timeValue;
		
		[EditorHelp("Wait", "Wait until the scaling has finished before the next node is executed.", "")]
		[EditorLayout("waitBetween", true, endCheckGroup=true)]
		public bool wait = false;
		
		[EditorHelp("Interpolation", "The interpolation used for fading the scale.", "")]
		[EditorLayout(endCheckGroup=true)]
		public EaseType interpolation = EaseType.Linear;
		
		/// <summary>
		/// Holds the objects being worked through. It is non-null only while a run is in progress
		/// and is handed back to the pooled lists once done.
		/// </summary>
		List<GameObject> list;
		int index = 0;
		
		float tmpTime = 0;
		float tmpTimeBetween = 0;
		#endregion

		#region API
		public override void SetData (DataObject data) {
			base.SetData(data);
			
			if (data.Contains<float>("time")) {
				float time = 0;
				data.Get("time",ref time);
				timeValue = new SchematicFloat(time);
				data.Get("timeBetween",ref time);
				timeBetweenValue = new SchematicFloat(time);
			}
			
			if (data.Contains<DataObject>("scaleObject")) {
				usedObject.SetData(data.GetFile("scaleObject"));
			}
		}
		
		public override void Execute (Schematic schematic) {
			// A list still held here means an earlier run did not reach its end, so it is returned
			// to the pool before being replaced.
			if (list != null) {
				Maki.Pooling.GameObjectLists.Add(list);
			}

			list = usedObject.GetObjects(schematic);
			index = 0;
			if (list.Count > 0) {
				// These values are evaluated once per run, so every object uses the same fade time
				// and delay.
				tmpTime = fade ? timeValue.GetValue(schematic) : 0;
				tmpTimeBetween = timeBetweenValue.GetValue(schematic);
				Continue(schematic);
				// With waitBetween off, the next node starts right after the first object is
				// handled, while delayed objects keep being processed through StartContinue.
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
				if (fade) {
					ScalerComponent scaler = ComponentHelper.Get<ScalerComponent>(list[index]);
					scaler.Scale(list[index].transform, tmpTime, 
					             scale.GetValue(schematic), interpolation, schematic.GetDeltaTime);
				} else {
					list[index].transform.localScale = scale.GetValue(schematic);
				}
			}
			
			index++;
			if (index<list.Count) {
				// A delay of 0 or less handles the next object in the same call, so a list with no
				// delay is processed synchronously.
				if (tmpTimeBetween>0) {
					schematic.StartContinue(tmpTimeBetween, this);
				} else {
					Continue(schematic);
				}
			} else {
				Maki.Pooling.GameObjectLists.Add(list); list = null;
				index = 0;
				if (waitBetween) {
					// The wait counts from the last object's start. For example, a 2 second fade
					// waits 2 seconds after the last object begins scaling.
					if (fade && wait) {
						schematic.StartTime(tmpTime, next);
					} else {
						schematic.NodeFinished(next);
					}
				}
			}
		}
		
		public override string GetNodeDetails () {
			return usedObject.ToString()+": "+(fade?"Fade "+timeValue+(wait?"s (wait) ":"s "):"Set ")+scale;
		}

		public override Color EditorColor {
			get {
				return Maki.EditorSettings.movementNodeColor;
			}
		}
		#endregion
	}
}
