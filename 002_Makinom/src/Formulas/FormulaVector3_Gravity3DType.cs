/*
 * Supplies Unity's 3D physics gravity, read again on every evaluation, so later changes to
 * Physics.gravity are picked up.
 */
using UnityEngine;

namespace Makinom.Formulas
{
	/// <summary>
	/// Vector3 gravity type.
	/// </summary>
	[EditorSettingInfo("Gravity 3D", "The 3D physics gravity.", "", listName = "Value/Gravity 3D")]
	public class FormulaVector3_Gravity3DType : FormulaVector3_BaseType
	{	
		/// <summary>
		/// Gets the value.
		/// </summary>
		public override Vector3 GetValue(FormulaCall call)
		{
			// Returned unchanged, not normalised, so its length equals the gravity strength.
			return Physics.gravity;
		}

		#region ToString
		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		public override string ToString()
		{
			return "Gravity 3D";
		}
		#endregion
	}
}
