/*
 * Gives the highest index of a grid along one axis. The grid is looked up by key through
 * Maki.Game.GetGrid.
 */
using UnityEngine;

namespace Makinom.Schematics
{
	[EditorSettingInfo("Grid Max Index", "The maximum (highest) index of a grid on a defined axis.", "", listName="Game Object/Grid Max Index")]
	public class SchematicFloat_GridMaxIndexType : SchematicFloat_BaseType
	{
		[EditorHelp("Axis", "Select the axis that will be used.", "")]
		[EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150)]
		public AxisType axisType = AxisType.X;
		[EditorHelp("Grid Key", "The key used to store the grid.\nYou can store multiple grids by using different keys.", "")]
		public SchematicString gridKey = new SchematicString();
		
		public SchematicFloat_GridMaxIndexType(){}
		public override float GetValue(Schematic schematic)
		{
			GameObjectGrid since = Maki.Game.GetGrid(this.gridKey.GetValue(schematic));
			if(since != null)
			{
				if(this.axisType == AxisType.X)
				{
					// Indexes start at 0, so the last one is the length minus one, e.g. a LengthX
					// of 5 gives 4, and an axis of length 0 would give -1.
					return since.LengthX-1;
				}
				else if(AxisType.Y == this.axisType)
				{
					return since.LengthY-1;
				}
				else if(AxisType.Z == this.axisType)
				{
					return since.LengthZ-1;
				}
			}
			// Reached when no grid is stored under the key or the axis is not X, Y or Z. A missing
			// grid therefore reads the same as a grid of length 1.
			return 0;
		}
		
		public override string ToString()
		{
			return "Grid Max Index(" + this.gridKey + ")." + this.axisType;
		}
	}
}
