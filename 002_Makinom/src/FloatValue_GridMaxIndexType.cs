/*
 * Gives the highest valid index of a stored grid along one axis: the grid is found by the key
 * resolved through the call, and that axis length minus one is returned.
 */
using UnityEngine;

namespace Makinom
{
	// Grid max index.
	// The defined axis index size of a grid.

	[EditorSettingInfo("Grid Max Index", "The maximum (highest) index of a grid on a defined axis.", "", listName = "Game Object/Grid Max Index")]
	public class FloatValue_GridMaxIndexType : FloatValue_BaseType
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
		
		public FloatValue_GridMaxIndexType()
		{
		}
		
		// Methods.
		
		public override float GetValue(DataCall call)
		{
			GameObjectGrid grid = Maki.Game.GetGrid(gridKey.GetValue(call));
			// No grid under the key, or an axis other than X, Y or Z, yields 0; an axis of length
			// 0 yields -1, e.g. LengthY 0 minus 1.
			if (null != grid)
			{
				if (AxisType.X == axisType)
				return grid.LengthX - 1;
				if (AxisType.Y == axisType)
				return grid.LengthY - 1;
				if (AxisType.Z == axisType)
				return grid.LengthZ - 1;
			}
			return 0;
		}
		
		public override string ToString()
		{
			return "Grid Max Index(" + gridKey + ")." + axisType;
		}
	}
}
