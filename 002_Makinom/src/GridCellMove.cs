/*
 * Moves the game object of one grid cell to another cell of the same grid. The target's current
 * game object is destroyed or unmounted (from the grid's root object), the moving object is
 * assigned to the target, the source cell is emptied, and the object is placed on the target
 * cell's position and rotation and mounted to the root as set. Move does it all at once; Set
 * reassigns the cells at once and places the object after the time of a move animation.
 */
using System.Collections;
using UnityEngine;

namespace Makinom
{
	public class GridCellMove
	{
		private GameObjectGrid grid;

		private GridCell cell;

		private GridCell target;

		private bool setPosition = true;

		private bool setRotation = true;

		private bool mount = true;

		private bool destroy = true;

		/// <summary>
		/// Set after the cells were reassigned, so a later Move only places the object.
		/// </summary>
		private bool assigned = false;

		private GameObject moving;

		public GridCellMove(GameObjectGrid grid, GridCell cell, GridCell target, bool setPosition, bool setRotation, bool mount, bool destroy)
		{
			this.grid = grid;
			this.cell = cell;
			this.target = target;
			this.setPosition = setPosition;
			this.setRotation = setRotation;
			this.mount = mount;
			this.destroy = destroy;
		}

		/// <summary>
		/// Moves the game object to the target cell now (also used as the end call of machines
		/// that animate the move).
		/// </summary>
		public void Move()
		{
			Assign();
			Place();
		}

		/// <summary>
		/// Reassigns the cells now and places the game object after the time, i.e. when the
		/// interpolated movement has ended.
		/// </summary>
		public void Set(float time)
		{
			Assign();
			if (time > 0)
			{
				Maki.StartCoroutine(PlaceAfter(time));
			}
			else
			{
				Place();
			}
		}

		private IEnumerator PlaceAfter(float time)
		{
			yield return new WaitForSeconds(time);
			// the object may have been moved on by a later move in the meantime
			if (target.GameObject == moving)
			{
				Place();
			}
		}

		private void Assign()
		{
			if (!assigned)
			{
				assigned = true;
				moving = cell.GameObject;
				if (target.GameObject != moving)
				{
					target.ClearObject(grid.GameObject, destroy);
				}
				if (moving != null && cell.Hidden && !target.Hidden)
				{
					moving.SetActive(true);
				}
				cell.GameObject = null;
				target.GameObject = moving;
			}
		}

		private void Place()
		{
			if (moving != null && grid.GameObject != null)
			{
				Transform root = grid.GameObject.transform;
				if (setPosition)
				{
					moving.transform.position = root.TransformPoint(target.Position);
				}
				if (setRotation)
				{
					moving.transform.eulerAngles = root.eulerAngles + target.Rotation;
				}
				if (mount)
				{
					moving.transform.SetParent(root);
				}
			}
		}
	}
}
