/*
 * Gives the number of cells of a stored grid along one axis, or 0 when no grid exists for the key.
 */
using System;
using UnityEngine;

namespace Makinom.Formulas
{
    /// <summary>
    /// A grid's size on a defined axis.
    /// </summary>
    [EditorSettingInfo("Grid Size", "The size of a grid on a defined axis.", "", listName = "Game Object/Grid Size")]
    public class FormulaFloat_GridSizeType : FormulaFloat_BaseType
    {
        [EditorHelp("Axis", "Select the axis of the Vector3 that will be used.", "")]
        [EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150f)]
        public AxisType axisType = AxisType.X;

        [EditorHelp("Grid Key", "The key used to store the grid.\nYou can store multiple grids by using different keys.", "")]
        public FormulaString gridKey = new FormulaString();

        public override float GetValue(FormulaCall call)
        {
            // The key is resolved and the grid looked up on every evaluation, so the size follows
            // whatever grid is stored under that key at the time.
            GameObjectGrid grid = Maki.Game.GetGrid(gridKey.GetValue(call));
            if (grid != null)
            {
                if (axisType == AxisType.X)
                {
                    // Returns the length itself. For five cells this gives 5, while the max-index
                    // variant gives 4.
                    return grid.LengthX;
                }
                else if (AxisType.Y == axisType)
                {
                    return grid.LengthY;
                }
                else if (AxisType.Z == axisType)
                {
                    return grid.LengthZ;
                }
            }

            // A missing grid, an empty axis, or an axis value other than X, Y or Z all give 0, so
            // these cases cannot be told apart from the result.
            return 0;
        }

        public override string ToString()
        {
            return "Grid Size(" + gridKey.ToString() + ")."+ axisType;
        }
    }
}
