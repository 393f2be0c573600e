/*
 * Finds a grid and a cell through gridIndex and returns that cell's position converted into world
 * space.
 */
using System;
using UnityEngine;

namespace Makinom.Formulas
{
	/// <summary>
	/// Vector3 grid cell position type.
	/// </summary>
	[EditorSettingInfo("Grid Cell Position", "The position of a grid cell in world space.", "", listName = "Game Object/Grid Cell Position")]
	public class FormulaVector3_GridCellPositionType : FormulaVector3_BaseType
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
				// Only one cell is read, the one that GetFirstCell returns.
				GridCell cell = this.gridIndex.GetFirstCell(grid, call);
				if (cell != null)
				{
					// TransformPoint applies the grid object's position, rotation and scale to the
					// cell position, e.g. a cell at (1, 0, 0) in a grid object at (5, 0, 0) with
					// no rotation and unit scale gives (6, 0, 0).
					return grid.GameObject.transform.TransformPoint(cell.Position);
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
			return "Grid Cell Position(" + this.gridIndex.ToString() + ")";
		}
		#endregion
	}
}
