/*
 * Clears the game objects from a set of selected grid cells, one cell per step. Each object is
 * destroyed or detached, and the cells themselves stay in the grid. Execute collects the cells and
 * handles the first one. Continue walks through the rest, either directly or after the set delay,
 * using the cursor and the cached grid and cell list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
	/// <summary>
	/// Node: Remove GridCellNode
	/// </summary>
	[EditorHelp("Remove Grid Cell", "Removes the game objects of grid cells and optionally destroys them.", "")]
	[NodeInfo("Game Object/Grid")]
	public class RemoveGridCellNode : BaseSchematicNode
	{
		[EditorHelp("Destroy Cells", "Destroy the game objects of the grid cells.\nIf disabled, the grid objects will be unmounted (if mounted to the grid's root object) and not destroyed.", "")]
		public bool destroyCells = true;

		[EditorHelp("Time Between (s)", "The time in seconds between removing two cells.\nOnly used if greater than 0 and more than one cell will be used.", "")]
		public SchematicFloat timeBetweenValue = new SchematicFloat();

		[EditorHelp("Wait Between", "Wait for all cells to be removed before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
		public bool waitBetween = true;

		[EditorInfo("Grid Settings", "Settings for the grids cells that will be used.", "", endFoldout = true)]
		public SchematicGridIndex gridIndex = new SchematicGridIndex();

		/// <summary>
		/// Cursor shared by Execute and each delayed Continue call; Execute resets it so the node
		/// can be run again.
		/// </summary>
		private int index = 0;

		private float tmpTimeBetween = 0;
		private GameObjectGrid grid;
		private List<GridCell> cells;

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
			// The grid and its cells are fetched fresh on each execution, so changes made by
			// earlier nodes are seen.
			index = 0;
			grid = gridIndex.GetGrid(schematic);
			cells = gridIndex.GetCells(grid, schematic);

			if (cells.Count > 0)
			{
				tmpTimeBetween = timeBetweenValue.GetValue(schematic);
				Continue(schematic);

				if (!waitBetween) { schematic.NodeFinished(next); }
			}
			else { schematic.NodeFinished(next); }
			
			return;
		}

		public override void Continue(Schematic schematic)
		{
			// Blocked cells and cells with no object are left untouched but still counted toward
			// the cursor.
			if (cells[index] != null && !cells[index].Blocked && cells[index].GameObject != null)
            {
				if (destroyCells) { UnityWrapper.Destroy(cells[index].GameObject); }
				else if (cells[index].GameObject.transform.parent == grid.GameObject.transform) { cells[index].GameObject.transform.SetParent(null); }
				// The reference is cleared in both cases, so the cell counts as empty afterwards.
				cells[index].GameObject = null;
			}

			index++;

			if (index < cells.Count)
			{
				// A positive delay hands the next step to the schematic's timer. Otherwise the
				// next cell is handled right away through recursion.
				if (tmpTimeBetween > 0) { schematic.StartContinue(tmpTimeBetween, this); }
				else { Continue(schematic); }
			}
			else
			{
				// This is the only finish when waiting; when not waiting, Execute has already
				// advanced the schematic.
				if (waitBetween) { schematic.NodeFinished(next); }
			}

			return;
		}

		public override string GetNodeDetails()
		{
			return gridIndex.ToString() + (destroyCells ? ": Destroy" : "");
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}
	}
}
