/*
 * Finds a grid and a cell through gridIndex and returns a world-space rotation in Euler angles,
 * combining the grid object's rotation with the cell's rotation.
 */
using System;
using UnityEngine;

namespace Makinom.Formulas
{
	/// <summary>
	/// Vector3 grid cell rotation type.
	/// </summary>
	[EditorSettingInfo("Grid Cell Rotation", "The rotation of a grid cell in world space.", "", listName = "Game Object/Grid Cell Rotation")]
	public class FormulaVector3_GridCellRotationType : FormulaVector3_BaseType
	{
		/// <summary>
		/// Gets or sets the grid index.
		/// </summary>
		public FormulaGridIndex gridIndex = new FormulaGridIndex();

		/// <summary>
		/// Gets the value.
		/// </summary>
		public override Vector3 GetValue(FormulaCall call)
		{
			GameObjectGrid grid = this.gridIndex.GetGrid(call);
			if (grid != null)
			{
				GridCell cell = this.gridIndex.GetFirstCell(grid, call);
				if (cell != null)
				{
					// The angles are summed axis by axis rather than combined as quaternions, e.g.
					// grid (0, 90, 0) plus cell (0, 45, 0) gives (0, 135, 0); sums above 360 are
					// not wrapped.
					return grid.GameObject.transform.eulerAngles + cell.Rotation;
				}
			}
			// A missing grid or a missing cell yields Vector3.zero.
			return Vector3.zero;
		}
		
		#region ToString
		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		public override string ToString()
		{
			return "Grid Cell Rotation(" + this.gridIndex.ToString() + ")";
		}
		#endregion
	}
}
