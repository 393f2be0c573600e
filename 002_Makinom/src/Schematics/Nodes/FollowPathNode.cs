using System.Collections.Generic;
using Makinom.Behaviours;
using Makinom.Schematics;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
	/// <summary>
	/// Schematic Node: Follow Path
	/// </summary>
	/// <remarks>
	/// Makes a game object follow the path of a 'Waypoint Path' component.
	/// </remarks>
	[EditorHelp("Follow Path", "Makes a game object follow the path of a 'Waypoint Path' component.", "")]
	[NodeInfo("Movement/Waypoint Path")]
	public class FollowPathNode : BaseSchematicNode
	{
		[EditorInfo(titleLabel = "Moving Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorInfo(separator = true)]
		public MoveComponentSettings componentSettings = new MoveComponentSettings(MoveComponentType.Auto);
		/// <summary>
		/// Select if gravity will be applied to objects following the path:
		/// - None: No additional gravity will be applied.
		/// - Physics: The current physics gravity will be applied (Physics.gravity).
		/// - Physics 2D: The current 2D physics gravity will be applied (Physics2D.gravity).
		/// </summary>
		[EditorHelp("Gravity", "Select if gravity will be applied to objects following the path:\n- None: No additional gravity will be applied.\n- Physics: The current physics gravity will be applied (Physics.gravity).\n- Physics 2D: The current 2D physics gravity will be applied (Physics2D.gravity).", "")]
		public GravityType gravityType = GravityType.None;
		/// <summary>
		/// The time in seconds between moving two objects.
		/// Only used if greater than 0 and more than one object will be moved.
		/// </summary>
		[EditorHelp("Time Between (s)", "The time in seconds between moving two objects.\nOnly used if greater than 0 and more than one object will be moved.", "")]
		[EditorInfo(separator = true)]
		public SchematicFloat timeBetweenValue = new SchematicFloat();
		/// <summary>
		/// Wait for all objects to start following the path before executing the next node.
		/// If disabled, the next node will execute immediately while this node continues.
		/// </summary>
		[EditorHelp("Wait Between", "Wait for all objects to start following the path before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
		public bool waitBetween = true;
		/// <summary>
		/// The game object that has the 'Waypoint Path' component attached.
		/// </summary>
		[EditorInfo(separator = true, titleLabel = "Path Object", label = "The game object that has the 'Waypoint Path' component attached.")]
		public SchematicObjectSelection pathObject = new SchematicObjectSelection();
		/// <summary>
		/// Select the scope of the path component that will be used:
		/// - In Object: A path component attached to the game object.
		/// - In Children: A path component attached to the game object or any child object.
		/// - In Parent: A path component attached to the game object or any parent object.
		/// - From Root: A path component attached to the game object's root or any child object (from the root).
		/// </summary>
		[EditorHelp("Scope", "Select the scope of the path component that will be used:\n- In Object: A path component attached to the game object.\n- In Children: A path component attached to the game object or any child object.\n- In Parent: A path component attached to the game object or any parent object.\n- From Root: A path component attached to the game object's root or any child object (from the root).", "")]
		public ComponentScopeSingle scope = ComponentScopeSingle.InChildren;
		/// <summary>
		/// Select how the game object will follow the path:
		/// - Time: Follows the path in a defined amount of time.
		/// - Speed: Follows the path at a defined speed.
		/// </summary>
		[EditorHelp("Follow Type", "Select how the game object will follow the path:\n- Time: Follows the path in a defined amount of time.\n- Speed: Follows the path at a defined speed.", "")]
		[EditorInfo(separator = true, titleLabel = "Follow Settings")]
		public PathFollowType followType = PathFollowType.Time;
		public PathStartSettings startSettings = new PathStartSettings();
		/// <summary>
		/// Wait until the game object finished following the path one time.
		/// </summary>
		[EditorHelp("Wait", "Wait until the game object finished following the path one time.", "")]
		[EditorLayout("waitBetween", true, endCheckGroup = true)]
		public bool wait = false;
		/// <summary>
		/// The value used (depending on 'Follow Type'):
		/// - Time: The time in seconds used to follow the path.
		/// - Speed: The speed in world units per second used to follow the path.
		/// </summary>
		[EditorHelp("Time/Speed", "The value used (depending on 'Follow Type'):\n- Time: The time in seconds used to follow the path.\n- Speed: The speed in world units per second used to follow the path.", "")]
		[EditorInfo(separator = true)]
		public SchematicFloat value = new SchematicFloat();
		/// <summary>
		/// The time in seconds the moving object will wait at path points.
		/// </summary>
		[EditorHelp("Path Point Timeout (s)", "The time in seconds the moving object will wait at path points.", "")]
		[EditorInfo(separator = true)]
		public SchematicFloat pointTimeout = new SchematicFloat();
		/// <summary>
		/// Overrides the path or path point rotation settings.
		/// </summary>
		[EditorHelp("Own Rotation", "Overrides the path or path point rotation settings.", "")]
		[EditorInfo(separator = true, titleLabel = "Rotation Settings")]
		public bool ownRotation = false;
		[EditorLayout("ownRotation", true, autoInit = true)]
		public PathRotationSettings rotationSettings;
		[EditorInfo(separator = true, titleLabel = "Rotation")]
		[EditorLayout("rotationSettings.type", PathRotationType.Value, endCheckGroup = true, autoInit = true)]
		public SchematicVector3 rotation;
		[EditorInfo(separator = true, titleLabel = "Look At Object")]
		[EditorLayout("rotationSettings.type", PathRotationType.LookAtObject, endCheckGroup = true, autoInit = true)]
		public SchematicObjectSelection lookAtObject;
		/// <summary>
		/// The value used for smoothing rotations.
		/// Smoothing rotation changes will be used when the value is above 0.
		/// A higher value means a faster change (e.g. 0.3 is slow, 10 is fast).
		/// </summary>
		[EditorHelp("Smooth Rotation", "The value used for smoothing rotations.\nSmoothing rotation changes will be used when the value is above 0.\nA higher value means a faster change (e.g. 0.3 is slow, 10 is fast).", "")]
		[EditorInfo(separator = true)]
		[EditorLayout("rotationSettings.type", PathRotationType.None, elseCheckGroup = true, endCheckGroup = true, endGroups = 2, autoInit = true)]
		public SchematicFloat smoothRotation;

		private Schematic schematic;
		private int waitCount = 0;
		private List<GameObject> list;
		private int index = 0;
		private WaypointPathComponent path;
		private bool finished = false;
		private Transform lookAt;
		private Vector3 tmpRotation = Vector3.zero;
		private float tmpSmooth = 0;
		private float tmpTimeBetween = 0;
		private NotifyChanged pathFinishedCall;

		#region Data Loading
		/// <inheritdoc/>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if (data.Contains<float>("timeBetween"))
			{
				float timeBetween = 0;
				data.Get<float>("timeBetween", ref timeBetween);
				timeBetweenValue = new SchematicFloat(timeBetween);
			}
			if (data.Contains<DataObject>("moveObject"))
			{
				usedObject.SetData(data.GetFile("moveObject"));
			}
		}

		#endregion
		#region Execution
		/// <inheritdoc/>
		public override void Execute(Schematic schematic)
		{
			this.schematic = schematic;

			waitCount = 0;
			index = 0;
			list = null;
			path = null;
			lookAt = null;
			finished = false;
			if (wait && pathFinishedCall == null)
			{
				// create the method call everytime the node is started the first time to prevent boxing on each schematic
				pathFinishedCall = PathFinished;
			}
			else if (!wait)
			{
				// remove the method call again to free up memory (can be recreated later)
				pathFinishedCall = null;
			}

			// get the path component
			path = pathObject.GetFirstComponent<WaypointPathComponent>(schematic, scope);
			if (path != null)
			{
				// get the objects to be moved
				if (list != null)
				{
					Maki.Pooling.GameObjectLists.Add(list);
				}
				list = usedObject.GetObjects(schematic);
				if (list.Count > 0)
				{
					// save the current variables for the following moves in case they are changed after the first element is moved
					tmpTimeBetween = timeBetweenValue.GetValue(schematic);
					if (ownRotation)
					{
						if (rotationSettings.type != PathRotationType.None)
						{
							tmpSmooth = smoothRotation.GetValue(schematic);
						}
						if (PathRotationType.Value == rotationSettings.type)
						{
							tmpRotation = rotation.GetValue(schematic);
						}
						else if (PathRotationType.LookAtObject == rotationSettings.type)
						{
							GameObject lookAtObj = lookAtObject.GetObject(schematic);
							if (lookAtObj != null)
							{
								lookAt = lookAtObj.transform;
							}
						}
					}

					Continue(schematic);
					// don't wait until all objects finished moving (i.e. immediately execute the next node)
					if (!waitBetween)
					{
						schematic.NodeFinished(next);
					}
				}
				else
				{
					Maki.Pooling.GameObjectLists.Add(list);
					list = null;

					schematic.NodeFinished(next);
				}
			}
			else
			{
				schematic.NodeFinished(next);
			}
		}

		/// <inheritdoc/>
		public override void Continue(Schematic schematic)
		{
			if (list[index] != null)
			{
				// get the mover component attached to the object
				WaypointPathMover mover = ComponentHelper.Get<WaypointPathMover>(list[index]);
				if (mover != null)
				{
					waitCount++;
					// depending on the type: follow the path in a defined time or at a defined speed
					if (followType == PathFollowType.Time)
					{
						mover.FollowTime(path, componentSettings, startSettings,
										 value.GetValue(schematic), pointTimeout.GetValue(schematic),
										 gravityType,
										 ownRotation ? rotationSettings : null, lookAt, tmpRotation, tmpSmooth,
										 schematic.GetDeltaTime, pathFinishedCall);
					}
					else if (PathFollowType.Speed == followType)
					{
						mover.FollowSpeed(path, componentSettings, startSettings,
										  value.GetValue(schematic), pointTimeout.GetValue(schematic),
										  gravityType,
										  ownRotation ? rotationSettings : null, lookAt, tmpRotation, tmpSmooth,
										  schematic.GetDeltaTime, pathFinishedCall);
					}
				}
			}

			index++;
			if (index < list.Count)
			{
				if (tmpTimeBetween > 0)
				{
					schematic.StartContinue(tmpTimeBetween, this);
				}
				else
				{
					Continue(schematic);
				}
			}
			else
			{
				// clear cached information
				path = null;
				lookAt = null;
				Maki.Pooling.GameObjectLists.Add(list);
				list = null;
				index = 0;
				// wait for all objects to finish moving (i.e. execute the next node after the moving is done instead of after all objects started moving)
				if (wait && waitBetween && waitCount > 0)
				{
					finished = true;
				}
				else if (waitBetween)
				{
					schematic.NodeFinished(next);
				}
			}
		}

		/// <summary>
		/// Detects when all moving objects finished.
		/// </summary>
		public void PathFinished()
		{
			if (schematic != null)
			{
				waitCount--;
				if (waitCount == 0 && finished)
				{
					finished = false;
					schematic.NodeFinished(next);
				}
			}
		}

		/// <inheritdoc/>
		public override string GetNodeDetails()
		{
			return usedObject + ": " + pathObject;
		}

		/// <inheritdoc/>
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.movementNodeColor;
			}
		}
		#endregion
	}
}
