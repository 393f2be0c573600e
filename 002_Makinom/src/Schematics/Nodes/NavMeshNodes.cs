/*
 * Drives Unity NavMeshAgent components from schematic nodes. The destination node is the only one
 * that keeps state between calls: Execute collects the moving objects, and the targets when moving
 * to objects, into pooled lists. Continue then handles one object per call, either right away or
 * after a scheduled delay, and gives the lists back to Maki.Pooling.GameObjectLists after the last
 * object. Every other node gathers agents through its object selection and component scope,
 * applies one setting or call to each agent, and finishes in the same Execute. The check nodes
 * pick between next and nextFail.
 */
using System;
using System.Collections.Generic;
using Makinom.Behaviours;
using UnityEngine;
using UnityEngine.AI;

namespace Makinom.Schematics.Nodes
{
	/// <summary>
	/// Sets a destination on each selected object's agent in turn. The list, target, index, delay
	/// and center fields carry one run from Execute through its chain of Continue calls, so a new
	/// Execute resets them before reuse.
	/// </summary>
	[EditorHelp("NavMesh Destination", "Sets the destination of a NavMesh agent or stop the agent.",
				"")]
	[NodeInfo("Movement/NavMesh")]
	public class NavMeshDestinationNode : BaseSchematicNode
	{
		/// <summary>
		/// The objects whose agents receive a destination. Each agent is looked up on the object or
		/// its children.
		/// </summary>
		[EditorInfo(titleLabel = "Moving Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		/// <summary>
		/// When set, isStopped is cleared after the destination is assigned, so the agent moves
		/// again.
		/// </summary>
		[EditorHelp("Resume",
			"Resume the NavMesh agent's movement.\n" +
			"This is needed when the agent was stopped previously to start moving again.",
			"")]
		public bool resume = false;

		/// <summary>
		/// Read once per Execute into tmpTimeBetween. For example, 3 objects at 0.5 s start at 0,
		/// 0.5 and 1.0 seconds after Execute.
		/// </summary>
		[EditorHelp("Time Between (s)",
			"The time in seconds between moving two objects.\n" +
			"Only used if greater than 0 and more than one object will be moved.",
			"")]
		public SchematicFloat timeBetweenValue = new SchematicFloat();

		/// <summary>
		/// When disabled, Execute reports the node finished right after the first object, and later
		/// objects are still handled by scheduled Continue calls.
		/// </summary>
		[EditorHelp("Wait Between",
			"Wait for all objects to start moving before executing the next node.\n" +
			"If disabled, the next node will execute immediately while this node continues.",
			"")]
		public bool waitBetween = true;

		/// <summary>
		/// Gates the speed field. Continue writes it to each agent before setting the destination.
		/// </summary>
		[EditorInfo(separator = true, titleLabel = "Move Speed")]
		[EditorHelp("Set Speed",
			"Set the speed of the Nav Mesh agent.",
			"")]
		public bool setSpeed = false;

		/// <summary>
		/// Evaluated again for each moving object, so a changing value can give each agent a
		/// different speed.
		/// </summary>
		[EditorHelp("Speed", "The speed that will be used.",
					"")]
		[EditorLayout("setSpeed", true, endCheckGroup = true, autoInit = true)]
		public SchematicFloat speed;

		/// <summary>
		/// Chooses between object targets (usedObject2, offset, localSpace) and a fixed position
		/// (position, localPosition).
		/// </summary>
		[EditorInfo(separator = true, titleLabel = "Target Position")]
		[EditorHelp("To Object",
			"Use another object's position as target position.",
			"")]
		public bool toObject = false;

		/// <summary>
		/// Built only in object mode. SetData and GetNodeDetails read it only when toObject is set.
		/// </summary>
		[EditorLayout("toObject", true, autoInit = true)]
		public SchematicObjectSelection usedObject2;

		/// <summary>
		/// With one target, that object itself is the center. With several, Execute builds a
		/// temporary object that carries a CenterMoverComponent.
		/// </summary>
		[EditorHelp("Use Center",
			"The center of all target objects will be used.\n" +
			"If disabled, the target object with the same index as the moving object is used (or the first existing target object).",
			"")]
		public bool useCenter = false;
		/// <summary>
		/// Controls how offset is applied to the target transform in GetOffsetPosition. It is also
		/// passed to the center mover.
		/// </summary>
		public LocalSpace localSpace = new LocalSpace(false);
		/// <summary>
		/// Added to the target position, or to the computed center when useCenter is on.
		/// </summary>
		[EditorHelp("Offset", "The offset added to the target's position.",
					"")]
		public Vector3 offset = Vector3.zero;

		/// <summary>
		/// Used only when toObject is off. It is evaluated per moving object inside Continue.
		/// </summary>
		[EditorInfo(separator = true, titleLabel = "Position")]
		[EditorLayout(elseCheckGroup = true, autoInit = true)]
		public SchematicVector3 position = new SchematicVector3();

		/// <summary>
		/// Resolves position against each moving object's own transform, so a local value gives
		/// each agent its own destination.
		/// </summary>
		[EditorLayout(endCheckGroup = true)]
		public LocalSpace localPosition = new LocalSpace(false);

		/// <summary>
		/// Pooled list of moving objects for the current run. It is null between runs.
		/// </summary>
		private List<GameObject> list;
		/// <summary>
		/// Pooled list of target objects. It is null when toObject is off or after a run ends.
		/// </summary>
		private List<GameObject> target;
		private bool finished = false;
		/// <summary>
		/// Index of the next object in list that Continue will handle. Without useCenter, it also
		/// selects the matching target.
		/// </summary>
		private int index = 0;
		/// <summary>
		/// Delay for this run, cached so a value that changes cannot shift the spacing mid-run.
		/// </summary>
		private float tmpTimeBetween = 0.0f;
		/// <summary>
		/// Either target[0] itself or a created helper object. Only the created helper is destroyed
		/// when the run ends.
		/// </summary>
		private GameObject centerObj;

		/// <summary>
		/// Reads the keys "timeBetween", "moveObject" and "targetObject" into the current fields,
		/// then lets both LocalSpace settings upgrade themselves from the same data.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			// A stored plain float becomes a SchematicFloat holding that value.
			if(data.Contains<float>("timeBetween"))
			{
				float val = 0.0f;
				data.Get<float>("timeBetween", ref val);
				timeBetweenValue = new SchematicFloat(val);
			}

			if(data.Contains<DataObject>("moveObject"))
			{
				usedObject.SetData(data.GetFile("moveObject"));
			}

			// Depends on toObject as it stands after base.SetData, so target data is applied only
			// in object mode.
			if(data.Contains<DataObject>("targetObject") && toObject)
			{
				usedObject2 = new SchematicObjectSelection();
				usedObject2.SetData(data.GetFile("targetObject"));
			}

			// The second call passes the key "localPosition", which keeps the two LocalSpace
			// settings from reading the same entry.
			localSpace.Upgrade(data);
			localPosition.Upgrade(data, "localPosition");
		}

		/// <summary>
		/// Starts a run: clears the center, replaces the object lists, resets index, and then
		/// either handles the first object or finishes at once.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			centerObj = null;
			finished = false;

			// A list still held from an earlier run goes back to the pool before it is replaced.
			if(list != null)
			{
				Maki.Pooling.GameObjectLists.Add(list);
			}
			list = usedObject.GetObjects(schematic);

			if(toObject)
			{
				if(target != null)
				{
					Maki.Pooling.GameObjectLists.Add(target);
				}
				target = usedObject2.GetObjects(schematic);
			}
			else
			{
				// Position mode needs no targets, and GetTarget returns null for a null target
				// list.
				target = null;
			}

			index = 0;

			// Moving needs at least one moving object and, in object mode, at least one target.
			// Otherwise the lists are pooled and the node finishes immediately.
			if(list.Count > 0 && (!toObject || target.Count > 0))
			{
				// Fetched only when there is work to do.
				tmpTimeBetween = timeBetweenValue.GetValue(schematic);

				if(target != null && useCenter && target.Count > 0)
				{
					if(target.Count == 1)
					{
						centerObj = target[0];
					}
					else
					{
						centerObj = new GameObject("_CenterObj");
						CenterMoverComponent comp = centerObj.AddComponent<CenterMoverComponent>();
						// Passes the targets, local-space flag, offset, the schematic's delta time
						// and the time until the last object starts. For example, 4 objects at 0.5
						// s give 0.5 × 3 = 1.5.
						comp.SetCenter(target, localSpace.localSpace, offset, 0.0f + tmpTimeBetween * (list.Count - 1), schematic.GetDeltaTime);
					}
				}

				// Handles the first object synchronously. Any later objects follow through
				// recursion or StartContinue.
				Continue(schematic);

				// With waitBetween on, finishing is left to the Continue call that handles the
				// last object.
				if(!waitBetween)
				{
					schematic.NodeFinished(next);
				}
			}
			else
			{
				// Nothing to move: both lists are returned to the pool before the node finishes.
				Maki.Pooling.GameObjectLists.Add(list);
				list = null;
				Maki.Pooling.GameObjectLists.Add(target);
				target = null;
				schematic.NodeFinished(next);
			}
		}
		/// <summary>
		/// Handles list[index] and then advances. Null objects and objects with no agent on
		/// themselves or their children are skipped but still use up their slot and delay.
		/// </summary>
		public override void Continue(Schematic schematic)
		{
			if(list[index] != null)
			{
				NavMeshAgent agent = ComponentHelper.GetInChildren<NavMeshAgent>(list[index]);

				if(agent != null)
				{
					if(setSpeed)
					{
						agent.speed = speed.GetValue(schematic);
					}

					if(toObject)
					{
						// Can be null when useCenter is on without a center. The agent then keeps
						// its current destination.
						GameObject targetObj = GetTarget();

						if(targetObj != null)
						{
							// Destination is the target transform plus offset, interpreted
							// according to localSpace.
							agent.SetDestination(localSpace.GetOffsetPosition(targetObj.transform, offset));
						}
					}
					else
					{
						// position is evaluated afresh here, relative to this moving object's
						// transform through localPosition.
						agent.SetDestination(localPosition.GetPosition(list[index].transform, position.GetValue(schematic)));
					}

					// Runs after SetDestination, so an agent halted by NavMeshStopAgentNode
					// resumes toward the new destination.
					if(resume)
					{
						agent.isStopped = false;
					}
				}
			}

			++index;

			if(index < list.Count)
			{
				// A positive delay hands the next call to the schematic's timer. Zero or less
				// recurses, so all objects are handled within this one call, nested as deep as
				// there are objects.
				if(tmpTimeBetween > 0.0f)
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
				// centerObj is non-null only when target was set, so target[0] is valid here. The
				// comparison keeps a single real target from being destroyed.
				if(centerObj != null && centerObj != target[0])
				{
					UnityWrapper.Destroy(centerObj);
				}
				centerObj = null;
				finished = false;

				// Returns both lists to the pool and clears the run state, so a later Execute
				// starts fresh.
				Maki.Pooling.GameObjectLists.Add(list);
				list = null;
				Maki.Pooling.GameObjectLists.Add(target);
				target = null;
				index = 0;

				// With waitBetween on, the node reports finished only here, after the last object.
				if(!finished && waitBetween)
				{
					schematic.NodeFinished(next);
				}
			}
		}

		/// <summary>
		/// Picks the target for the current object. Example with 3 movers, 2 targets and useCenter
		/// off: mover 0 goes to target 0, mover 1 to target 1, and mover 2 falls back to target 0.
		/// </summary>
		private GameObject GetTarget()
		{
			if(target != null && target.Count > 0)
			{
				if(useCenter)
				{
					return centerObj;
				}
				else if(index < target.Count)
				{
					return target[index];
				}
				return target[0];
			}

			return null;
		}

		/// <summary>
		/// Editor summary showing the moving selection plus either the target selection or the
		/// position.
		/// </summary>
		public override string GetNodeDetails()
		{
			return usedObject + ": " + (toObject ? usedObject2.ToString() : position.ToString());
		}

		override public Color EditorColor { get { return Maki.EditorSettings.movementNodeColor; } }
	}

	/// <summary>
	/// Writes one agent property, chosen by type, to every agent found. The same value is used for
	/// all agents.
	/// </summary>
	[EditorHelp("NavMesh Value", "Changes an int or float value of a NavMesh agent.\n" +
	            "E.g. speed, angular speed, acceleration, etc.",
				"")]
	[NodeInfo("Movement/NavMesh")]
	public class NavMeshSpeedNode : BaseSchematicNode
	{
		[EditorHelp("Value Type", "Select which value will be change.",
					"")]
		public NavMeshValueType type = NavMeshValueType.Speed;
		[EditorInfo(separator = true)]
		[EditorHelp("Value", "The value that will be used.",
					"")]
		public SchematicFloat value = new SchematicFloat();

		[EditorInfo(separator = true, titleLabel = "Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Scope", "Select the scope of agents that will be used:\n" +
					"- Single: A single agent attached to the game object.\n" +
					"- In Children: A single agent attached to the game object or any child object.\n" +
					"- In Parent: A single agent attached to the game object or any parent object.\n" +
					"- From Root: A single agent attached to the game object's root or any child object (from the root).\n" +
					"- All: All agents attached to the game object.\n" +
					"- All In Children: All agents attached to the game object and child objects.\n" +
					"- All In Parent: All agents attached to the game object and parent objects.\n" +
					"- All From Root: All agents attached to the game object's root and child objects (from the root).",
					"")]
		public ComponentScope scope = ComponentScope.Single;

		/// <summary>
		/// Reads a stored "moveObject" entry into the object selection.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if(data.Contains<DataObject>("moveObject"))
			{
				usedObject.SetData(data.GetFile("moveObject"));
			}
		}

		public override void Execute(Schematic schematic)
		{
			// Evaluated once before the loop, so every agent gets the same number.
			float val = value.GetValue(schematic);
			// Returns the agents gathered for the scope. An empty list just lets the node finish.
			List<NavMeshAgent> list = usedObject.GetAllComponents<NavMeshAgent>(schematic, scope);

			for(int i = 0; i < list.Count; ++i)
			{
				if(type == NavMeshValueType.Acceleration)
				{
					list[i].acceleration = val;
				}
				else if(NavMeshValueType.AngularSpeed == type)
				{
					list[i].angularSpeed = val;
				}
				else if(NavMeshValueType.AvoidancePriority == type)
				{
					// The int cast truncates toward zero, so 49.9 becomes 49.
					list[i].avoidancePriority = (int)val;
				}
				else if(NavMeshValueType.BaseOffset == type)
				{
					list[i].baseOffset = val;
				}
				else if(NavMeshValueType.Height == type)
				{
					list[i].height = val;
				}
				else if(NavMeshValueType.Radius == type)
				{
					list[i].radius = val;
				}
				else if(NavMeshValueType.Speed == type)
				{
					list[i].speed = val;
				}
				else if(NavMeshValueType.StoppingDistance == type)
				{
					list[i].stoppingDistance = val;
				}
				else if(NavMeshValueType.AreaMask == type)
				{
					// The float is truncated to an int before being used as the agent's area mask.
					list[i].areaMask = (int)val;
				}
			}

			// Finishes right after the loop, whatever the list held.
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return usedObject + ": " + type + " " + value;
		}

		override public Color EditorColor { get { return Maki.EditorSettings.movementNodeColor; } }
	}

	/// <summary>
	/// Sets enabled on every agent found to one evaluated bool.
	/// </summary>
	[EditorHelp("NavMesh Enable Agent", "Enables or disables NavMesh agents.",
				"")]
	[NodeInfo("Movement/NavMesh")]
	public class NavMeshEnableAgentNode : BaseSchematicNode
	{
		[EditorInfo(titleLabel = "Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Scope", "Select the scope of agents that will be used:\n" +
					"- Single: A single agent attached to the game object.\n" +
					"- In Children: A single agent attached to the game object or any child object.\n" +
					"- In Parent: A single agent attached to the game object or any parent object.\n" +
					"- From Root: A single agent attached to the game object's root or any child object (from the root).\n" +
					"- All: All agents attached to the game object.\n" +
					"- All In Children: All agents attached to the game object and child objects.\n" +
					"- All In Parent: All agents attached to the game object and parent objects.\n" +
					"- All From Root: All agents attached to the game object's root and child objects (from the root).",
					"")]
		public ComponentScope scope = ComponentScope.Single;

		[EditorInfo(separator = true, titleLabel = "Enable/Disable Agent")]
		public SchematicBool enableAgent = new SchematicBool();

		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if(data.Contains<DataObject>("moveObject"))
			{
				usedObject.SetData(data.GetFile("moveObject"));
			}
		}

		public override void Execute(Schematic schematic)
		{
			List<NavMeshAgent> list = usedObject.GetAllComponents<NavMeshAgent>(schematic, scope);
			// Evaluated once, so all agents get the same state.
			bool b = enableAgent.GetValue(schematic);

			for(int i = 0; i < list.Count; ++i)
			{
				list[i].enabled = b;
			}

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return usedObject + ": " + enableAgent.ToString();
		}

		override public Color EditorColor { get { return Maki.EditorSettings.movementNodeColor; } }
	}

	/// <summary>
	/// Halts agents by setting isStopped. NavMeshDestinationNode with resume clears it again.
	/// </summary>
	[EditorHelp("NavMesh Stop Agent", "Stops NavMesh agents.",
				"")]
	[NodeInfo("Movement/NavMesh")]
	public class NavMeshStopAgentNode : BaseSchematicNode
	{
		[EditorInfo(titleLabel = "Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Scope", "Select the scope of agents that will be used:\n" +
					"- Single: A single agent attached to the game object.\n" +
					"- In Children: A single agent attached to the game object or any child object.\n" +
					"- In Parent: A single agent attached to the game object or any parent object.\n" +
					"- From Root: A single agent attached to the game object's root or any child object (from the root).\n" +
					"- All: All agents attached to the game object.\n" +
					"- All In Children: All agents attached to the game object and child objects.\n" +
					"- All In Parent: All agents attached to the game object and parent objects.\n" +
					"- All From Root: All agents attached to the game object's root and child objects (from the root).",
					"")]
		public ComponentScope scope = ComponentScope.Single;

		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if(data.Contains<DataObject>("moveObject"))
			{
				usedObject.SetData(data.GetFile("moveObject"));
			}
		}

		public override void Execute(Schematic schematic)
		{
			List<NavMeshAgent> list = usedObject.GetAllComponents<NavMeshAgent>(schematic, scope);

			for(int i = 0; i < list.Count; ++i)
			{
				// Only the flag is set here. Each agent's destination and path are left as they
				// are.
				list[i].isStopped = true;
			}

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return usedObject.ToString();
		}

		override public Color EditorColor { get { return Maki.EditorSettings.movementNodeColor; } }
	}

	/// <summary>
	/// Computes and assigns a path to one evaluated position for each agent found.
	/// </summary>
	[EditorHelp("NavMesh Set Path", "Sets the path to a target position of a NavMesh agent.",
				"")]
	[NodeInfo("Movement/NavMesh")]
	public class NavMeshSetPathNode : BaseSchematicNode
	{
		[EditorInfo(titleLabel = "Target Position")]
		public SchematicVector3 target = new SchematicVector3();

		[EditorInfo(separator = true, titleLabel = "Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Scope", "Select the scope of agents that will be used:\n" +
					"- Single: A single agent attached to the game object.\n" +
					"- In Children: A single agent attached to the game object or any child object.\n" +
					"- In Parent: A single agent attached to the game object or any parent object.\n" +
					"- From Root: A single agent attached to the game object's root or any child object (from the root).\n" +
					"- All: All agents attached to the game object.\n" +
					"- All In Children: All agents attached to the game object and child objects.\n" +
					"- All In Parent: All agents attached to the game object and parent objects.\n" +
					"- All From Root: All agents attached to the game object's root and child objects (from the root).",
					"")]
		public ComponentScope scope = ComponentScope.Single;

		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if(data.Contains<DataObject>("moveObject"))
			{
				usedObject.SetData(data.GetFile("moveObject"));
			}
		}

		public override void Execute(Schematic schematic)
		{
			List<NavMeshAgent> list = usedObject.GetAllComponents<NavMeshAgent>(schematic, scope);
			// The target is evaluated once and shared by all agents.
			Vector3 vec = target.GetValue(schematic);

			for(int i = 0; i < list.Count; ++i)
			{
				// A separate path per agent, since CalculatePath plans from that agent's own
				// position.
				NavMeshPath path = new NavMeshPath();
				list[i].CalculatePath(vec, path);
				list[i].SetPath(path);
			}

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return usedObject + ": " + target;
		}

		override public Color EditorColor { get { return Maki.EditorSettings.movementNodeColor; } }
	}

	/// <summary>
	/// Sets one obstacle avoidance type on every agent found.
	/// </summary>
	[EditorHelp("Obstacle Avoidance", "Changes the obstacle avoidance type of a NavMesh agents.",
				"")]
	[NodeInfo("Movement/NavMesh")]
	public class NavMeshObstacleAvoidanceNode : BaseSchematicNode
	{
		[EditorHelp("Avoidance Type", "Select the obstacle avoidance type that will be used.",
					"")]
		public ObstacleAvoidanceType type = ObstacleAvoidanceType.NoObstacleAvoidance;

		[EditorInfo(separator = true, titleLabel = "Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Scope", "Select the scope of agents that will be used:\n" +
					"- Single: A single agent attached to the game object.\n" +
					"- In Children: A single agent attached to the game object or any child object.\n" +
					"- In Parent: A single agent attached to the game object or any parent object.\n" +
					"- From Root: A single agent attached to the game object's root or any child object (from the root).\n" +
					"- All: All agents attached to the game object.\n" +
					"- All In Children: All agents attached to the game object and child objects.\n" +
					"- All In Parent: All agents attached to the game object and parent objects.\n" +
					"- All From Root: All agents attached to the game object's root and child objects (from the root).",
					"")]
		public ComponentScope scope = ComponentScope.Single;

		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if(data.Contains<DataObject>("moveObject"))
			{
				usedObject.SetData(data.GetFile("moveObject"));
			}
		}

		public override void Execute(Schematic schematic)
		{
			List<NavMeshAgent> list = usedObject.GetAllComponents<NavMeshAgent>(schematic, scope);

			for(int i = 0; i < list.Count; ++i)
			{
				list[i].obstacleAvoidanceType = type;
			}

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return usedObject + ": " + type;
		}

		override public Color EditorColor { get { return Maki.EditorSettings.movementNodeColor; } }
	}

	/// <summary>
	/// Succeeds when any found agent's path status equals the selected status.
	/// </summary>
	[EditorHelp("NavMesh Path Status", "Checks the status of the current path of a NavMesh agents.\n" +
	            "If the check is valid, 'Success' will be executed, otherwise 'Failed'.",
				"")]
	[NodeInfo("Movement/NavMesh", "Check/Movement")]
	public class NavMeshPathStatusNode : BaseSchematicCheckNode
	{
		[EditorHelp("Path Status", "Select the path status that will be checked for.",
					"")]
		public NavMeshPathStatus type = NavMeshPathStatus.PathComplete;

		[EditorInfo(separator = true, titleLabel = "Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Scope", "Select the scope of agents that will be used:\n" +
					"- Single: A single agent attached to the game object.\n" +
					"- In Children: A single agent attached to the game object or any child object.\n" +
					"- In Parent: A single agent attached to the game object or any parent object.\n" +
					"- From Root: A single agent attached to the game object's root or any child object (from the root).\n" +
					"- All: All agents attached to the game object.\n" +
					"- All In Children: All agents attached to the game object and child objects.\n" +
					"- All In Parent: All agents attached to the game object and parent objects.\n" +
					"- All From Root: All agents attached to the game object's root and child objects (from the root).",
					"")]
		public ComponentScope scope = ComponentScope.Single;

		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if(data.Contains<DataObject>("moveObject"))
			{
				usedObject.SetData(data.GetFile("moveObject"));
			}
		}

		public override void Execute(Schematic schematic)
		{
			// Gathered with the configured scope, unlike the two on-link checks further down,
			// which inspect only each object itself.
			List<NavMeshAgent> list = usedObject.GetAllComponents<NavMeshAgent>(schematic, scope);

			if(Check(list))
			{
				schematic.NodeFinished(next);
			}
			else
			{
				schematic.NodeFinished(nextFail);
			}
		}

		/// <summary>
		/// Returns true at the first agent whose path status matches. An empty list gives false, so
		/// the node goes to nextFail.
		/// </summary>
		public bool Check(List<NavMeshAgent> list)
		{
			for(int i = 0; i < list.Count; ++i)
			{
				if(type == list[i].pathStatus)
				{
					return true;
				}
			}

			return false;
		}

		public override string GetNodeDetails()
		{
			return usedObject + ": " + type;
		}

		override public Color EditorColor { get { return Maki.EditorSettings.movementNodeColor; } }
	}

	/// <summary>
	/// Calls ActivateCurrentOffMeshLink with the activate flag on every agent found.
	/// </summary>
	[EditorHelp("Activate OffMeshLink", "Activates or deactivates the current OffMeshLink of a NavMesh agent.",
				"")]
	[NodeInfo("Movement/NavMesh")]
	public class NavMeshActivateOffMeshLinkNode : BaseSchematicNode
	{
		[EditorHelp("Activate/Deactivate",
					"If enabled, the current OffMeshLink will be activated.\n" +
					"If disabled, it will be deactivated.",
					"")]
		public bool activate = true;

		[EditorInfo(separator = true, titleLabel = "Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Scope", "Select the scope of agents that will be used:\n" +
					"- Single: A single agent attached to the game object.\n" +
					"- In Children: A single agent attached to the game object or any child object.\n" +
					"- In Parent: A single agent attached to the game object or any parent object.\n" +
					"- From Root: A single agent attached to the game object's root or any child object (from the root).\n" +
					"- All: All agents attached to the game object.\n" +
					"- All In Children: All agents attached to the game object and child objects.\n" +
					"- All In Parent: All agents attached to the game object and parent objects.\n" +
					"- All From Root: All agents attached to the game object's root and child objects (from the root).",
					"")]
		public ComponentScope scope = ComponentScope.Single;

		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if(data.Contains<DataObject>("moveObject"))
			{
				usedObject.SetData(data.GetFile("moveObject"));
			}
		}

		public override void Execute(Schematic schematic)
		{
			List<NavMeshAgent> list = usedObject.GetAllComponents<NavMeshAgent>(schematic, scope);

			for(int i = 0; i < list.Count; ++i)
			{
				list[i].ActivateCurrentOffMeshLink(activate);
			}

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return usedObject + ": " + (activate ? "Activate" : "Deactivate");
		}

		override public Color EditorColor { get { return Maki.EditorSettings.movementNodeColor; } }
	}

	/// <summary>
	/// Calls CompleteOffMeshLink on every agent found.
	/// </summary>
	[EditorHelp("Complete OffMeshLink", "Completes the current OffMeshLink of a NavMesh agent.",
				"")]
	[NodeInfo("Movement/NavMesh")]
	public class NavMeshCompleteOffMeshLinkNode : BaseSchematicNode
	{
		[EditorInfo(titleLabel = "Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Scope", "Select the scope of agents that will be used:\n" +
					"- Single: A single agent attached to the game object.\n" +
					"- In Children: A single agent attached to the game object or any child object.\n" +
					"- In Parent: A single agent attached to the game object or any parent object.\n" +
					"- From Root: A single agent attached to the game object's root or any child object (from the root).\n" +
					"- All: All agents attached to the game object.\n" +
					"- All In Children: All agents attached to the game object and child objects.\n" +
					"- All In Parent: All agents attached to the game object and parent objects.\n" +
					"- All From Root: All agents attached to the game object's root and child objects (from the root).",
					"")]
		public ComponentScope scope = ComponentScope.Single;

		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if(data.Contains<DataObject>("moveObject"))
			{
				usedObject.SetData(data.GetFile("moveObject"));
			}
		}

		public override void Execute(Schematic schematic)
		{
			List<NavMeshAgent> list = usedObject.GetAllComponents<NavMeshAgent>(schematic, scope);

			for(int i = 0; i < list.Count; ++i)
			{
				list[i].CompleteOffMeshLink();
			}

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return usedObject.ToString();
		}

		override public Color EditorColor { get { return Maki.EditorSettings.movementNodeColor; } }
	}

	/// <summary>
	/// Looks for the agent with GetComponent on each selected object itself; no scope is applied.
	/// </summary>
	[EditorHelp("Is On OffMeshLink", "Checks if a NavMesh agent is currently positioned on an OffMeshLink.\n" +
	            "If the agent is on an OffMeshLink, 'Success' will be executed, otherwise 'Failed'.",
				"")]
	[NodeInfo("Movement/NavMesh", "Check/Movement")]
	public class NavMeshIsOffMeshLinkNode : BaseSchematicCheckNode
	{
		[EditorInfo(titleLabel = "Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if(data.Contains<DataObject>("moveObject"))
			{
				usedObject.SetData(data.GetFile("moveObject"));
			}
		}

		public override void Execute(Schematic schematic)
		{
			// The object list is returned to the pool in both branches before the node finishes.
			List<GameObject> oList = usedObject.GetObjects(schematic);

			if(Check(oList))
			{
				Maki.Pooling.GameObjectLists.Add(oList);
				schematic.NodeFinished(next);
			}
			else
			{
				Maki.Pooling.GameObjectLists.Add(oList);
				schematic.NodeFinished(nextFail);
			}
		}

		/// <summary>
		/// Only the first non-null object with an agent decides. If object 0 has no agent and
		/// object 1's agent is off-link, the result is false even when object 2's agent is on a
		/// link.
		/// </summary>
		public bool Check(List<GameObject> list)
		{
			for(int i = 0; i < list.Count; ++i)
			{
				if(list[i] != null)
				{
					NavMeshAgent agent = list[i].GetComponent<NavMeshAgent>();

					if(agent != null)
					{
						return agent.isOnOffMeshLink;
					}
				}
			}

			return false;
		}

		public override string GetNodeDetails()
		{
			return usedObject.ToString();
		}

		override public Color EditorColor { get { return Maki.EditorSettings.movementNodeColor; } }
	}

	/// <summary>
	/// Same structure as the off-mesh-link check, reading isOnNavMesh instead.
	/// </summary>
	[EditorHelp("Is On NavMesh", "Checks if a NavMesh agent is currently bound to a NavMesh.\n" +
	            "If the agent is bound to a NavMesh, 'Success' will be executed, otherwise 'Failed'.",
				"")]
	[NodeInfo("Movement/NavMesh", "Check/Movement")]
	public class IsOnNavMeshNode : BaseSchematicCheckNode
	{
		[EditorInfo(titleLabel = "Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if(data.Contains<DataObject>("moveObject"))
			{
				usedObject.SetData(data.GetFile("moveObject"));
			}
		}

		public override void Execute(Schematic schematic)
		{
			// Pooled like the list in the off-mesh-link check and returned before either branch
			// finishes.
			List<GameObject> oList = usedObject.GetObjects(schematic);

			if(Check(oList))
			{
				Maki.Pooling.GameObjectLists.Add(oList);
				schematic.NodeFinished(next);
			}
			else
			{
				Maki.Pooling.GameObjectLists.Add(oList);
				schematic.NodeFinished(nextFail);
			}
		}

		/// <summary>
		/// Returns the isOnNavMesh value of the first non-null object that has an agent. No such
		/// object gives false.
		/// </summary>
		public bool Check(List<GameObject> list)
		{
			for(int i = 0; i < list.Count; ++i)
			{
				if(list[i] != null)
				{
					NavMeshAgent agent = list[i].GetComponent<NavMeshAgent>();

					if(agent != null)
					{
						return agent.isOnNavMesh;
					}
				}
			}

			return false;
		}

		public override string GetNodeDetails()
		{
			return usedObject.ToString();
		}

		override public Color EditorColor { get { return Maki.EditorSettings.movementNodeColor; } }
	}
}
