/*
 * Looks up a grid by its evaluated key and returns the highest cell index on each axis.
 */
using System;
using UnityEngine;

namespace Makinom.Formulas
{
	/// <summary>
	/// Vector3 grid max index type.
	/// </summary>
	[EditorSettingInfo("Grid Max Index", "The maximum (highest) index of a grid.", "", listName = "Game Object/Grid Max Index")]
	public class FormulaVector3_GridMaxIndexType : FormulaVector3_BaseType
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
			// The key formula is evaluated against this call, so a dynamic key can select a
			// different grid on each evaluation.
			GameObjectGrid grid = Maki.Game.GetGrid(this.gridKey.GetValue(call));
			if (grid != null)
			{
				// Indices start at 0, so the last index on each axis is its length minus one, e.g.
				// a 4 x 1 x 3 grid gives (3, 0, 2).
				return new Vector3(grid.LengthX - 1, grid.LengthY - 1, grid.LengthZ - 1);
			}
			// If no grid is stored under the key, the result is zero, the same as for a 1 x 1 x 1
			// grid.
			return Vector3.zero;
		}
		
		#region ToString
		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		public override string ToString()
		{
			return "Grid Max Index(" + this.gridKey.ToString() + ")";
		}
		#endregion
	}
}
