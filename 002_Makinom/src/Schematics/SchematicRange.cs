using UnityEngine;

namespace Makinom.Schematics
{
	/// <summary>
	/// Schematic range.
	/// </summary>
	public class SchematicRange : BaseData
	{
		[EditorHelp("Range", "The range in world units.", "")]
		public SchematicFloat rangeValue = new SchematicFloat(5f);
		[EditorHelp("Ignore Distance", "The distance along the enabled axes will be ignored, e.g. enabling Y will ignore the height difference.", "")]
		public AxisBool ignoreDistance = new AxisBool();
		[EditorHelp("Threshold", "The threshold is used for a smoother range check.\nIn range is 'range - threshold', out of range is 'range + threshold'.\nUse a negative value to invert the threshold.", "")]
		public SchematicFloat thresholdValue = new SchematicFloat();

		/// <summary>
		/// Create a new instance of the <see cref="SchematicRange"/> class.
		/// </summary>
		public SchematicRange()
		{
			
		}

		/// <summary>
		/// Create a new instance of the <see cref="SchematicRange"/> class with a range.
		/// </summary>
		public SchematicRange(float range)
		{
			this.rangeValue = new SchematicFloat(range);
		}

		/// <summary>
		/// Create a new instance of the <see cref="SchematicRange"/> class with parameters.
		/// </summary>
		public SchematicRange(float range, float threshold, bool ignoreXDistance, bool ignoreYDistance, bool ignoreZDistance)
		{
			this.rangeValue = new SchematicFloat(range);
			this.thresholdValue = new SchematicFloat(threshold);
			this.ignoreDistance.x = ignoreXDistance;
			this.ignoreDistance.y = ignoreYDistance;
			this.ignoreDistance.z = ignoreZDistance;
		}

		/// <summary>
		/// Sets the data.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if (data.Contains<float>("range"))
			{
				float value = 0f;
				data.Get<float>("range", ref value);
				rangeValue = new SchematicFloat(value);
				data.Get<float>("threshold", ref value);
				thresholdValue = new SchematicFloat(value);
			}
			if (data.Contains<bool>("ignoreYDistance"))
			{
				data.Get<bool>("ignoreYDistance", ref ignoreDistance.y);
			}
		}

		/// <summary>
		/// Gets the transform range for the specified schematic.
		/// </summary>
		public Range GetRange(Schematic schematic)
		{
			return new Range(rangeValue.GetValue(schematic), ignoreDistance, thresholdValue.GetValue(schematic));
		}

		/// <summary>
		/// Converts to string, used for debugging.
		/// </summary>
		public override string ToString()
		{
			return rangeValue.ToString();
		}
	}
}
