/*
 * Gives the highest valid index of a stored grid along one axis, or 0 when no grid exists for the
 * key.
 */
using System;
using UnityEngine;

namespace Makinom.Formulas
{
    /// <summary>
    /// A grid's maximum (highest) index on a defined axis.
    /// </summary>
    [EditorSettingInfo("Grid Max Index", "The maximum (highest) index of a grid on a defined axis.", "", listName = "Game Object/Grid Max Index")]
    public class FormulaFloat_GridMaxIndexType : FormulaFloat_BaseType
    {
        [EditorHelp("Axis", "Select the axis of the Vector3 that will be used.", "")]
        [EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150f)]
        public AxisType axisType = AxisType.X;

        [EditorHelp("Grid Key", "The key used to store the grid.\nYou can store multiple grids by using different keys.", "")]
        public FormulaString gridKey = new FormulaString();

        public override float GetValue(FormulaCall call)
        {
            // The key is resolved and the grid looked up on every evaluation, so a grid stored
            // later is picked up without rebuilding the formula.
            GameObjectGrid grid = Maki.Game.GetGrid(gridKey.GetValue(call));
            if (grid != null)
            {
                if (axisType == AxisType.X)
                {
                    // Indices start at 0, so a grid five cells long on X returns 4, and a
                    // zero-length axis returns -1.
                    return grid.LengthX - 1;
                }
                else if (AxisType.Y == axisType)
                {
                    return grid.LengthY - 1;
                }
                else if (AxisType.Z == axisType)
                {
                    return grid.LengthZ - 1;
                }
            }

            // Both a missing grid and any axis value other than X, Y or Z reach this 0, which
            // matches the real answer for a grid one cell long.
            return 0;
        }

        public override string ToString()
        {
            return "Grid Max Index(" + gridKey.ToString() + ")."+ axisType;
        }
    }
}
