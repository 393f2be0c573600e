/*
 * Formula float type that evaluates two FormulaVector3 values against the same FormulaCall and
 * returns their distance, handing the AxisBool flags on so chosen axes can be left out.
 */
using UnityEngine;

namespace Makinom.Formulas
{
    [EditorSettingInfo("Vector3 Distance", "The distance between 2 Vector3 values.", "", listName = "Value/Vector3 Distance")]
    public class FormulaFloat_Vector3DistanceType : FormulaFloat_BaseType
    {
        [EditorInfo(titleLabel = "From")]
        public FormulaVector3 from = new FormulaVector3();
        [EditorInfo(titleLabel = "To")]
        public FormulaVector3 to = new FormulaVector3();

        [EditorHelp("Ignore Distance", "The distance along the enabled axes will be ignored, e.g. enabling Y will ignore the height difference.", "")]
        public AxisBool ignoreDistance = new AxisBool();

        public FormulaFloat_Vector3DistanceType() { }

        public override float GetValue(FormulaCall call)
        {
            // Each call evaluates from before to and passes both with ignoreDistance to
            // VectorHelper.Distance, so nothing is cached between formula evaluations.
            return VectorHelper.Distance(from.GetValue(call), to.GetValue(call), ignoreDistance);
        }

        public override string ToString()
        {
            return "Distance(" + from + ", " + to + ")";
        }
    }
}
