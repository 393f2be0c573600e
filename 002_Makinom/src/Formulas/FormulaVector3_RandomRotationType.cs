/*
 * Produces a new random rotation on every evaluation, expressed as Euler angles rather than a
 * quaternion.
 */
using System;
using UnityEngine;

namespace Makinom.Formulas
{
	/// <summary>
	/// Vector3 random rotation type.
	/// </summary>
	[EditorSettingInfo("Random Rotation", "A random rotation.", "", listName = "Random/Rotation")]
	public class FormulaVector3_RandomRotationType : FormulaVector3_BaseType
	{	
		/// <summary>
		/// Gets the value.
		/// </summary>
		public override Vector3 GetValue(FormulaCall call)
		{
			// The random quaternion is converted to Euler angles in degrees, each component
			// between 0 and 360.
			return UnityEngine.Random.rotation.eulerAngles;
		}

		#region ToString
		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		public override string ToString()
		{
			return "Random rotation";
		}
		#endregion
	}
}
