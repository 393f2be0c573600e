/*
 * Supplies the current 2D physics gravity as a vector; the call argument is ignored.
 */
using UnityEngine;

namespace Makinom.Formulas
{
	/// <summary>
	/// Vector3 gravity type.
	/// </summary>
	[EditorSettingInfo("Gravity 2D", "The 2D physics gravity.", "", listName = "Value/Gravity 2D")]
	public class FormulaVector3_Gravity2DType : FormulaVector3_BaseType
	{
		/// <summary>
		/// Gets the value.
		/// </summary>
		public override Vector3 GetValue(FormulaCall call)
		{
			// Physics2D.gravity is a Vector2 that is converted to a Vector3 with Z set to 0, e.g.
			// (0, -9.81) becomes (0, -9.81, 0).
			return Physics2D.gravity;
		}

		#region ToString
		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		public override string ToString()
		{
			return "Gravity 2D";
		}
		#endregion
	}
}
