/*
 * Gives the length of a grid along one axis. The grid is looked up by key through
 * Maki.Game.GetGrid.
 */
using UnityEngine;

namespace Makinom.Schematics
{
	[EditorSettingInfo("Grid Size", "The size of a grid on a defined axis.", "", listName="Game Object/Grid Size")]
	public class SchematicFloat_GridSizeType : SchematicFloat_BaseType
	{
		[EditorHelp("Axis", "Select the axis that will be used.", "")]
		[EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150)]
		public AxisType axisType = AxisType.X;
		[EditorHelp("Grid Key", "The key used to store the grid.\nYou can store multiple grids by using different keys.", "")]
		public SchematicString gridKey = new SchematicString();
		
		public SchematicFloat_GridSizeType(){}
		public override float GetValue(Schematic schematic)
		{
			// The key is evaluated against the schematic first, so a variable-driven key can pick
			// different grids per run.
			GameObjectGrid since = Maki.Game.GetGrid(this.gridKey.GetValue(schematic));
			if(since != null)
			{
				if(axisType == AxisType.X)
				{
					return since.LengthX;
				}
				else if(AxisType.Y == this.axisType)
				{
					return since.LengthY;
				}
				else if(AxisType.Z == this.axisType)
				{
					return since.LengthZ;
				}
			}
			// Reached when no grid is stored under the key or the axis is not X, Y or Z, so a
			// missing grid reads as length 0.
			return 0;
		}
		
		public override string ToString()
		{
			return "Grid Size(" + this.gridKey + ")." + this.axisType;
		}
	}
}
