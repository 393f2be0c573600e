/*
 * Rotates each selected object toward a world position, a target object (or the center of several
 * targets) or the scene point under the mouse, either setting the rotation at once or fading it
 * over time. Execute gathers the rotating objects and targets into pooled lists, evaluates the
 * time and distance values once and, if needed, builds a temporary center object. It then calls
 * Continue, which handles one object per call and schedules itself for the next object after the
 * time between. The lists, the index and the center object are shared run state; they go back to
 * the pool, or are destroyed, after the last object. The next node runs right away, after every
 * object has started, or after the last fade ends.
 */
using UnityEngine;
using System.Collections.Generic;
using Behaviours = Makinom.Behaviours;

namespace Makinom.Schematics.Nodes
{
	/// <summary>
	/// A node used to rotate a game object toward another game object, another object's position or a position of the mouse cursor.
	/// </summary>
	[EditorHelp("Rotate To", "Rotates a game object toward a position, a game object or the mouse position.", "")]
	[NodeInfo("Movement/Rotation")]
	public class RotateToNode : BaseSchematicNode
	{
		/// <summary>
		/// The rotating game objects.
		/// </summary>
		[EditorInfo(titleLabel = "Rotating Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		/// <summary>
		/// The component settings for rotation.
		/// </summary>
		public RotationComponentSettings componentSettings = new RotationComponentSettings(RotationComponentType.Auto);
		/// <summary>
		/// The time in seconds between rotating two game objects.<br />
		/// It is only used if the value is greater than 0 and more than one object is rotated.
		/// </summary>
		[EditorHelp("Time Between (s)", "The time in seconds between rotating two objects.\nOnly used if greater than 0 and more than one object will be rotated.", "")]
		[EditorInfo(separator = true)]
		public SchematicFloat timeBetweenValue = new SchematicFloat();
		/// <summary>
		/// If enabled, the next node waits until all game objects started rotating.
		/// </summary>
		[EditorHelp("Wait Between", "Wait for all objects to start rotating before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
		public bool waitBetween = true;
		/// <summary>
		/// The type of the target of the rotation.
		/// </summary>
		[EditorHelp("Rotation Target", "Select the target of the rotation:\n- Position: A position in world space.\n- Game Object: The position of a game object.\n- Mouse Position: The position of the mouse cursor (uses a raycast to find the position in the scene).", "")]
		[EditorInfo(separator = true, titleLabel = "Rotation Target Settings")]
		public RotateToType rotationTarget = RotateToType.Position;

		/// <summary>
		/// The upward direction the object will use when rotating.<br />
		/// </summary>
		/// <defaultValue>Default is (0,1,0).</defaultValue>
		[EditorInfo(separator = true, titleLabel = "Upward Direction")]
		public SchematicVector3 upward = new SchematicVector3(Vector3Direction.Up);

		/// <summary>
		/// The target game objects if the target type is <c>GameObject</c>.
		/// </summary>
		[EditorInfo(separator = true)]
		[EditorLayout("rotationTarget", RotateToType.GameObject, autoInit = true)]
		public SchematicObjectSelection usedObject2;
		/// <summary>
		/// If enabled, the center of all target game objects will be used.
		/// </summary>
		[EditorHelp("Use Center", "The center of all target objects will be used.\nIf disabled, the target object with the same index as the moving object is used (or the first existing target object).", "")]
		public bool useCenter = false;
		/// <summary>
		/// The local space and offset settings of the target point if the target type is <c>GameObject</c>.<br />
		/// </summary>
		/// <defaultValue>By default local space is disabled and the offset is (0,0,0).</defaultValue>
		public LocalSpace localSpace = new LocalSpace(false);
		/// <summary>
		/// The offset added to the target position.
		/// </summary>
		/// <defaultvalue>Default is (0,0,0).</defaultvalue>
		[EditorHelp("Offset", "The offset added to the target object.", "")]
		[EditorLayout(endCheckGroup = true)]
		public Vector3 offset = Vector3.zero;
		/// <summary>
		/// The position the object will face after fading.
		/// </summary>
		[EditorInfo(separator = true)]
		[EditorLayout("rotationTarget", RotateToType.Position, endCheckGroup = true, autoInit = true)]
		public SchematicVector3 position = new SchematicVector3();
		/// <summary>
		/// The offset added to the mouse position.
		/// </summary>
		[EditorInfo(separator = true, titleLabel = "Mouse Offset", label = "Offset added to the mouse position.")]
		[EditorLayout(autoInit = true)]
		public SchematicVector3 mouseOffset;
		/// <summary>
		/// The offset added to the mouse target position.
		/// </summary>
		[EditorInfo(separator = true, titleLabel = "Target Offset", label = "Offset added to the found position in the scene.")]
		[EditorLayout(endCheckGroup = true, autoInit = true)]
		public SchematicVector3 mouseTargetOffset;
		/// <summary>
		/// If enabled, a raycast will be used with the following settings instead of the raycast settings defined in the game settings.
		/// </summary>
		[EditorInfo(separator = true, titleLabel = "Raycast Settings")]
		[EditorHelp("Own Raycast Type", "Use a different 'Raycast Type' (2D or 3D)than defined in the game settings.", "")]
		[EditorLayout("rotationTarget", RotateToType.MousePosition)]
		public bool ownRaycastType = false;
		/// <summary>
		/// The type of raycast that is used.
		/// </summary>
		[EditorHelp("Raycast Type", "Select the type of raycast that is used:\n- Only 3D: Only 3D raycasts are used.\n- Only 2D: Only 2D raycasts are used.\n- First 3D: Uses a 3D raycast first, if no object is found, a 2D raycast are used.\n- First 2D: Uses a 2D raycast first, if no object is found, a 3D raycast is used.", "")]
		[EditorLayout("ownRaycastType", true, endCheckGroup = true)]
		public RaycastType raycastType = RaycastType.First3D;
		/// <summary>
		/// The distance value of a raycast to another object.
		/// </summary>
		[EditorHelp("Distance", "The distance the raycast will use.", "")]
		public SchematicFloat distanceValue = new SchematicFloat(100f);
		/// <summary>
		/// The layermask values for a raycast to another object.
		/// </summary>
		[EditorHelp("Layer Mask", "Select the layers the raycast will use.\nOnly objects on the selected layers can be hit by the raycast.", "")]
		public LayerMask layerMask = -1;
		/// <summary>
		/// If enabled, the rotation is faded to the new values.
		/// </summary>
		[EditorHelp("Fade Rotation", "The rotation is changed over time to the new rotation.\nIf disabled, the object's rotation is set to the new rotation immediately.", "")]
		[EditorInfo(separator = true, titleLabel = "Fade Settings")]
		public bool fade = false;
		/// <summary>
		/// The fade time of a rotation fade.
		/// </summary>
		[EditorHelp("Time (s)", "The time in seconds used to rotate.", "")]
		[EditorLayout("fade", true, autoInit = true)]
		public SchematicFloat timeValue;
		/// <summary>
		/// If enabled and fading is enabled, the next node waits until all rotation game objects are fully rotated.
		/// </summary>
		[EditorHelp("Wait", "Wait until the rotation has finished before the next node is executed.", "")]
		[EditorLayout("waitBetween", true, endCheckGroup = true)]
		public bool wait = false;
		/// <summary>
		/// The type of interpolation used when fading the rotation.
		/// </summary>
		[EditorHelp("Interpolation", "The interpolation used for fading the rotation.", "")]
		[EditorLayout(endCheckGroup = true)]
		public EaseType interpolation = EaseType.Linear;

		/// <summary>
		/// Per-run state shared by Execute, Continue and GetTarget: the rotating objects and the
		/// target objects, which stay null unless the target type is GameObject.
		/// </summary>
		private List<GameObject> list;
		private List<GameObject> target;
		/// <summary>
		/// Position in the rotating list of the object the next Continue call handles.
		/// </summary>
		private int index = 0;
		/// <summary>
		/// Distance, fade time and time between are evaluated once in Execute, so every object in
		/// one run uses the same values.
		/// </summary>
		private float tmpDistance = 0f;
		private float tmpTime = 0f;
		private float tmpTimeBetween = 0f;
		/// <summary>
		/// Either the only target object or a temporary object that follows the center of all
		/// targets; null when the center isn't used.
		/// </summary>
		private GameObject centerObj;

		/// <summary>
		/// Sets the schematic node data.
		/// </summary>
		/// <param name="data">The data.</param>
		public override void SetData(DataObject data)
		{
			// Reads plain float and object entries from the data into the field types, after the
			// base call has filled the regular fields.
			base.SetData(data);
			if (data.Contains<float>("distance"))
			{
				float distance = 0f;
				data.Get("distance", ref distance);
				this.distanceValue = new SchematicFloat(distance);
			}
			// The time between is read only when a "time" entry exists, and it reuses the same
			// local; the fade time is taken only when fading is already enabled.
			if (data.Contains<float>("time"))
			{
				float time = 0f;
				if (this.fade)
				{
					data.Get("time", ref time);
					this.timeValue = new SchematicFloat(time);
				}
				data.Get("timeBetween", ref time);
				this.timeBetweenValue = new SchematicFloat(time);
			}
			if (data.Contains<DataObject>("rotateObject"))
			{
				this.usedObject.SetData(data.GetFile("rotateObject"));
			}
			// The target selection is only rebuilt when the target type is GameObject, so the base
			// data must already have set rotationTarget.
			if (data.Contains<DataObject>("targetObject") && RotateToType.GameObject == this.rotationTarget)
			{
				this.usedObject2 = new SchematicObjectSelection();
				this.usedObject2.SetData(data.GetFile("targetObject"));
			}
			// Lets the local space settings convert their own entries from the same data.
			localSpace.Upgrade(data);
		}

		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// Lists left over from an earlier run go back to the pool before new ones are fetched.
			this.centerObj = null;
			if (this.list != null)
			{
				Maki.Pooling.GameObjectLists.Add(list);
			}
			this.list = this.usedObject.GetObjects(schematic);
			if (RotateToType.GameObject == this.rotationTarget)
			{
				if(this.target != null)
				{
					Maki.Pooling.GameObjectLists.Add(target);
				}
				this.target = this.usedObject2.GetObjects(schematic);
			}
			else
			{
				this.target = null;
			}
			this.index = 0;
			// A run needs at least one rotating object and, for the GameObject target type, at
			// least one target; otherwise the lists are released and the next node runs at once.
			if (list.Count > 0 && (RotateToType.GameObject != this.rotationTarget || this.target.Count > 0))
			{
				this.tmpDistance = this.distanceValue.GetValue(schematic);
				// Without fading the time is 0; a negative fade time is clamped to 0.
				this.tmpTime = (this.fade ? Mathf.Max(0, this.timeValue.GetValue(schematic)) : 0f);
				this.tmpTimeBetween = this.timeBetweenValue.GetValue(schematic);
				if (this.useCenter && this.target != null && this.target.Count > 0)
				{
					// A single target is used directly; only several targets need a center object.
					if (this.target.Count == 1)
					{
						this.centerObj = this.target[0];
					}
					else
					{
						centerObj = new GameObject("_CenterObj");
						Behaviours.CenterMoverComponent comp = centerObj.AddComponent<Behaviours.CenterMoverComponent>();
						// The center mover runs for as long as the whole run lasts, e.g. a 1 s
						// fade, 0.5 s between and 3 objects give 1 + 0.5 * 2 = 2 s.
						comp.SetCenter(this.target, this.localSpace.localSpace, this.offset, this.tmpTime + this.tmpTimeBetween * (this.list.Count - 1), schematic.GetDeltaTime);
					}
				}
				// The first object is handled right away; with Wait Between off, the next node
				// starts while the remaining objects are still being scheduled.
				Continue(schematic);
				if (!this.waitBetween)
				{
					schematic.NodeFinished(this.next);
				}
			}
			else
			{
				Maki.Pooling.GameObjectLists.Add(this.list);
				this.list = null;
				Maki.Pooling.GameObjectLists.Add(this.target);
				this.target = null;
				schematic.NodeFinished(this.next);
			}
		}

		/// <summary>
		/// Continues the schematic.
		/// </summary>
		/// <param name="schematic">The schematic.</param>
		public override void Continue(Schematic schematic)
		{
			// A null entry is skipped, but it still uses up an index and a time between delay.
			if (this.list[this.index] != null)
			{
				// The object's own position is the fallback when no target object is found.
				Vector3 pos = this.list[this.index].transform.position;
				if (this.rotationTarget == RotateToType.Position)
				{
					pos = this.position.GetValue(schematic);
				}
				else if (RotateToType.GameObject == this.rotationTarget)
				{
					GameObject target = this.GetTarget();
					if (target != null)
					{
						pos = this.localSpace.GetOffsetPosition(target.transform, this.offset);
					}
				}
				else if (RotateToType.MousePosition == this.rotationTarget)
				{
					// The mouse offset is added in screen space, and the result is then mapped
					// through the UI matrix.
					pos = this.mouseOffset.GetValue(schematic) + (Vector3)Maki.Control.MousePosition;
					pos = Maki.Core.UIMatrix.Matrix.MultiplyPoint3x4(pos);
					// The y value is mirrored against the screen height, e.g. 100 on a 1080 pixel
					// screen becomes 980, to match the bottom-left origin that ScreenPointToRay
					// uses.
					pos.y = Screen.height - pos.y;
					// With no camera at all, the ray runs from the world origin along +Z.
					Ray ray = new Ray(Vector3.zero, Vector3.forward);
					Camera cam = schematic.GetCamera();
					if(cam != null)
					{
						ray = cam.ScreenPointToRay(pos);
					}
					else if(Maki.Game.Camera != null)
					{
						ray = Maki.Game.Camera.ScreenPointToRay(pos);
					}
					RaycastOutput hit = null;
					// When nothing is hit within the distance, the point that far along the ray is
					// used, so the distance both limits the raycast and sets the fallback point.
					if (RaycastHelper.Raycast(this.ownRaycastType ? this.raycastType : Maki.GameSettings.raycastType, ray.origin, ray.direction, out hit, this.tmpDistance, this.layerMask))
					{
						pos = hit.point;
					}
					else
					{
						pos = ray.GetPoint(this.tmpDistance);
					}
					pos += this.mouseTargetOffset.GetValue(schematic);
				}
				if (this.fade)
				{
					// A fade is handed to a rotator component on the object, which rotates it over
					// tmpTime using the object's own delta time from the schematic.
					Behaviours.RotatorComponent rotator = ComponentHelper.Get<Behaviours.RotatorComponent>(this.list[this.index]);
					rotator.RotateToPosition(this.componentSettings, pos, this.upward.GetValue(schematic), this.interpolation, this.tmpTime, schematic.GetDeltaTime);
				}
				else
				{
					this.componentSettings.LookAt(this.list[this.index], pos, this.upward.GetValue(schematic));
				}
			}
			this.index++;
			if (this.index < this.list.Count)
			{
				// With no positive time between, the objects are handled by recursion within the
				// same call.
				if (this.tmpTimeBetween > 0)
				{
					schematic.StartContinue(this.tmpTimeBetween, this);
				}
				else
				{
					Continue(schematic);
				}
			}
			else
			{
				// Only a created center object is destroyed; a single target used as the center is
				// a scene object and must be left alone.
				if (this.centerObj != null && this.centerObj != this.target[0])
				{
					if (this.wait)
					{
						// When waiting, the center object lives on for the fade time, so the last
						// object can keep following it.
						UnityWrapper.Destroy(this.centerObj, this.tmpTime);
					}
					else
					{
						UnityWrapper.Destroy(this.centerObj);
					}
				}
				this.centerObj = null;
				Maki.Pooling.GameObjectLists.Add(this.list);
				this.list = null;
				Maki.Pooling.GameObjectLists.Add(this.target);
				this.target = null;
				this.index = 0;
				// With Wait Between off, the next node was already started in Execute, so nothing
				// is started here.
				if (this.waitBetween)
				{
					if (this.fade && this.wait)
					{
						// Waits for the last object's fade to end before the next node runs.
						schematic.StartTime(this.tmpTime, this.next);
					}
					else
					{
						schematic.NodeFinished(this.next);
					}
				}
			}
		}

		/// <summary>
		/// Uses the center object when Use Center is on; otherwise uses the target at the same
		/// index, or the first target when there are fewer targets, e.g. with 3 rotating objects
		/// and 2 targets the third object faces target 0.
		/// </summary>
		private GameObject GetTarget()
		{
			if (this.target.Count > 0)
			{
				if (this.useCenter)
				{
					return this.centerObj;
				}
				else
				{
					if (this.index < this.target.Count)
					{
						return this.target[this.index];
					}
					else
					{
						return this.target[0];
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the node details of the node.
		/// </summary>
		/// <returns>Returns the node's details.</returns>
		public override string GetNodeDetails()
		{
			// Builds a summary of the rotating objects, then "Fade" with the time and wait mark or
			// "Set", then the target objects, the position or "Mouse Position".
			return this.usedObject + ": " + (this.fade ? "Fade " + this.timeValue + (this.wait ? "s (wait) " : "s ") : "Set ") + (RotateToType.GameObject == this.rotationTarget ? this.usedObject2.ToString() : (RotateToType.Position == this.rotationTarget ? this.position.ToString() : "Mouse Position"));
		}

		/// <summary>
		/// Gets the editor color of the node.
		/// </summary>
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.movementNodeColor;
			}
		}
	}
}
