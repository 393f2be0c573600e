/*
 * Looks up a grid by its evaluated key and returns its length on each axis as a vector.
 */
using System;
using UnityEngine;

namespace Makinom.Formulas
{
	/// <summary>
	/// Vector3 grid size type.
	/// </summary>
	[EditorSettingInfo("Grid Size", "The size of a grid.", "", listName = "Game Object/Grid Size")]
	public class FormulaVector3_GridSizeType : FormulaVector3_BaseType
	{
		/// <summary>
		/// The key used to store the grid.
		/// </summary>
		[EditorHelp("Grid Key", "The key used to store the grid.\nYou can store multiple grids by using different keys.", "")]
		public FormulaString gridKey = new FormulaString();

		/// <summary>
		/// Gets the value.
		/// </summary>
		public override Vector3 GetValue(FormulaCall call)
		{
			// The key formula is evaluated against this call before the lookup.
			GameObjectGrid grid = Maki.Game.GetGrid(this.gridKey.GetValue(call));
			if (grid != null)
			{
				// The lengths are cell counts per axis, e.g. a grid of 4 by 1 by 3 cells gives (4,
				// 1, 3), which is one more than the max index on each axis.
				return new Vector3(grid.LengthX, grid.LengthY, grid.LengthZ);
			}
			// If no grid is stored under the key, the result is Vector3.zero.
			return Vector3.zero;
		}
		
		#region ToString
		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		public override string ToString()
		{
			return "Grid Size(" + this.gridKey.ToString() + ")";
		}
		#endregion
	}
}
