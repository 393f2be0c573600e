/*
 * Returns a fixed vector that is set in the editor or passed to the constructor; the formula call
 * is ignored.
 */
using UnityEngine;

namespace Makinom.Formulas
{
	/// <summary>
	/// Vector3 value type.
	/// </summary>
	[EditorSettingInfo("Value", "A defined value.", "", listName = "Value/Value")]
	public class FormulaVector3_ValueType : FormulaVector3_BaseType
	{
		/// <summary>
		/// The defined value.
		/// </summary>
		[EditorHelp("Value", "The Vector3 value that will be used.", "")]
		public Vector3 value = Vector3.zero;
		
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		public FormulaVector3_ValueType()
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		public FormulaVector3_ValueType(Vector3 value)
		{
			// Vector3 is a struct, so the stored value is a copy, and later changes to the
			// caller's variable do not affect it.
			this.value = value;
		}
		#endregion

		/// <summary>
		/// Gets the value.
		/// </summary>
		public override Vector3 GetValue(FormulaCall call)
		{
			// Returned by value, so callers cannot change the stored vector through the result.
			return this.value;
		}

		#region ToString
		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		public override string ToString()
		{
			// Uses Unity's default Vector3 text, which may round the components for display.
			return this.value.ToString();
		}
		#endregion
	}
}
