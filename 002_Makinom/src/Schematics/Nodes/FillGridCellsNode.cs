/*
 * Spawns a prefab instance into each selected grid cell, one cell per step. It can wait a set time
 * between cells. Execute picks the grid and its cells and processes the first cell. Continue
 * handles each later cell, either by calling itself directly or, with a delay, through the
 * schematic's StartContinue callback. The cursor, grid and cell list live in fields, so they
 * persist between delayed steps.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
	/// <summary>
	/// Node: FillGridCells
	/// </summary>
	[EditorHelp("Fill Grid Cells", "Fills grid cells with prefab instances.", "")]
	[NodeInfo("Game Object/Grid")]
	public class FillGridCellsNode : BaseSchematicNode
	{
		[EditorHelp("Prefab", "Select the prefab that will be spawned.\nEach prefab can optionally keep track of it's spawned instances - the first spawned instance will have ID 0, the second ID 1, etc.\nYou can use spawned prefabs individually or all at once in other nodes.", "")]
		[EditorInfo(isTabPopup = true, tabPopupID = 2)]
		public int id = 0;

		[EditorHelp("Keep Reference", "The prefab will keep track of the spawned instance.\nThe spawned instance can be used in later nodes using it's 'Spawned Prefab ID', the first spawned instance will have ID 0, the second ID 1, etc.", "")]
		public bool keepReference = true;

		[EditorHelp("Fill Mode", "Select the fill mode:\n- All: All used cells will be filled.\n- Empty: Only empty cells will be filled.\n- Assigned: Only assigned cells will be filled (i.e. cells that already have a game object).\nBlocked cells will not be filled.", "")]
		[EditorInfo(separator = true)] 
		public GridCellMode fillMode = GridCellMode.All;

		[EditorHelp("Mount", "The spawned prefab instances will be mounted to the grid's root game object.", "")]
		public bool mount = true;

		[EditorHelp("Destroy", "Destroy game objects that are currently assigned to grid cells that will be filled.\nIf disabled, the grid objects will be unmounted (if mounted to the grid's root object) and not destroyed.", "")]
		public bool destroy = true;

		[EditorHelp("Time Between (s)", "The time in seconds between filling two cells.\nOnly used if greater than 0 and more than one cell will be used.", "")]
		[EditorInfo(separator = true)]
		public SchematicFloat timeBetweenValue = new SchematicFloat();

		[EditorHelp("Wait Between", "Wait for all cells to be filled before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
		public bool waitBetween = true;

		[EditorInfo("Grid Settings", "Settings for the grids cells that will be used.", "", endFoldout = true)]
		public SchematicGridIndex gridIndex = new SchematicGridIndex();

		/// <summary>
		/// Cursor into cells that Continue advances; Execute resets it, because the same node
		/// instance can run again.
		/// </summary>
		private int index = 0;

		/// <summary>
		/// Delay resolved once per execution, so a variable that changes mid-run does not alter the
		/// spacing.
		/// </summary>
		private float tmpTimeBetween = 0;
		private GameObjectGrid grid;
		private List<GridCell> cells;

		/// <summary>
		/// Turns a stored plain float "timeBetween" into a SchematicFloat, so data holding a number
		/// for this setting still loads.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if (data.Contains<float>("timeBetween"))
			{
				float f = 0;
				data.Get<float>("timeBetween", ref f);
				timeBetweenValue = new SchematicFloat(f);
			}

			return;
		}

		public override void Execute(Schematic schematic)
		{
			index = 0;
			grid = gridIndex.GetGrid(schematic);
			cells = gridIndex.GetCells(grid, schematic);

			if (cells.Count > 0)
			{
				// Resolved only when at least one cell exists, since an empty selection finishes
				// at once.
				tmpTimeBetween = timeBetweenValue.GetValue(schematic);
				Continue(schematic);

				// Without waiting, the next node starts after the first call returns. With no
				// delay, every cell has already been filled by then, because Continue recurses
				// synchronously.
				if (!waitBetween) { schematic.NodeFinished(next); }
			}
			else { schematic.NodeFinished(next); }

			return;
		}

		public override void Continue(Schematic schematic)
		{
			// Null cells, blocked cells and cells not matching fillMode are skipped, but the
			// cursor still advances past them.
			if (cells[index] != null && !cells[index].Blocked && cells[index].IsMode(fillMode))
			{
				if (cells[index].GameObject != null)
                {
					// Without destroy, the old object is only detached, and only if its parent is
					// the grid root; objects parented elsewhere keep their parent.
					if (destroy) { UnityWrapper.Destroy(cells[index].GameObject); }
					else if (cells[index].GameObject.transform.parent == grid.GameObject.transform) { cells[index].GameObject.transform.SetParent(null); }
				}

				// The cell's local position is turned into world space by the grid root's
				// transform. The rotation is the root's Euler angles plus the cell's own offset.
				cells[index].GameObject = schematic.SpawnPrefab(id, grid.GameObject.transform.TransformPoint(cells[index].Position), grid.GameObject.transform.eulerAngles + cells[index].Rotation, keepReference);

				if (mount) { cells[index].GameObject.transform.SetParent(grid.GameObject.transform); }
            }

			index++;

			if (index < cells.Count)
			{
				// With a delay of 0.5 s and 3 cells, the first cell is filled at once and the next
				// two at 0.5 s intervals. With 0 they are all filled in one recursive call chain.
				if (tmpTimeBetween > 0) { schematic.StartContinue(tmpTimeBetween, this); }
				else { Continue(schematic); }
			}
			else
			{
				// Finishing here only when waiting avoids calling NodeFinished twice, because
				// Execute already did so when not waiting.
				if (waitBetween) { schematic.NodeFinished(next); }
			}

			return;
		}

		public override string GetNodeDetails()
		{
			return gridIndex.ToString() + ": Prefab " + id.ToString();
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}
	}
}
