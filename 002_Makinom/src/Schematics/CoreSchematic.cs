/*
 * Base of a schematic (Makinom.Schematics.Schematic): a node graph loaded from a schematic asset's
 * data and run as a machine. The data holds the nodes (with their class names, settings and links
 * to following nodes), the index of the node the run starts at and, when end slots are used, the
 * nodes that run when the schematic ends or is stopped.
 *
 * A run: PlaySchematic takes the starter, machine object, starting object, blocking flag, update
 * type and input ID, registers the schematic with the machine handler (which ticks it in its
 * update) and sets it up; Start executes the start node. Each node ends by handing the schematic
 * the index of the next node (NodeFinished, or a wait that continues it in a later tick); an index
 * outside the nodes ends the run. At the end the schematic leaves the machine handler and tells
 * its starter through ExecutionEnded. Stop lets only the nodes that execute on stop run on.
 *
 * A schematic is itself a starter (IExecutionStarter) when it waits for something it started
 * (a global machine, a machine stack): their end continues it with the node it set as next.
 */
using System.Reflection;
using UnityEngine;
using Makinom.Behaviours;
using Makinom.Schematics.Nodes;

namespace Makinom
{
	public abstract class CoreSchematic : BaseData, IExecutionStarter
	{
		/// <summary>
		/// The index of the node the schematic starts with (-1 or no such node ends it at once).
		/// </summary>
		[EditorInfo(hide = true)]
		public int startIndex = 0;

		/// <summary>
		/// Whether the end slots are used: endIndex runs when the flow ends, stopIndex when the
		/// schematic was stopped.
		/// </summary>
		[EditorInfo(hide = true)]
		public bool useEndSlots = false;

		[EditorInfo(hide = true)]
		public int endIndex = -1;

		[EditorInfo(hide = true)]
		public int stopIndex = -1;


		// run data
		/// <summary>
		/// The asset the schematic was loaded from (null if it was created from data).
		/// </summary>
		protected MakinomSchematicAsset schematicAsset = null;

		/// <summary>
		/// Told when the run ended; null when nobody waits for the end.
		/// </summary>
		protected IExecutionStarter starter = null;

		protected GameObject machineObject = null;

		protected GameObject startingObject = null;

		/// <summary>
		/// The index of the node that runs (or runs next after a wait).
		/// </summary>
		protected int currentNode = -1;

		/// <summary>
		/// A blocking run blocks other blocking machines while it runs.
		/// </summary>
		protected bool isBlocking = false;

		/// <summary>
		/// Priority runs are ticked before the others, the highest priority first.
		/// </summary>
		protected bool isPriority = false;

		protected int priority = 0;

		protected int inputID = 0;

		protected MachineUpdateType updateType = MachineUpdateType.Update;

		/// <summary>
		/// A schematic this one started and waits for; cleared when this one ends.
		/// </summary>
		protected CoreSchematic calledSchematic = null;

		/// <summary>
		/// Seconds left until the next auto stop check (see autoStopCheckTime).
		/// </summary>
		protected float autoStopTimeout = 0f;

		// camera
		protected Camera camera = null;

		protected Transform initialCamParent = null;

		protected Vector3 initialCamPosition = Vector3.zero;

		protected Quaternion initialCamRotation = Quaternion.identity;

		protected float initialFieldOfView = 60f;

		private SchematicState runState = SchematicState.Ended;

		// set when the run was stopped, until the next run starts
		private bool stopped = false;

		public CoreSchematic()
		{
		}


		/*
		============================================================================
		Data
		============================================================================
		*/
		/// <summary>
		/// Reads the schematic's settings and nodes. A node whose class can't be found (e.g. a
		/// removed custom node) becomes an empty node that keeps its data and passes the flow on.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			if (data == null)
			{
				return;
			}
			FieldInfo[] fields = ReflectionTypeHandler.Instance.GetFields(GetType());
			for (int i = 0; i < fields.Length; i++)
			{
				System.Type type = fields[i].FieldType;
				if (type.IsArray && typeof(CoreSchematicNode).IsAssignableFrom(type.GetElementType()) &&
					type.GetElementType().IsAssignableFrom(typeof(EmptyNode)))
				{
					CoreSchematicNode[] nodes = fields[i].GetValue(this) as CoreSchematicNode[];
					DataObject[] nodeData = data.GetFileArray(fields[i].Name);
					if (nodes != null && nodeData != null)
					{
						for (int j = 0; j < nodes.Length && j < nodeData.Length; j++)
						{
							if (nodes[j] == null && nodeData[j] != null)
							{
								EmptyNode empty = new EmptyNode();
								empty.SetData(nodeData[j]);
								nodes[j] = empty;
							}
						}
					}
				}
			}
		}


		/*
		============================================================================
		Properties
		============================================================================
		*/
		/// <summary>
		/// The name of the schematic: the name of its asset.
		/// </summary>
		public virtual string Name
		{
			get { return schematicAsset != null ? schematicAsset.name : ""; }
		}

		/// <summary>
		/// The asset the schematic was loaded from, or null.
		/// </summary>
		public MakinomSchematicAsset SchematicAsset
		{
			get { return schematicAsset; }
		}

		/// <summary>
		/// The run state. Entering a run clears the stopped mark and restarts the auto stop timer;
		/// stopping sets the mark (see Stopping).
		/// </summary>
		protected SchematicState state
		{
			get { return runState; }
			set
			{
				if (SchematicState.WaitForStart == value)
				{
					stopped = false;
				}
				else if (SchematicState.Running == value)
				{
					stopped = false;
					autoStopTimeout = autoStopCheckTime;
				}
				else if (SchematicState.Stop == value)
				{
					stopped = true;
				}
				runState = value;
			}
		}

		/// <summary>
		/// Whether the schematic runs: its nodes, its end slot or its stop slot. A priority run
		/// waiting for its first tick doesn't execute yet.
		/// </summary>
		public bool Executing
		{
			get
			{
				return SchematicState.Running == runState ||
					SchematicState.Stop == runState ||
					SchematicState.End == runState;
			}
		}

		/// <summary>
		/// Whether the running schematic has been stopped (also while its stop slot runs).
		/// </summary>
		public bool Stopping
		{
			get { return stopped && Executing; }
		}

		/// <summary>
		/// The seconds between two checks whether the run may go on (the starting machine
		/// component's auto stop), or -1 when it isn't checked.
		/// </summary>
		protected float autoStopCheckTime
		{
			get
			{
				BaseMachineComponent component = starter as BaseMachineComponent;
				if (component != null && component.assetSetting != null && component.assetSetting.autoStop)
				{
					return component.assetSetting.autoStopCheckTime;
				}
				return -1f;
			}
		}

		/// <summary>
		/// The frame update the run is ticked in.
		/// </summary>
		public MachineUpdateType UpdateType
		{
			get { return updateType; }
		}

		/// <summary>
		/// The priority of a priority run (higher runs first).
		/// </summary>
		public int Priority
		{
			get { return priority; }
		}

		/// <summary>
		/// Whether the run was started with a priority.
		/// </summary>
		public bool IsPriority
		{
			get { return isPriority; }
		}

		/// <summary>
		/// Whether the run blocks other blocking machines.
		/// </summary>
		public bool IsBlocking
		{
			get { return isBlocking; }
		}

		/// <summary>
		/// The input ID used by the run's input checks.
		/// </summary>
		public int InputID
		{
			get { return inputID; }
			set { inputID = value; }
		}

		/// <summary>
		/// The game object of the machine running the schematic.
		/// </summary>
		public GameObject MachineObject
		{
			get { return machineObject; }
		}

		/// <summary>
		/// The game object that started the machine (e.g. the player entering a trigger).
		/// </summary>
		public GameObject StartingObject
		{
			get { return startingObject; }
		}

		/// <summary>
		/// Whether the camera nodes change the camera: only when the schematic has a camera.
		/// </summary>
		public bool PerformCamera
		{
			get { return GetCamera() != null; }
		}

		/// <summary>
		/// The parent the camera had when the schematic stored its camera position.
		/// </summary>
		public Transform InitialCamParent
		{
			get { return initialCamParent; }
		}

		public Vector3 InitialCamPosition
		{
			get { return initialCamPosition; }
		}

		public Quaternion InitialCamRotation
		{
			get { return initialCamRotation; }
		}

		public float InitialFieldOfView
		{
			get { return initialFieldOfView; }
		}


		/*
		============================================================================
		Run
		============================================================================
		*/
		/// <summary>
		/// Plays the schematic: registered with the machine handler and started at once. A running
		/// schematic isn't played again; the starter is told the (new) execution ended.
		/// </summary>
		public virtual void PlaySchematic(IExecutionStarter starter, GameObject machineObject, GameObject startingObject,
			bool isBlocking, MachineUpdateType updateType, int inputID)
		{
			if (!Executing)
			{
				state = SchematicState.WaitForStart;
				SetRun(starter, machineObject, startingObject, isBlocking, updateType, inputID);
				isPriority = false;
				Maki.MachineHandler.Add(this);
				StartSetup();
				Start();
			}
			else if (ComponentHelper.IsAlive(starter))
			{
				starter.ExecutionEnded(startingObject);
			}
		}

		/// <summary>
		/// Plays the schematic with a priority: registered with the machine handler's priority
		/// machines, it starts in its first tick, after the machines were sorted by priority.
		/// </summary>
		public virtual void PlaySchematic(int priority, IExecutionStarter starter, GameObject machineObject, GameObject startingObject,
			bool isBlocking, MachineUpdateType updateType, int inputID)
		{
			if (!Executing)
			{
				state = SchematicState.WaitForStart;
				SetRun(starter, machineObject, startingObject, isBlocking, updateType, inputID);
				isPriority = true;
				this.priority = priority;
				Maki.MachineHandler.AddPriority(this);
				StartSetup();
			}
			else if (ComponentHelper.IsAlive(starter))
			{
				starter.ExecutionEnded(startingObject);
			}
		}

		// keeps the run's settings; a blocking run blocks at once
		private void SetRun(IExecutionStarter starter, GameObject machineObject, GameObject startingObject,
			bool isBlocking, MachineUpdateType updateType, int inputID)
		{
			this.starter = starter;
			this.isBlocking = isBlocking;
			if (this.isBlocking)
			{
				Maki.MachineHandler.SetBlock(1);
			}
			this.machineObject = machineObject;
			this.startingObject = startingObject;
			this.updateType = updateType;
			this.inputID = inputID;
		}

		/// <summary>
		/// Prepares a run before it starts (actors, resources, initial variables); nothing here.
		/// </summary>
		protected virtual void StartSetup()
		{
		}

		/// <summary>
		/// Starts the run with the start node.
		/// </summary>
		protected virtual void Start()
		{
			state = SchematicState.Running;
			currentNode = startIndex;
			ExecuteNextNode();
		}

		/// <summary>
		/// Executes the current node, or ends the run when there is none.
		/// </summary>
		public abstract void ExecuteNextNode();

		/// <summary>
		/// A node has finished: the run goes on with the node at index next.
		/// </summary>
		public virtual void NodeFinished(int next)
		{
			currentNode = next;
			ExecuteNextNode();
		}

		/// <summary>
		/// Called by the machine handler in the run's update: a priority run waiting for its start
		/// starts here.
		/// </summary>
		public virtual void Tick()
		{
			if (SchematicState.WaitForStart == runState)
			{
				Start();
			}
		}

		/// <summary>
		/// Stops the run: from now on only nodes that execute on stop run.
		/// </summary>
		public virtual void Stop()
		{
			if (Executing)
			{
				state = SchematicState.Stop;
			}
		}

		/// <summary>
		/// Ends the run: leaves the machine handler, lifts its block and tells the starter.
		/// </summary>
		protected virtual void EndSchematic()
		{
			IExecutionStarter tempStarter = starter;
			starter = null;
			state = SchematicState.Ended;
			if (isPriority)
			{
				Maki.MachineHandler.RemovePriority(this);
			}
			else
			{
				Maki.MachineHandler.Remove(this);
			}
			if (isBlocking)
			{
				Maki.MachineHandler.SetBlock(-1);
			}
			calledSchematic = null;
			if (ComponentHelper.IsAlive(tempStarter))
			{
				tempStarter.ExecutionEnded(startingObject);
			}
		}

		/// <summary>
		/// Clears what earlier runs left behind; here the camera found for them.
		/// </summary>
		public virtual void Clear()
		{
			camera = null;
		}


		/*
		============================================================================
		Camera
		============================================================================
		*/
		/// <summary>
		/// The camera the schematic uses: the one set for it, else the game's camera.
		/// </summary>
		public virtual Camera GetCamera()
		{
			if (camera == null)
			{
				camera = Maki.Game.Camera;
			}
			return camera;
		}

		/// <summary>
		/// Uses another camera from now on and stores its current position, rotation and field of
		/// view as the initial camera position. Null goes back to the default camera.
		/// </summary>
		public void SetCamera(Camera camera)
		{
			this.camera = camera;
			if (camera != null)
			{
				initialCamParent = camera.transform.parent;
				initialCamPosition = camera.transform.position;
				initialCamRotation = camera.transform.rotation;
				initialFieldOfView = camera.fieldOfView;
			}
		}

		/// <summary>
		/// Puts the camera back to its initial parent, position, rotation and field of view.
		/// </summary>
		public void ResetCameraPosition()
		{
			Camera cam = GetCamera();
			if (cam != null)
			{
				cam.transform.SetParent(initialCamParent);
				cam.transform.position = initialCamPosition;
				cam.transform.rotation = initialCamRotation;
				cam.fieldOfView = initialFieldOfView;
			}
		}


		/*
		============================================================================
		IExecutionStarter
		============================================================================
		*/
		/// <summary>
		/// The object the schematic belongs to: the starter's game object, else the machine object.
		/// </summary>
		public GameObject GameObject
		{
			get
			{
				if (ComponentHelper.IsAlive(starter))
				{
					GameObject gameObject = starter.GameObject;
					if (gameObject != null)
					{
						return gameObject;
					}
				}
				return machineObject;
			}
		}

		/// <summary>
		/// Whether the starter is still enabled (true without one).
		/// </summary>
		public bool Enabled
		{
			get { return ComponentHelper.IsAlive(starter) ? starter.Enabled : true; }
		}

		/// <summary>
		/// Something this schematic waits for has ended: the run goes on with the node that was
		/// set as next.
		/// </summary>
		public virtual void ExecutionEnded(GameObject startingObject)
		{
			calledSchematic = null;
			if (Executing)
			{
				NodeFinished(currentNode);
			}
		}

		/// <summary>
		/// The run goes on beyond its machine object (e.g. into a new scene): the starter must not
		/// destroy its object when the run ends.
		/// </summary>
		public void DontDestroy()
		{
			if (ComponentHelper.IsAlive(starter))
			{
				starter.DontDestroy();
			}
		}
	}
}
