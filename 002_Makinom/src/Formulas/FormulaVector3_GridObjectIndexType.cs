/*
 * Looks up a grid by its evaluated key, then asks that grid for the cell index that matches the
 * objects picked by usedObject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Formulas
{
	/// <summary>
	/// Vector3 grid object index type.
	/// </summary>
	[EditorSettingInfo("Grid Object Index", "The index of a grid cell assigned with a defined game object (if not found X=-1, Y=-1, Z=-1).", "", listName = "Game Object/Grid Object Index")]
	public class FormulaVector3_GridObjectIndexType : FormulaVector3_BaseType
	{
		/// <summary>
		/// The key used to store the grid.
		/// </summary>
		[EditorHelp("Grid Key", "The key used to store the grid.\nYou can store multiple grids by using different keys.", "")]
		public FormulaString gridKey = new FormulaString();
		
		/// <summary>
		/// Gets or sets the used object.
		/// </summary>
		public FormulaObjectSelection usedObject = new FormulaObjectSelection();
		
		/// <summary>
		/// Gets the value.
		/// </summary>
		public override Vector3 GetValue(FormulaCall call)
		{
			GameObjectGrid grid = Maki.Game.GetGrid(this.gridKey.GetValue(call));
			if (grid != null)
			{
				// Objects are only selected after the grid is found, so a missing grid does no
				// object lookup and takes no pooled list.
				List<GameObject> objects = this.usedObject.GetObjects(call);
				// The grid receives the whole list of objects and decides how they turn into one
				// index.
				Vector3 index = grid.GetObjectIndex(objects);
				// The list goes back to the pool before returning; the index is a Vector3 struct,
				// so it does not depend on the list.
				Maki.Pooling.GameObjectLists.Add(objects);
				return index;
			}
			// A missing grid returns the not-found index (-1, -1, -1) without selecting any objects.
			return new Vector3(-1, -1, -1);
		}
		
		#region ToString
		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		public override string ToString()
		{
			// Prints both the grid key and the object selection, since both decide the result.
			return "Grid Object Index(" + this.gridKey.ToString() + ", " + this.usedObject.ToString() + ")";
		}
		#endregion
	}
}
