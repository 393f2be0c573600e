/*
 * Gives the length of a stored grid along one axis, with the grid looked up by a key that is
 * resolved through the call each time GetValue runs.
 */
using UnityEngine;

namespace Makinom
{
	// Grid size.
	// The defined axis size of a grid.

	[EditorSettingInfo("Grid Size", "The size of a grid on a defined axis.", "", listName = "Game Object/Grid Size")]
	public class FloatValue_GridSizeType : FloatValue_BaseType
	{
		[EditorHelp(	"Axis",
		            "Select the axis of the Vector3 that will be used.",
		            "")]
		[EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150)]
		public AxisType axisType = AxisType.X;


		[EditorHelp(	"Grid Key",
		            "The key used to store the grid.\nYou can store multiple grids by using different keys.",
		            "")]
		public StringValue gridKey = new StringValue();

		// Constructors.
		
		public FloatValue_GridSizeType()
		{
		}
		
		// Methods.
		
		public override float GetValue(DataCall call)
		{
			GameObjectGrid grid = Maki.Game.GetGrid(gridKey.GetValue(call));
			// A grid that isn't found, or an axis other than X, Y or Z, gives 0; unlike
			// FloatValue_GridMaxIndexType no 1 is subtracted, so a grid 4 wide on X returns 4, not
			// 3.
			if (null != grid)
			{
				if (AxisType.X == axisType)
				return grid.LengthX;
				if (AxisType.Y == axisType)
				return grid.LengthY;
				if (AxisType.Z == axisType)
				return grid.LengthZ;
			}
			return 0;
		}
		
		public override string ToString()
		{
			return "Grid Size(" + gridKey + ")." + axisType;
		}
	}
}
