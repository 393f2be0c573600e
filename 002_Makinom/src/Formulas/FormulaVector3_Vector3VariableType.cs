/*
 * Reads a Vector3 variable through the first variable handler that the variable selection gives
 * for this call, and falls back to zero when there is none.
 */
using UnityEngine;

namespace Makinom.Formulas
{
	/// <summary>
	/// Vector3 variable type.
	/// </summary>
	[EditorSettingInfo("Vector3 Variable", "The value of a Vector3 variable.", "", listName = "Vector 3 Variable")]
	public class FormulaVector3_Vector3VariableType : FormulaVector3_BaseType
	{
		/// <summary>
		/// Gets or sets the variable.
		/// </summary>
		public FormulaVariableGet variable = new FormulaVariableGet();
		
		/// <summary>
		/// Gets the value.
		/// </summary>
		public override Vector3 GetValue(FormulaCall call)
		{
			// Only the handler that GetFirstHandler returns is read.
			VariableHandler handler = this.variable.GetFirstHandler(call);
			if (handler != null)
			{
				// The key formula is evaluated on every call, so a dynamic key can read a
				// different variable on each evaluation.
				return this.variable.GetVector3(call, handler, this.variable.key.GetValue(call));
			}
			// No handler yields Vector3.zero.
			return Vector3.zero;
		}

		#region ToString
		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		public override string ToString()
		{
			return this.variable.ToString();
		}
		#endregion
	}
}
