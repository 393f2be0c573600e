/*
 * Swaps the game objects of two grid cells, of the same or of two different grids. Each object is
 * placed on its new cell's position and rotation and mounted to that grid's root object as set.
 * Swap runs once; calling it again (e.g. from several end notifications) does nothing.
 */
using UnityEngine;

namespace Makinom
{
	public class GridCellSwap
	{
		private GameObjectGrid grid;

		private GridCell cell;

		private GameObjectGrid grid2;

		private GridCell cell2;

		private bool setPosition = true;

		private bool setRotation = true;

		private bool mount = true;

		private bool swapped = false;

		public GridCellSwap(GameObjectGrid grid, GridCell cell, GameObjectGrid grid2, GridCell cell2, bool setPosition, bool setRotation, bool mount)
		{
			this.grid = grid;
			this.cell = cell;
			this.grid2 = grid2;
			this.cell2 = cell2;
			this.setPosition = setPosition;
			this.setRotation = setRotation;
			this.mount = mount;
		}

		public void Swap()
		{
			if (!swapped)
			{
				swapped = true;
				GameObject object1 = cell.GameObject;
				GameObject object2 = cell2.GameObject;
				// unhidden first, so that the hidden state of the new cell is applied
				if (object1 != null && cell.Hidden)
				{
					object1.SetActive(true);
				}
				if (object2 != null && cell2.Hidden)
				{
					object2.SetActive(true);
				}
				cell.GameObject = object2;
				cell2.GameObject = object1;
				Place(object1, grid2, cell2);
				Place(object2, grid, cell);
			}
		}

		private void Place(GameObject moving, GameObjectGrid toGrid, GridCell toCell)
		{
			if (moving != null && toGrid.GameObject != null)
			{
				Transform root = toGrid.GameObject.transform;
				if (setPosition)
				{
					moving.transform.position = root.TransformPoint(toCell.Position);
				}
				if (setRotation)
				{
					moving.transform.eulerAngles = root.eulerAngles + toCell.Rotation;
				}
				if (mount)
				{
					moving.transform.SetParent(root);
				}
				else if (moving.transform.parent != null &&
					((grid.GameObject != null && moving.transform.parent == grid.GameObject.transform) ||
					(grid2.GameObject != null && moving.transform.parent == grid2.GameObject.transform)))
				{
					// not mounted to the new grid: leave the old grid's root
					moving.transform.SetParent(null);
				}
			}
		}
	}
}
