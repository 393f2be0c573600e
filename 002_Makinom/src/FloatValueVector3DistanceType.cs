/*
 * Float value type that evaluates two Vector3 values for the same DataCall and returns the
 * distance between them, with the AxisBool flags passed along to leave chosen axes out.
 */
using UnityEngine;

namespace Makinom
{
    [EditorSettingInfo("Vector3 Distance", "The distance between 2 Vector3 values.", "", listName = "Value/Vector3 Distance")]
    public class FloatValueVector3DistanceType : FloatValue_BaseType
    {
        [EditorInfo(titleLabel = "From")]
        public Vector3Value from = new Vector3Value();
        [EditorInfo(titleLabel = "To")]
        public Vector3Value to = new Vector3Value();

        [EditorHelp("Ignore Distance", "The distance along the enabled axes will be ignored, e.g. enabling Y will ignore the height difference.", "")]
        public AxisBool ignoreDistance = new AxisBool();

        public FloatValueVector3DistanceType() { }

        public override float GetValue(DataCall call)
        {
            // Both endpoints are evaluated again on every call, from first and then to, so the
            // result follows any change in their sources; VectorHelper.Distance receives the axis
            // flags unchanged.
            return VectorHelper.Distance(from.GetValue(call), to.GetValue(call), ignoreDistance);
        }

        public override string ToString()
        {
            return "Distance(" + from + ", " + to + ")";
        }
    }
}
