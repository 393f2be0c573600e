/*
 * Pairs the cells of two grids by their position in each grid's cell list and swaps the game
 * objects assigned to each pair, one pair per Continue call. Execute resolves both grids and cell
 * lists, caps the pair count at the shorter list and starts the first pair. Continue advances the
 * shared index and swaps either instantly, through mover and rotator components, or through a
 * started machine, then usually calls CheckEnd. CheckEnd schedules or directly runs the next pair,
 * or ends the node. Deferred completions come back through MoveEnded and ExecutionEnded, which
 * both route into CheckEnd.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Makinom.Behaviours;

namespace Makinom.Schematics.Nodes
{
	/// <summary>
	/// Node that can be used to swap game objects assigned to grid cells of 2 grids.
	/// </summary>
	[EditorHelp("Swap Grid Cell", "Swaps game objects assigned to grid cells between 2 defined grids.\nIf the defined cells of one grid exceed the other in number, the smaller number of cells will be swapped.\nYou can also swap cells within the same grid by using the same grid twice.", "")]
	[NodeInfo("Game Object/Grid")]
	public class SwapGridCellNode : BaseSchematicNode, IExecutionStarter
	{
		#region Inspector

		#region Variables
		[EditorHelp("Move Time (s)", "The time in seconds used to move the objects.", "")]
		[EditorLayout("animate", GridAnimateType.Interpolate, autoInit = true)]
		public SchematicFloat moveTimeValue;

		/// <summary>
		/// Only used when animating with a machine; cell 1's object becomes the machine object and
		/// cell 2's object the starting object.
		/// </summary>
		[EditorLayout("animate", GridAnimateType.Machine, autoInit = true)]
		public SchematicMachineStart machineStart;

		[EditorHelp("Cell 1 Key", "Define the variable key used to store the used cell of grid 1 into a Vector3 variable.", "")]
		[EditorLayout("machineStoreCells", true, autoInit = true)]
		public SchematicString machineCellKey;

		[EditorHelp("Cell 2 Key", "Define the variable key used to store the used cell of grid 2 into a Vector3 variable.", "")]
		[EditorLayout(autoInit = true)]
		public SchematicString machineCellKey2;

		/// <summary>
		/// Supplies the variable handlers that receive the two cell index vectors when cell indexes
		/// are stored for a shared-variable machine.
		/// </summary>
		[EditorInfo(endFoldout = true)]
		[EditorLayout(autoInit = true, endCheckGroup = true, endGroups = 3)]
		public SchematicVariableOriginSet machineVariableOrigin;

		[EditorLayout("changeSelectedData", true, autoInit = true)]
		public SchematicSelectedDataChange dataChange;

		/// <summary>
		/// Set in Execute and read by Continue and CheckEnd across deferred calls; CheckEnd does
		/// nothing while it is null.
		/// </summary>
		private Schematic schematic;

		private GameObjectGrid grid;
		private GameObjectGrid grid2;

		/// <summary>
		/// Both lists are read with the same index, so pair i is cells[i] with cells2[i].
		/// </summary>
		private List<GridCell> cells;
		private List<GridCell> cells2;
		#endregion

		[EditorHelp("Set Position", "Set the position of the game object to the grid cell's position.", "")]
		public bool setPosition = true;

		[EditorHelp("Set Rotation", "Set the rotation of the game object to the grid cell's rotation.", "")]
		public bool setRotation = true;

		[EditorHelp("Mount", "Mount the game object to the grid's root object.", "")]
		public bool mount = true;

		[EditorHelp("Time Between (s)", "The time in seconds between swapping two cells.\nOnly used if greater than 0 and more than one cell will be used.", "")]
		[EditorInfo(separator = true)]
		public SchematicFloat timeBetweenValue = new SchematicFloat();

		[EditorHelp("Wait Between", "Wait for all cells to be swapped before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
		public bool waitBetween = true;

		[EditorInfo("Grid 1", "Settings for the 1st grid's cells that will be used for the swap.", "", endFoldout = true)]
		public SchematicGridIndex gridIndex = new SchematicGridIndex();

		[EditorInfo("Grid 2", "Settings for the 2nd grid's cells that will be used for the swap.", "", endFoldout = true)]
		public SchematicGridIndex gridIndex2 = new SchematicGridIndex();
		

		[EditorHelp("Animate Swapping", "Select if swapping the game objects should be animated:\n- None: No animation.\n- Interpolate: Interpolate between the current position and rotation and target position and rotation of the game objects. Requires 'Set Position' or 'Set Rotation' to be enabled to allow interpolating.\n- Machine: Start a machine using the moving game objects. Grid 1 cells will be used as machine object, grid 2 cells as starting object.", "")]
		[EditorInfo("Animation Settings", "You can optionally animate swapping the game objects.", "")]
		public GridAnimateType animate = GridAnimateType.None;

		[EditorHelp("Wait", "Wait until the movement has finished before the next swap starts.", "")]
		public bool waitMove = false;

		[EditorHelp("Interpolation", "The interpolation used for moving the objects.", "")]
		public EaseType moveInterpolation = EaseType.Linear;


		[EditorInfo(separator = true, titleLabel = "Movement Settings")]
		[EditorLayout("setPosition", true, endCheckGroup = true)]
		public MoveComponentSettings componentSettings = new MoveComponentSettings(MoveComponentType.Auto);

		[EditorInfo(separator = true, titleLabel = "Rotation Settings")]
		[EditorLayout("setRotation", true, endCheckGroup = true, endGroups = 2)]
		public RotationComponentSettings rotationSettings = new RotationComponentSettings(RotationComponentType.Auto);

		[EditorHelp("Store Cell Indexes", "Store the indexes of the used cells into Vector3 variables.", "")]
		[EditorInfo(separator = true, titleLabel = "Store Cell Indexes")]
		[EditorLayout("machineStart.shareVariables", true)]
		public bool machineStoreCells = false;

		[EditorHelp("Change Selected Data", "Use the swapping game objects to change selected data.", "")]
		[EditorInfo("Selected Data Settings", "Use the game objects that are swapped to change selected data.", "")]
		public bool changeSelectedData = false;

		[EditorHelp("Use Hidden Cells", "Game objects of hidden cells will be used to change the selected data.\nIf disabled, only game objects of visible cells will be used.", "")]
		[EditorInfo(endFoldout = true)]
		[EditorLayout(endCheckGroup = true)]
		public bool objectChangeUseHiddenCells = false;
		#region Local variables

		/// <summary>
		/// index is the next pair to handle and maxIndex the pair count. For example, 5 cells in
		/// grid 1 and 3 in grid 2 give maxIndex 3, so the last 2 cells of grid 1 are never used.
		/// </summary>
		private int index = 0;
		private int maxIndex = 0;

		/// <summary>
		/// Passed to the selected data change so that only the first non-empty object batch of an
		/// execution counts as the first change; Execute resets it.
		/// </summary>
		private bool firstObjectChange = true;

		/// <summary>
		/// Used time for moving.
		/// </summary>
		private float tmpTime = 0;
		/// <summary>
		/// Used time between two cell moves.
		/// </summary>
		private float tmpTimeBetween = 0;
		#endregion
		#endregion

		#region Data
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			// A stored float 'moveTime' means both times are read as plain floats and wrapped into
			// SchematicFloat values; the same local is reused for 'timeBetween'.
			if (data.Contains<float>("moveTime"))
			{
				float moveTime = 0;
				data.Get("moveTime", ref moveTime);
				moveTimeValue = new SchematicFloat(moveTime);

				data.Get("timeBetween", ref moveTime);
				timeBetweenValue = new SchematicFloat(moveTime);
			}

			if (data.Contains<bool>("changeFoundObjects"))
			{
				data.Get("changeFoundObjects", ref changeSelectedData);
			}

			// Relies on the flag read just above, so the data change is only built when changing
			// selected data is enabled.
			if (data.Contains<DataObject>("objectChange") && changeSelectedData)
			{
				dataChange = new SchematicSelectedDataChange();
				dataChange.SetData(data.GetFile("objectChange"));
			}
		}
		#endregion

		#region Schematic
		public override void Execute(Schematic schematic)
		{
			this.schematic = schematic;

			// The node keeps its state between executions, so the index and first-change flag must
			// be reset before each run.
			index = 0;
			firstObjectChange = true;

			//Grid
			grid = gridIndex.GetGrid(schematic);
			cells = gridIndex.GetCells(grid, schematic);

			//Grid2
			grid2 = gridIndex2.GetGrid(schematic);
			cells2 = gridIndex2.GetCells(grid2, schematic);

			maxIndex = Mathf.Min(cells.Count, cells2.Count);

			if(maxIndex > 0)
			{
				//Settings
				tmpTime = (GridAnimateType.Interpolate == animate ? Mathf.Max(0, moveTimeValue.GetValue(schematic)) : 0);
				tmpTimeBetween = Mathf.Max(0, timeBetweenValue.GetValue(schematic));

				//Move 1st cell
				Continue(schematic);

				//Finish instantly after started if not waiting for all cells to finish
				if(!waitBetween)
				{
					//Lock node again because the node was unlocked in continue if finished
					this.schematic.AddLockNode(this);
					// Lets the schematic continue with the next node while the remaining pairs are
					// handled by later Continue calls.
					schematic.NodeFinished(next);
				}
			}
			else
			{
				// Either list is empty, so there is nothing to swap and the node finishes at once.
				schematic.NodeFinished(next);
			}
		}


		public override void Continue(Schematic schematic)
		{
			//Continue waiting
			bool continueWait = true;
			float waitTime = 0;
			
			// A pair is swapped only if both cells exist, neither is blocked and at least one
			// holds a game object; any other pair is skipped by advancing the index, and CheckEnd
			// then gets no wait time.
			if(cells[index] != null && !cells[index].Blocked && cells2[index] != null && !cells2[index].Blocked && (cells[index].GameObject != null || cells2[index].GameObject != null))
			{
				//Check time between
				int tmpIndex = index;
				index++;
				// Without waiting between cells the time between is ignored and the pairs run back
				// to back.
				if(waitBetween)
				{
					waitTime = tmpTimeBetween;
				}

				//Change selected objects
				if (changeSelectedData)
				{
					List<GameObject> objectList = Maki.Pooling.GameObjectLists.Get();
					// Whether an object is included depends on the Hidden flag of the other cell,
					// the one the object is moved into.
					if (cells[tmpIndex].GameObject != null && (objectChangeUseHiddenCells || !cells2[tmpIndex].Hidden))
					{
						objectList.Add(cells[tmpIndex].GameObject);
					}
					if (cells2[tmpIndex].GameObject != null && (objectChangeUseHiddenCells || !cells[tmpIndex].Hidden))
					{
						objectList.Add(cells2[tmpIndex].GameObject);
					}
					
					if (objectList.Count > 0)
					{
						dataChange.Change(objectList, schematic, firstObjectChange);
						firstObjectChange = false;
					}
					// Returns the pooled list taken above once the change is done.
					Maki.Pooling.GameObjectLists.Add(objectList);
				}
				//Initialize swap
				GridCellSwap swap = new GridCellSwap(grid, cells[tmpIndex], grid2, cells2[tmpIndex], setPosition, setRotation, mount);
				
				// Each branch ends in swap.Swap, called now, passed as a move callback or passed
				// to the machine start.
				if(animate == GridAnimateType.None)
				{
					//Move instantly
					swap.Swap();
				}
				else if(GridAnimateType.Interpolate == animate)
				{
					//Interpolate
					bool moveAnimation = false;
					// MoveEnded is only attached when waiting for the move, so CheckEnd then runs
					// once the movement reports back.
					NotifyChanged[] notifyChanged = waitMove ? new NotifyChanged[] {swap.Swap, MoveEnded} : new NotifyChanged[] {swap.Swap};
					
					if (cells[tmpIndex].GameObject != null)
					{
						if (setPosition)
						{
							moveAnimation = true;
							// Moves cell 1's object to cell 2's local position converted to world
							// space by grid 2's transform.
							ComponentHelper.Get<MoverComponent>(cells[tmpIndex].GameObject).MoveToPosition(componentSettings, false, false, rotationSettings, grid2.GameObject.transform.TransformPoint(cells2[tmpIndex].Position), moveInterpolation, tmpTime, schematic.GetDeltaTime, notifyChanged);
							// Clearing the callbacks after the first started movement attaches
							// them to one movement only. For example, with position and rotation
							// enabled and both cells filled, only cell 1's position move calls
							// Swap and MoveEnded.
							notifyChanged = null;
						}
						if (setRotation)
						{
							moveAnimation = true;
							// Target rotation is grid 2's euler angles plus cell 2's rotation.
							ComponentHelper.Get<RotatorComponent>(cells[tmpIndex].GameObject).Rotation(rotationSettings, tmpTime, grid2.GameObject.transform.eulerAngles + cells2[tmpIndex].Rotation, schematic.GetDeltaTime, notifyChanged);
							notifyChanged = null;
						}
					}
					if (cells2[tmpIndex].GameObject != null)
					{
						if (setPosition)
						{
							moveAnimation = true;
							ComponentHelper.Get<MoverComponent>(cells2[tmpIndex].GameObject).MoveToPosition(componentSettings, false, false, rotationSettings, grid.GameObject.transform.TransformPoint(cells[tmpIndex].Position), moveInterpolation, tmpTime, schematic.GetDeltaTime, notifyChanged);
							notifyChanged = null;
						}
						if (setRotation)
						{
							moveAnimation = true;
							ComponentHelper.Get<RotatorComponent>(cells2[tmpIndex].GameObject).Rotation(rotationSettings, tmpTime, grid.GameObject.transform.eulerAngles + cells[tmpIndex].Rotation, schematic.GetDeltaTime, notifyChanged);
							notifyChanged = null;
						}
					}

					if (moveAnimation)
					{
						if (waitMove)
						{
							// CheckEnd is skipped here and called later through MoveEnded instead.
							continueWait = false;
						}
					}
					else
					{
						//No animation: Just swap
						swap.Swap();
					}
				}
				else if(GridAnimateType.Machine == animate)
				{
					if(machineStart.shareVariables && machineStoreCells)
					{
						string key = machineCellKey.GetValue(schematic);
						string key2 = machineCellKey2.GetValue(schematic);

						List<VariableHandler> list = machineVariableOrigin.GetHandlers(schematic);
						for (int i = 0; i < list.Count; i++)
						{
							// Stores each cell's X, Y and Z as a Vector3 in every handler, cell 1
							// under the first key and cell 2 under the second.
							machineVariableOrigin.ChangeVector3(schematic, list[i], key, new Vector3(cells[tmpIndex].X, cells[tmpIndex].Y, cells[tmpIndex].Z), Vector3Operator.Set, false);
							machineVariableOrigin.ChangeVector3(schematic, list[i], key2, new Vector3(cells2[tmpIndex].X, cells2[tmpIndex].Y, cells2[tmpIndex].Z), Vector3Operator.Set, false);
						}
						// Returns the handler list to the pool after use.
						Maki.Pooling.VariableHandlerLists.Add(list);
					}
					if (machineStart.IsMulti)
					{
						// Started with no starter, so the node does not wait for the machine and
						// CheckEnd runs right after.
						machineStart.Start(schematic, null, cells[tmpIndex].GameObject, cells2[tmpIndex].GameObject, swap.Swap);
					}
					else
					{
						continueWait = false;
						// This node is the starter, so the machine's end calls ExecutionEnded,
						// which takes over the CheckEnd call skipped here.
						machineStart.Start(schematic, this, cells[tmpIndex].GameObject, cells2[tmpIndex].GameObject, swap.Swap);
					}
				}
			}
			else
			{
				index++;
			}

			//Check for end
			if (continueWait)
			{
				CheckEnd(waitTime);
			}
		}


		/// <summary>
		/// Check if a new cell needs to be moved. (Or swap finished).
		/// </summary>
		/// <param name="waitTime">The time to wait before continuing.</param>
		private void CheckEnd(float waitTime)
		{
			if(schematic != null)
			{
				//Check if more cells have to be used
				if(index < maxIndex)
				{
					//Start wait or continue
					if(waitTime > 0)
					{
						// Hands the node back to the schematic with the delay; at zero delay
						// Continue is called directly, so all pairs run in one call chain.
						schematic.StartContinue(waitTime, this);
					}
					else
					{
						Continue(schematic);
					}
				}
				else
				{
					//If wait between cells, means all cells were swapped -> Finish this node
					if(waitBetween)
					{
						// All pairs are handled, so the next node starts only now.
						schematic.NodeFinished(next);
					}
					//Else wait until all game objects are finished moving. Node is already finished and next node started.
					else
					{
						// The next node already started in Execute; only the lock that keeps this
						// node running is released.
						schematic.RemoveLockNode(this);
					}
				}
			}
		}
		/// <summary>
		/// Called through the movement callback when waiting for the move; uses the time between
		/// only when waiting between cells.
		/// </summary>
		public void MoveEnded()
		{
			CheckEnd(waitBetween ? tmpTimeBetween : 0);
		}
		/// <summary>
		/// Called when a machine started with this node as starter ends; the starting object is not
		/// used.
		/// </summary>
		public void ExecutionEnded(GameObject startingObject)
		{
			CheckEnd(waitBetween ? tmpTimeBetween : 0);
		}

		/// <summary>
		/// Required by the execution starter contract; the node has no scene object, so GameObject
		/// returns null and Enabled is always true.
		/// </summary>
		public void DontDestroy()
		{

		}

		public GameObject GameObject
		{
			get
			{
				return null;
			}
		}
		public bool Enabled
		{
			get
			{
				return true;
			}
		}
		#endregion

		#region Editor
		public override string GetNodeDetails()
		{
			// Shows both grid index settings as the node's summary in the editor.
			return gridIndex.ToString() + " - " + gridIndex2.ToString();
		}
		#endregion
		
		#region Color
		public override Color EditorColor
		{
			get
			{
				// Uses the shared editor color for game object nodes.
				return Maki.EditorSettings.gameObjectNodeColor;
			}
		}
		#endregion
	}
}
