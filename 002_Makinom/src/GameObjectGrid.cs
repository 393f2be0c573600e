/*
 * A three-dimensional grid of cells that game objects are assigned to, stored by key in the game
 * handler (Maki.Game.SetGrid). The grid has a root game object at the grid's position and
 * rotation; a cell's position is its index multiplied by the cell position, in the root's local
 * space. The size per axis is at least 1, e.g. 10x5x1 holds indexes 0-9, 0-4 and 0. Cells can be
 * looked up by index, looped around an axis, resized, copied for move tests and removed again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Makinom
{
	public class GameObjectGrid
	{
		private string key = "";

		private GameObject gameObject;

		private Vector3 cellPosition = Vector3.one;

		private GridCell[,,] cells;

		/// <summary>
		/// Creates the grid and its root game object (named after the key).
		/// </summary>
		public GameObjectGrid(string key, int x, int y, int z, Vector3 position, Vector3 rotation, Vector3 cellPosition)
		{
			this.key = key;
			this.cellPosition = cellPosition;
			gameObject = new GameObject("_Grid_" + key);
			gameObject.transform.SetPositionAndRotation(position, Quaternion.Euler(rotation));
			cells = new GridCell[Mathf.Max(1, x), Mathf.Max(1, y), Mathf.Max(1, z)];
			FillCells(null);
		}

		/// <summary>
		/// Copy constructor: the same root object and cell copies (game object references are
		/// shared, the cells are not).
		/// </summary>
		private GameObjectGrid(GameObjectGrid source)
		{
			key = source.key;
			gameObject = source.gameObject;
			cellPosition = source.cellPosition;
			cells = new GridCell[source.cells.GetLength(0), source.cells.GetLength(1), source.cells.GetLength(2)];
			for (int ix = 0; ix < cells.GetLength(0); ix++)
			{
				for (int iy = 0; iy < cells.GetLength(1); iy++)
				{
					for (int iz = 0; iz < cells.GetLength(2); iz++)
					{
						cells[ix, iy, iz] = source.cells[ix, iy, iz].GetCopy();
					}
				}
			}
		}

		/// <summary>
		/// Creates the cells missing in the array, taking over the cells of an old array where the
		/// index exists in both.
		/// </summary>
		private void FillCells(GridCell[,,] old)
		{
			for (int ix = 0; ix < cells.GetLength(0); ix++)
			{
				for (int iy = 0; iy < cells.GetLength(1); iy++)
				{
					for (int iz = 0; iz < cells.GetLength(2); iz++)
					{
						if (old != null && ix < old.GetLength(0) && iy < old.GetLength(1) && iz < old.GetLength(2))
						{
							cells[ix, iy, iz] = old[ix, iy, iz];
						}
						else
						{
							cells[ix, iy, iz] = new GridCell(ix, iy, iz,
								new Vector3(ix * cellPosition.x, iy * cellPosition.y, iz * cellPosition.z),
								Vector3.zero);
						}
					}
				}
			}
		}

		public string Key
		{
			get { return key; }
		}

		/// <summary>
		/// The grid's root game object.
		/// </summary>
		public GameObject GameObject
		{
			get { return gameObject; }
		}

		/// <summary>
		/// Number of cells on the X axis.
		/// </summary>
		public float LengthX
		{
			get { return cells.GetLength(0); }
		}

		public float LengthY
		{
			get { return cells.GetLength(1); }
		}

		public float LengthZ
		{
			get { return cells.GetLength(2); }
		}

		/// <summary>
		/// The cell at the index, or null when the index is outside the grid.
		/// </summary>
		public GridCell Get(int x, int y, int z)
		{
			if (x >= 0 && x < cells.GetLength(0) &&
				y >= 0 && y < cells.GetLength(1) &&
				z >= 0 && z < cells.GetLength(2))
			{
				return cells[x, y, z];
			}
			return null;
		}

		/// <summary>
		/// Adds every cell whose index passes the check to the list (all cells if check is null),
		/// in X, then Y, then Z order.
		/// </summary>
		public void GetCells(List<GridCell> list, CheckGridIndex check)
		{
			for (int iz = 0; iz < cells.GetLength(2); iz++)
			{
				for (int iy = 0; iy < cells.GetLength(1); iy++)
				{
					for (int ix = 0; ix < cells.GetLength(0); ix++)
					{
						if (check == null || check(ix, iy, iz))
						{
							list.Add(cells[ix, iy, iz]);
						}
					}
				}
			}
		}

		/// <summary>
		/// Adds the cells inside the area between the two corners (indexes taken as integers, in
		/// any order) to the list, or, if inside is false, the cells outside of it.
		/// </summary>
		public void GetAreaCells(List<GridCell> list, Vector3 start, Vector3 end, bool inside)
		{
			int minX = Mathf.Min((int)start.x, (int)end.x);
			int minY = Mathf.Min((int)start.y, (int)end.y);
			int minZ = Mathf.Min((int)start.z, (int)end.z);
			int maxX = Mathf.Max((int)start.x, (int)end.x);
			int maxY = Mathf.Max((int)start.y, (int)end.y);
			int maxZ = Mathf.Max((int)start.z, (int)end.z);
			GetCells(list, (x, y, z) => inside == (x >= minX && x <= maxX &&
				y >= minY && y <= maxY &&
				z >= minZ && z <= maxZ));
		}

		/// <summary>
		/// Wraps an index around the axis: below 0 restarts at the highest index, above the
		/// highest index restarts at 0 (e.g. -1 on a 10 cell axis becomes 9, 10 becomes 0).
		/// </summary>
		public void LoopX(ref int x)
		{
			x = Loop(x, cells.GetLength(0));
		}

		public void LoopY(ref int y)
		{
			y = Loop(y, cells.GetLength(1));
		}

		public void LoopZ(ref int z)
		{
			z = Loop(z, cells.GetLength(2));
		}

		private static int Loop(int index, int length)
		{
			index %= length;
			if (index < 0)
			{
				index += length;
			}
			return index;
		}

		/// <summary>
		/// The index of the first cell holding one of the game objects, or (-1, -1, -1) if none
		/// of them is assigned to a cell.
		/// </summary>
		public Vector3 GetObjectIndex(List<GameObject> list)
		{
			if (list != null)
			{
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i] != null)
					{
						for (int ix = 0; ix < cells.GetLength(0); ix++)
						{
							for (int iy = 0; iy < cells.GetLength(1); iy++)
							{
								for (int iz = 0; iz < cells.GetLength(2); iz++)
								{
									if (cells[ix, iy, iz].GameObject == list[i])
									{
										return new Vector3(ix, iy, iz);
									}
								}
							}
						}
					}
				}
			}
			return new Vector3(-1, -1, -1);
		}

		/// <summary>
		/// A copy of the grid with copied cells, used to test moves without changing this grid.
		/// </summary>
		public GameObjectGrid GetCopy()
		{
			return new GameObjectGrid(this);
		}

		/// <summary>
		/// Changes the number of cells per axis (at least 1). Cells whose index still exists keep
		/// their game object and flags; the game objects of removed cells are destroyed or
		/// unmounted from the root object.
		/// </summary>
		public void ChangeSize(int x, int y, int z, bool destroyCells)
		{
			x = Mathf.Max(1, x);
			y = Mathf.Max(1, y);
			z = Mathf.Max(1, z);
			GridCell[,,] old = cells;
			for (int ix = 0; ix < old.GetLength(0); ix++)
			{
				for (int iy = 0; iy < old.GetLength(1); iy++)
				{
					for (int iz = 0; iz < old.GetLength(2); iz++)
					{
						if (ix >= x || iy >= y || iz >= z)
						{
							old[ix, iy, iz].ClearObject(gameObject, destroyCells);
						}
					}
				}
			}
			cells = new GridCell[x, y, z];
			FillCells(old);
		}

		/// <summary>
		/// Removes all cells' game objects (destroyed or unmounted) and destroys the root object.
		/// </summary>
		public void Destroy(bool destroyCells)
		{
			for (int ix = 0; ix < cells.GetLength(0); ix++)
			{
				for (int iy = 0; iy < cells.GetLength(1); iy++)
				{
					for (int iz = 0; iz < cells.GetLength(2); iz++)
					{
						cells[ix, iy, iz].ClearObject(gameObject, destroyCells);
					}
				}
			}
			if (gameObject != null)
			{
				UnityWrapper.Destroy(gameObject);
				gameObject = null;
			}
		}
	}
}
