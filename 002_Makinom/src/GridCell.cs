/*
 * One cell of a game object grid: its integer index in the grid, its position and rotation in the
 * grid's local space, the game object assigned to it and the blocked and hidden flags. A hidden
 * cell keeps its game object inactive; assigning an object to a hidden cell deactivates it, and
 * unhiding the cell activates it again.
 */
using UnityEngine;

namespace Makinom
{
	public class GridCell
	{
		private int x = 0;

		private int y = 0;

		private int z = 0;

		private Vector3 position = Vector3.zero;

		private Vector3 rotation = Vector3.zero;

		private GameObject gameObject;

		private bool blocked = false;

		private bool hidden = false;

		public GridCell(int x, int y, int z, Vector3 position, Vector3 rotation)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.position = position;
			this.rotation = rotation;
		}

		/// <summary>
		/// A copy with the same index, position, rotation, flags and game object reference; used
		/// by grid copies that test moves without touching the real grid.
		/// </summary>
		public GridCell GetCopy()
		{
			GridCell copy = new GridCell(x, y, z, position, rotation);
			copy.gameObject = gameObject;
			copy.blocked = blocked;
			copy.hidden = hidden;
			return copy;
		}

		public int X
		{
			get { return x; }
		}

		public int Y
		{
			get { return y; }
		}

		public int Z
		{
			get { return z; }
		}

		/// <summary>
		/// The cell's position in the grid's local space, i.e. the index multiplied by the grid's
		/// cell position; grid.GameObject.transform.TransformPoint gives the world position.
		/// </summary>
		public Vector3 Position
		{
			get { return position; }
		}

		/// <summary>
		/// The cell's rotation (euler angles), added to the grid's world rotation.
		/// </summary>
		public Vector3 Rotation
		{
			get { return rotation; }
		}

		public GameObject GameObject
		{
			get { return gameObject; }
			set
			{
				gameObject = value;
				if (hidden && gameObject != null)
				{
					gameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// A blocked cell is neither filled, set, removed nor moved by the grid nodes.
		/// </summary>
		public bool Blocked
		{
			get { return blocked; }
			set { blocked = value; }
		}

		public bool Hidden
		{
			get { return hidden; }
			set
			{
				if (hidden != value)
				{
					hidden = value;
					if (gameObject != null)
					{
						gameObject.SetActive(!hidden);
					}
				}
			}
		}

		/// <summary>
		/// Empty cells have no game object, assigned cells have one, All matches every cell.
		/// </summary>
		public bool IsMode(GridCellMode mode)
		{
			return GridCellMode.All == mode ||
				(GridCellMode.Empty == mode && gameObject == null) ||
				(GridCellMode.Assigned == mode && gameObject != null);
		}

		/// <summary>
		/// Takes the game object away from the cell: destroys it, or unmounts it when it's mounted
		/// to the grid's root object.
		/// </summary>
		public void ClearObject(GameObject root, bool destroy)
		{
			if (gameObject != null)
			{
				if (destroy)
				{
					UnityWrapper.Destroy(gameObject);
				}
				else if (root != null && gameObject.transform.parent == root.transform)
				{
					gameObject.transform.SetParent(null);
				}
			}
			gameObject = null;
		}

		public override string ToString()
		{
			return "(" + x + ", " + y + ", " + z + ")";
		}
	}
}
