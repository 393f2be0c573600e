/*
 * Assigns one chosen game object to each selected grid cell. For each cell it can move and rotate
 * the object to the cell and parent it to the grid root. Execute resolves the object and the cells
 * and handles the first cell. Continue handles the rest in order, either directly or after a
 * delay, with the object, grid and cursor kept in fields between steps.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Makinom.Schematics.Nodes
{
	/// <summary>
	/// Node: SetGridCell
	/// </summary>
	[EditorHelp("Set Grid Cell", "Assigns game objects to grid cells.", "")]
	[NodeInfo("Game Object/Grid")]
	public class SetGridCellNode : BaseSchematicNode
	{
		[EditorInfo(titleLabel = "Game Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Set Position", "Set the position of the game object to the grid cell's position.", "")]
		public bool setPosition = true;

		[EditorHelp("Set Rotation", "Set the rotation of the game object to the grid cell's rotation.", "")]
		public bool setRotation = true;

		[EditorHelp("Mount", "Mount the game object to the grid's root object.", "")]
		public bool mount = true;

		[EditorHelp("Destroy Current", "Destroy the current game object assigned to the grid cell.\nIf disabled, the grid objects will be unmounted (if mounted to the grid's root object) and not destroyed.", "")]
		public bool destroy = true;

		[EditorHelp("Time Between (s)", "The time in seconds between setting two cells.\nOnly used if greater than 0 and more than one cell will be used.", "")]
		[EditorInfo(separator = true)]
		public SchematicFloat timeBetweenValue = new SchematicFloat();

		[EditorHelp("Wait Between", "Wait for all cells to be set before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
		public bool waitBetween = true;

		[EditorInfo("Grid Settings", "Settings for the grids cells that will be used.", "", endFoldout = true)]
		public SchematicGridIndex gridIndex = new SchematicGridIndex();

		private int index = 0;

		private float tmpTimeBetween = 0;
		private GameObjectGrid grid;
		private List<GridCell> cells;
		/// <summary>
		/// Resolved once in Execute and reused by every delayed Continue call, so all cells receive
		/// the same object.
		/// </summary>
		private GameObject gameObject;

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
			// Without an object the grid is not even looked up and the node finishes at once.
			gameObject = usedObject.GetObject(schematic);

			if (gameObject != null)
			{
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
			}
			else { schematic.NodeFinished(next); }
			
			return;
		}

		public override void Continue(Schematic schematic)
		{
			// Unlike filling, there is no mode filter here; every non-blocked cell is overwritten.
			if (cells[index] != null && !cells[index].Blocked)
			{
				if (cells[index].GameObject != null)
				{
					// The cell's previous object is destroyed or, if parented to the grid root,
					// detached before the new one takes its place.
					if (destroy) { UnityWrapper.Destroy(cells[index].GameObject); }
					else if (cells[index].GameObject.transform.parent == grid.GameObject.transform) { cells[index].GameObject.transform.SetParent(null); }
				}

				// Because one object is used for every cell, with 3 selected cells all three
				// reference it. It ends up at the last cell's position and rotation.
				cells[index].GameObject = gameObject;

				// When both are set, one combined call applies the world position from the grid
				// root and the root's angles plus the cell rotation.
				if (setPosition && setRotation) { gameObject.transform.SetPositionAndRotation(grid.GameObject.transform.TransformPoint(cells[index].Position), Quaternion.Euler(grid.GameObject.transform.eulerAngles + cells[index].Rotation)); }
				else
                {
					if (setPosition) { gameObject.transform.position = grid.GameObject.transform.TransformPoint(cells[index].Position); }
					if (setRotation) { gameObject.transform.eulerAngles = grid.GameObject.transform.eulerAngles + cells[index].Rotation; }
				}

				// Parenting comes after positioning, and SetParent keeps the world transform by
				// default, so the placement just set is kept.
				if (mount) { gameObject.transform.SetParent(grid.GameObject.transform); }
			}
			
			index++;

			if (index < cells.Count)
			{
				// A positive delay spaces the remaining cells by that many seconds; otherwise they
				// are all set within the same call.
				if (tmpTimeBetween > 0) { schematic.StartContinue(tmpTimeBetween, this); }
				else { Continue(schematic); }
			}
			else
			{
				if (waitBetween) { schematic.NodeFinished(next); }
			}

			return;
		}

		public override string GetNodeDetails()
		{
			return gridIndex.ToString() + ": " + usedObject.ToString();
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}
	}
}
