/*
 * Measures the distance between two selected game objects, with chosen axes and, optionally,
 * object radii left out of the measurement.
 */
using System;
using UnityEngine;

namespace Makinom.Formulas
{
    /// <summary>
    /// The distance between two game objects.
    /// </summary>
    [EditorSettingInfo("Distance", "The distance between 2 game objects.", "", listName = "Game Object/Distance")]
    public class FormulaFloat_DistanceType : FormulaFloat_BaseType
    {
        [EditorInfo(titleLabel = "From Object")]
        public FormulaObjectSelection distanceFrom = new FormulaObjectSelection();
        [EditorInfo(titleLabel = "To Object")]
        public FormulaObjectSelection distanceTo = new FormulaObjectSelection();
        [EditorHelp("Ignore Distance", "The distance along the enabled axes will be ignored, e.g. enabling Y will ignore the height difference.", "")]
        public AxisBool ignoreDistance = new AxisBool();
        [EditorHelp("Ignore Radius", "The radius of the game objects will be ignored for the destination distance check.", "")]
        public bool ignoreRadius = false;

        public override float GetValue(FormulaCall call)
        {
            // Both objects are resolved again on every evaluation, and all the measuring,
            // including the axis and radius options, is handed to VectorHelper.Distance.
            return VectorHelper.Distance(distanceFrom.GetObject(call), distanceTo.GetObject(call), ignoreDistance, ignoreRadius);
        }

        public override string ToString()
        {
            // Builds a label from both selections' own text, for example "Distance(a, b)".
            return "Distance(" + distanceFrom.ToString() +", "+ distanceTo.ToString() + ")"; 
        }
    }
}
