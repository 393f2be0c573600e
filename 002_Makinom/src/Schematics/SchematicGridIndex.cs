/*
 * Selects cells of a grid stored by key in the game handler, inside schematics: the whole grid, a
 * single index, all cells within an area (from one index to another, both included) or all cells
 * outside of it. Indexes are read from schematic Vector3 values and turned into integer numbers.
 * The schematic twin of GridIndex, used by the grid nodes and object selections.
 */
using System.Collections.Generic;
using UnityEngine;
using Makinom.Schematics;

namespace Makinom
{
	public class SchematicGridIndex : BaseData
	{
		[EditorHelp("Grid Key", "The key used to store the grid.\nYou can store multiple grids by using different keys.", "")]
		public SchematicString gridKey = new SchematicString();

		[EditorHelp("Index Type", "Select which grid cells will be used:\n- Whole Grid: All cells of the grid.\n- Single Index: A single cell at a defined index.\n- Limited Area: All cells within a defined area.\n- Excluded Area: All cells outside of a defined area.", "")]
		[EditorInfo(separator = true)]
		public GridIndexType type = GridIndexType.SingleIndex;

		[EditorInfo(titleLabel = "Index", label = "The X, Y and Z index of the cell (converted to integer numbers).")]
		[EditorLayout("type", GridIndexType.SingleIndex, endCheckGroup = true, autoInit = true)]
		public SchematicVector3 index;

		[EditorInfo(titleLabel = "Area Start", label = "The lowest X, Y and Z index of the area.")]
		[EditorLayout(new string[] { "type", "type" }, new object[] { GridIndexType.LimitedArea, GridIndexType.ExcludedArea }, needed = Needed.One, autoInit = true)]
		public SchematicVector3 areaStart;

		[EditorInfo(titleLabel = "Area End", label = "The highest X, Y and Z index of the area.")]
		[EditorLayout(endCheckGroup = true, autoInit = true)]
		public SchematicVector3 areaEnd;

		public SchematicGridIndex()
		{
		}

		/// <summary>
		/// The grid stored under the key, or null.
		/// </summary>
		public GameObjectGrid GetGrid(Schematic schematic)
		{
			return Maki.Game.GetGrid(gridKey.GetValue(schematic));
		}

		/// <summary>
		/// The selected cells of the grid stored under the key (empty if there is no grid).
		/// </summary>
		public List<GridCell> GetCells(Schematic schematic)
		{
			return GetCells(GetGrid(schematic), schematic);
		}

		/// <summary>
		/// The selected cells of the grid (empty if the grid is null).
		/// </summary>
		public List<GridCell> GetCells(GameObjectGrid grid, Schematic schematic)
		{
			List<GridCell> list = new List<GridCell>();
			if (grid != null)
			{
				if (GridIndexType.WholeGrid == type)
				{
					grid.GetCells(list, null);
				}
				else if (GridIndexType.SingleIndex == type)
				{
					Vector3 value = index != null ? index.GetValue(schematic) : Vector3.zero;
					GridCell cell = grid.Get((int)value.x, (int)value.y, (int)value.z);
					if (cell != null)
					{
						list.Add(cell);
					}
				}
				else
				{
					Vector3 start = areaStart != null ? areaStart.GetValue(schematic) : Vector3.zero;
					Vector3 end = areaEnd != null ? areaEnd.GetValue(schematic) : Vector3.zero;
					grid.GetAreaCells(list, start, end, GridIndexType.LimitedArea == type);
				}
			}
			return list;
		}

		/// <summary>
		/// The first selected cell of the grid, or null.
		/// </summary>
		public GridCell GetFirstCell(GameObjectGrid grid, Schematic schematic)
		{
			List<GridCell> list = GetCells(grid, schematic);
			return list.Count > 0 ? list[0] : null;
		}

		/// <summary>
		/// The game object of the first selected cell that has one, or null.
		/// </summary>
		public GameObject GetFirstCellObject(Schematic schematic)
		{
			List<GridCell> list = GetCells(schematic);
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] != null && list[i].GameObject != null)
				{
					return list[i].GameObject;
				}
			}
			return null;
		}

		/// <summary>
		/// Adds the game objects of the selected cells to the list (creating it if null), without
		/// adding an object twice.
		/// </summary>
		public void GetCellObjects(ref List<GameObject> list, Schematic schematic)
		{
			if (list == null)
			{
				list = new List<GameObject>();
			}
			List<GridCell> cells = GetCells(schematic);
			for (int i = 0; i < cells.Count; i++)
			{
				if (cells[i] != null && cells[i].GameObject != null && !list.Contains(cells[i].GameObject))
				{
					list.Add(cells[i].GameObject);
				}
			}
		}

		/// <summary>
		/// Whether both select the same cells: the same index type, grid key and index settings.
		/// </summary>
		public bool Equals(SchematicGridIndex check)
		{
			if (check == null || type != check.type || !gridKey.Equals(check.gridKey))
			{
				return false;
			}
			if (GridIndexType.SingleIndex == type)
			{
				return SameValue(index, check.index);
			}
			else if (GridIndexType.LimitedArea == type || GridIndexType.ExcludedArea == type)
			{
				return SameValue(areaStart, check.areaStart) && SameValue(areaEnd, check.areaEnd);
			}
			return true;
		}

		// two Vector3 settings are the same when their stored data is
		private static bool SameValue(SchematicVector3 value, SchematicVector3 check)
		{
			if (value == null || check == null)
			{
				return value == check;
			}
			return value.GetData().GetDataFile("value", false).GetXML() ==
				check.GetData().GetDataFile("value", false).GetXML();
		}

		public override string ToString()
		{
			if (GridIndexType.WholeGrid == type)
			{
				return gridKey.ToString() + " (Whole Grid)";
			}
			else if (GridIndexType.SingleIndex == type)
			{
				return gridKey.ToString() + " " + (index != null ? index.ToString() : "");
			}
			return gridKey.ToString() + " " + type.ToString() + " " +
				(areaStart != null ? areaStart.ToString() : "") + "-" +
				(areaEnd != null ? areaEnd.ToString() : "");
		}
	}
}
