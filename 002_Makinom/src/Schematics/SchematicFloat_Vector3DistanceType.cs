/*
 * Schematic float type that evaluates two SchematicVector3 values on the same schematic and
 * returns the distance between them, handing the AxisBool flags on so chosen axes can be left out.
 */
using UnityEngine;

namespace Makinom.Schematics
{
    [EditorSettingInfo("Vector3 Distance", "The distance between 2 Vector3 values.", "", listName = "Value/Vector3 Distance")]
    public class SchematicFloat_Vector3DistanceType : SchematicFloat_BaseType
    {
        [EditorInfo(titleLabel = "From")]
        public SchematicVector3 from = new SchematicVector3();
        [EditorInfo(titleLabel = "To")]
        public SchematicVector3 to = new SchematicVector3();

        [EditorHelp("Ignore Distance", "The distance along the enabled axes will be ignored, e.g. enabling Y will ignore the height difference.", "")]
        public AxisBool ignoreDistance = new AxisBool();

        public SchematicFloat_Vector3DistanceType() { }

        public override float GetValue(Schematic schematic)
        {
            // Both vectors are evaluated on every call, from before to, and passed with
            // ignoreDistance to VectorHelper.Distance, so nothing is cached between reads.
            return VectorHelper.Distance(from.GetValue(schematic), to.GetValue(schematic), ignoreDistance);
        }

        public override string ToString()
        {
            return "Distance(" + from + ", " + to + ")";
        }
    }
}
