using UnityEngine;

namespace Makinom.Schematics
{
	/// <summary>
	/// Machine stack wrapper.
	/// </summary>
	public class MachineStackWrapper
	{
		private MakinomSchematicAsset schematicAsset;
		private GameObject machineObject;
		private GameObject startingObject;
		private Schematic schematic;
		private MachineExecutionType executionType = MachineExecutionType.Single;
		private MachineUpdateType updateType = MachineUpdateType.SameSchematic;
		private bool isPriority = false;
		private int priority = 0;
		private int inputID = 0;

		/// <summary>
		/// Create a new instance of the <see cref="MachineStackWrapper"/> class.
		/// </summary>
		public MachineStackWrapper(MakinomSchematicAsset schematicAsset, GameObject machineObject, GameObject startingObject, MachineExecutionType executionType, MachineUpdateType updateType, int inputID)
		{
			this.schematicAsset = schematicAsset;
			this.machineObject = machineObject;
			this.startingObject = startingObject;
			this.executionType= executionType;
			this.updateType = updateType;
			this.inputID = inputID;
		}
		
		/// <summary>
		/// Create a new instance of the <see cref="MachineStackWrapper"/> class with a priority.
		/// </summary>
		public MachineStackWrapper(int priority, MakinomSchematicAsset schematicAsset, GameObject machineObject, GameObject startingObject, MachineExecutionType executionType, MachineUpdateType updateType, int inputID)
		{
			this.schematicAsset = schematicAsset;
			this.machineObject = machineObject;
			this.startingObject = startingObject;
			this.isPriority = true;
			this.priority = priority;
			this.executionType = executionType;
			this.updateType = updateType;
			this.inputID = inputID;
		}

		/// <summary>
		/// Gets a value indicating whether this machine stack wrapper is a multi machine.
		/// </summary>
		public bool IsMulti
		{
			get
			{
				return (MachineExecutionType.Multi == executionType);
			}
		}

		/// <summary>
		/// Determines whether this is the specified schematic asset.
		/// </summary>
		public bool IsSchematicAsset(MakinomSchematicAsset other)
		{
			return schematicAsset == other;
		}

		/// <summary>
		/// Determines whether this is the specified machine game object.
		/// </summary>
		public bool IsMachineObject(GameObject gameObject)
		{
			return machineObject == gameObject;
		}
		
		/// <summary>
		/// Determines whether this is the specified starting game object.
		/// </summary>
		public bool IsStartingObject(GameObject gameObject)
		{
			return startingObject == gameObject;
		}

		/// <summary>
		/// Start the specified starter, localVariables and selectedData with the execution type.
		/// </summary>
		public void Start(IExecutionStarter starter, VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			if (schematicAsset != null)
			{
				schematic = new Schematic(schematicAsset);

				if (localVariables != null)
				{
					schematic.Variables = localVariables;
				}
				
				if (selectedData != null)
				{
					schematic.SelectedData = selectedData;
				}

				if (isPriority)
				{
					schematic.PlaySchematic(priority, starter, machineObject, startingObject, MachineExecutionType.Blocking == executionType, updateType, inputID);
				}
				else
				{
					schematic.PlaySchematic(starter, machineObject, startingObject, MachineExecutionType.Blocking == executionType, updateType, inputID);
				}
			}
			else if (starter is Object ? ((Object)starter != null) : (starter != null))
			{
				starter.ExecutionEnded(null);
			}
		}
		
		/// <summary>
		/// Stop this machine.
		/// </summary>
		public void Stop()
		{
			if (schematic != null && schematic.Executing)
			{
				schematic.Stop();
			}
		}
	}
}
