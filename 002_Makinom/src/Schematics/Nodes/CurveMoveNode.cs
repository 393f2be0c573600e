/*
 * Moves each selected object along up to three animation curves, one per axis, through its
 * MoverComponent, optionally turning it to face the movement first. Execute works out the curve
 * length from the enabled curves and the actual move time. Continue then starts the move on the
 * current object and steps to the next, either directly or after a delay scheduled with
 * StartContinue. The list, index and times are instance state shared between those calls. The list
 * is pooled when the last object has started or when a new Execute replaces an unfinished run.
 */
using Makinom.Schematics;
using Makinom.Behaviours;
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics.Nodes {
	[EditorHelp("Curve Move", "Moves a game object using curves.\nThe curve values are added to the game object's original position at the start of the node.\nOnly the axes that are enabled will be influenced by the curve move.", "")]
	[NodeInfo("Movement/Movement")]
	public class CurveMoveNode: BaseSchematicNode {
		
		#region fields
		[EditorInfo(titleLabel="Moving Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		/// <summary>
		/// These settings are handed to the MoverComponent for every object moved by this node.
		/// </summary>
		public MoveComponentSettings componentSettings = new MoveComponentSettings(MoveComponentType.Auto);

		[EditorHelp("Move Time (s)", "The time in seconds used to move the game object.\nThe curve's time will be scaled by the defined time, using the highest curve time as base.", "")]
		[EditorLayout("useMoveTime", true, endCheckGroup=true, autoInit=true)]
		public SchematicFloat moveTimeValue;
		
		[EditorInfo(separator=true)]
		[EditorHelp("Time Between (s)", "The time in seconds between moving two objects.\nOnly used if greater than 0 and more than one object will be moved.", "")]
		public SchematicFloat timeBetweenValue = new SchematicFloat();
		
		[EditorHelp("Wait Between", "Wait for all objects to start moving before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
		public bool waitBetween = true;
		
		[EditorHelp("Wait", "Wait until the movement has finished before the next node is executed.", "")]
		[EditorLayout("waitBetween", true, endCheckGroup=true)]
		public bool wait = false;
		
		[EditorInfo(separator=true)]
		[EditorHelp("Local Space", "The curves are defined in local space of the game object.\nUse this setting e.g. to always move the game object forward, regardless its actual position in world space.", "")]
		public bool localSpace = true;
		
		[EditorHelp("Face Direction", "The object will look into the direction it moves before moving.", "")]
		public bool faceDirection = false;
		
		[EditorLayout("faceDirection", true, endCheckGroup=true)]
		public RotationComponentSettings rotationSettings = new RotationComponentSettings(RotationComponentType.Auto);

		[EditorInfo(separator=true)]
		[EditorHelp("Use Move Time", "Define a time in seconds used for doing the curve move.\nThe curve's time will be scaled by the defined time, using the highest curve time as base.\nIf disabled, the highest cuve time will be used as move time.", "")]
		public bool useMoveTime = false;
		
		[EditorInfo("X-Axis", "Optionally move the game object along the X-axis.", "")]
		[EditorHelp("Move X-Axis", "Move the game object along the X-axis.", "")]
		public bool xMove = false;
		
		[EditorLayout("xMove", true, autoInit=true)]
		[EditorHelp("X-Axis Curve", "Define the curve used for the X-axis.", "")]
		public AnimationCurve xCurve;
		
		[EditorHelp("Multiply By", "The curve value will be multiplied by this value.\nUse 1 to use the curve's original value.", "")]
		[EditorInfo(endFoldout=true, separator=true)]
		[EditorLayout(endCheckGroup=true)]
		public SchematicFloat xMultiply = new SchematicFloat(1f);

		[EditorInfo("Y-Axis", "Optionally move the game object along the Y-axis.", "")]
		[EditorHelp("Move Y-Axis", "Move the game object along the Y-axis.", "")]
		public bool yMove = false;
		
		[EditorLayout("yMove", true, autoInit=true)]
		[EditorHelp("Y-Axis Curve", "Define the curve used for the Y-axis.", "")]
		public AnimationCurve yCurve;

		[EditorHelp("Multiply By", "The curve value will be multiplied by this value, e.g. a jump height stored in a variable.\nUse 1 to use the curve's original value.", "")]
		[EditorInfo(endFoldout=true, separator=true)]
		[EditorLayout(endCheckGroup=true)]
		public SchematicFloat yMultiply = new SchematicFloat(1f);

		[EditorInfo("Z-Axis", "Optionally move the game object along the Z-axis.", "")]
		[EditorHelp("Move Z-Axis", "Move the game object along the Z-axis.", "")]
		public bool zMove = false;
		
		[EditorLayout("zMove", true, autoInit=true)]
		[EditorHelp("Z-Axis Curve", "Define the curve used for the Z-axis.", "")]
		public AnimationCurve zCurve;
		
		[EditorHelp("Multiply By", "The curve value will be multiplied by this value, e.g. a distance stored in a variable.\nUse 1 to use the curve's original value.", "")]
		[EditorInfo(endFoldout=true, separator=true)]
		[EditorLayout(endCheckGroup=true)]
		public SchematicFloat zMultiply = new SchematicFloat(1f);
		
		/// <summary>
		/// Holds the objects still to be started. It is set in Execute and cleared after the last
		/// object, so a non-null value means a run is in progress.
		/// </summary>
		List<GameObject> list;
		int index = 0;

		/// <summary>
		/// moveTime is the duration passed to the mover, and moveTimeCurve is the longest end time
		/// among the enabled curves. Both are fixed for the whole run.
		/// </summary>
		float moveTime = 0;
		float moveTimeCurve = 0;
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

			if (data.Contains<DataObject>("moveObject")) {
				usedObject.SetData(data.GetFile("moveObject"));
			}
		}
		
		public override void Execute (Schematic schematic) {
			if (list != null) {
				Maki.Pooling.GameObjectLists.Add(list);
			}

			list = usedObject.GetObjects(schematic);
			index = 0;
			if (list.Count > 0) {
				// Only enabled curves count toward the length. For example, an X curve whose last
				// key is at 2 and a Y curve ending at 1.5 give 2; with no axis enabled it stays 0.
				moveTimeCurve = 0;
				if (xMove) {
					moveTimeCurve = Mathf.Max(moveTimeCurve, xCurve[xCurve.length-1].time);
				}
				if (yMove) {
					moveTimeCurve = Mathf.Max(moveTimeCurve, yCurve[yCurve.length-1].time);
				}
				if (zMove) {
					moveTimeCurve = Mathf.Max(moveTimeCurve, zCurve[zCurve.length-1].time);
				}
				// With Use Move Time on, the evaluated value replaces the curve length as the
				// duration, and the mover still receives moveTimeCurve as the base. For example, a
				// 4 second move time is paired with a 2 second curve length.
				moveTime = useMoveTime ? moveTimeValue.GetValue(schematic) : moveTimeCurve;
				tmpTimeBetween = timeBetweenValue.GetValue(schematic);
				Continue(schematic);
				// When not waiting between objects, the next node runs after the first object has
				// started, and later objects continue through scheduled Continue calls.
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
				MoverComponent mover = ComponentHelper.Get<MoverComponent>(list[index]);
				// Disabled axes pass a null curve with a multiplier of 1. Enabled multipliers are
				// evaluated again for each object, so variable-based values can differ between
				// objects.
				mover.MoveByCurve(componentSettings, faceDirection, rotationSettings,
				                  xMove ? xCurve : null, xMove ? xMultiply.GetValue(schematic) : 1, 
				                  yMove ? yCurve : null, yMove ? yMultiply.GetValue(schematic) : 1, 
				                  zMove ? zCurve : null, zMove ? zMultiply.GetValue(schematic) : 1, 
				                  localSpace, moveTime, moveTimeCurve, schematic.GetDeltaTime);
			}
			
			index++;
			if (index<list.Count) {
				// Without a positive delay, the next object is started in the same call, recursing
				// once per remaining object.
				if (tmpTimeBetween>0) {
					schematic.StartContinue(tmpTimeBetween, this);
				} else {
					Continue(schematic);
				}
			} else {
				Maki.Pooling.GameObjectLists.Add(list); list = null;
				index = 0;
				if (waitBetween) {
					// The wait lasts moveTime from when the last object started. It has no effect
					// with waitBetween off, because the next node was already called from Execute.
					if (wait) {
						schematic.StartTime(moveTime, next);
					} else {
						schematic.NodeFinished(next);
					}
				}
			}
		}
		
		public override string GetNodeDetails () {
			return usedObject.ToString()+(wait?" wait":"");
		}

		public override Color EditorColor {
			get {
				return Maki.EditorSettings.movementNodeColor;
			}
		}
		#endregion
	}
}
