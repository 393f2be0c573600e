/*
 * Measures the distance between two objects picked from the schematic. VectorHelper.Distance
 * applies the per-axis ignore mask and the radius option.
 */
using UnityEngine;

namespace Makinom.Schematics
{
	[EditorSettingInfo("Distance", "The distance between 2 game objects.", "", listName="Game Object/Distance")]
	public class SchematicFloat_DistanceType : SchematicFloat_BaseType
	{
		[EditorInfo(titleLabel = "From Object")]
		public SchematicObjectSelection distanceFrom = new SchematicObjectSelection();
		[EditorInfo(titleLabel = "To Object")]
		[EditorLayout(autoInit=true)]
		public SchematicObjectSelection distanceTo = new SchematicObjectSelection();
		/// <summary>
		/// Enabled axes drop out of the measurement, e.g. with Y ignored, two objects that differ
		/// only in height are 0 apart.
		/// </summary>
		[EditorHelp("Ignore Distance", "The distance along the enabled axes will be ignored, e.g. enabling Y will ignore the height difference.", "")]
		public AxisBool ignoreDistance = new AxisBool();
		[EditorHelp("Ignore Radius", "The radius of the game objects will be ignored for the destination distance check.", "")]
		public bool ignoreRadius = false;
		
		public SchematicFloat_DistanceType(){}
		
		public override float GetValue(Schematic schematic)
		{
			// Both objects are resolved again on every call, so the result follows their current
			// positions; how a missing object is handled is left to VectorHelper.Distance.
			return VectorHelper.Distance(this.distanceFrom.GetObject(schematic), this.distanceTo.GetObject(schematic), this.ignoreDistance, this.ignoreRadius);
		}
		
		public override string ToString()
		{
			return "Distance(" + this.distanceFrom + ", " + this.distanceTo + ")";
		}
	}
}
