/*
 * Builds a vector from three separate float formulas, one per axis, each evaluated against the
 * same formula call.
 */
using UnityEngine;

namespace Makinom.Formulas
{
	/// <summary>
	/// Vector3 axis type.
	/// </summary>
	[EditorSettingInfo("Set Axis", "Define the separate axes as individual values.", "", listName = "Value/Set Axis")]
	public class FormulaVector3_SetAxisType : FormulaVector3_BaseType
	{
		/// <summary>
		/// The x axis value.
		/// </summary>
		[EditorInfo(separator = true)]
		[EditorHelp("X-Axis", "The value of the vector's X-axis.", "")]
		public FormulaFloat xAxis = new FormulaFloat();
		
		/// <summary>
		/// The y axis value.
		/// </summary>
		[EditorInfo(separator = true)]
		[EditorHelp("Y-Axis", "The value of the vector's Y-axis.", "")]
		public FormulaFloat yAxis = new FormulaFloat();
		
		/// <summary>
		/// The z axis value.
		/// </summary>
		[EditorInfo(separator = true)]
		[EditorHelp("Z-Axis", "The value of the vector's Z-axis.", "")]
		public FormulaFloat zAxis = new FormulaFloat();
		
		/// <summary>
		/// Gets the value.
		/// </summary>
		public override Vector3 GetValue(FormulaCall call)
		{
			// C# evaluates arguments left to right, so X runs before Y and Y before Z; this order
			// matters if an axis formula changes shared state, such as local data that a later
			// axis reads.
			return new Vector3(this.xAxis.GetValue(call), this.yAxis.GetValue(call), this.zAxis.GetValue(call));
		}

		#region ToString
		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		public override string ToString()
		{
			// Uses each axis formula's own text rather than evaluated numbers, so the label shows
			// how the vector is built.
			return "(" + this.xAxis + ", " + this.yAxis + ", " + this.zAxis + ")";
		}
		#endregion
	}
}
