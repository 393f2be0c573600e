/*
 * Produces a new random rotation on every evaluation, drawn evenly over all orientations and
 * expressed as Euler angles.
 */
using System;
using UnityEngine;

namespace Makinom.Formulas
{
	/// <summary>
	/// Vector3 random rotation type.
	/// </summary>
	[EditorSettingInfo("Random Rotation Uniform", "A random rotation with uniform distribution.", "", listName = "Random/Rotation Uniform")]
	public class FormulaVector3_RandomRotationUniformType : FormulaVector3_BaseType
	{	
		/// <summary>
		/// Gets the value.
		/// </summary>
		public override Vector3 GetValue(FormulaCall call)
		{
			// rotationUniform samples every orientation with equal likelihood; the quaternion is
			// converted to Euler angles in degrees, each between 0 and 360.
			return UnityEngine.Random.rotationUniform.eulerAngles;
		}

		#region ToString
		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		public override string ToString()
		{
			return "Random rotation uniform";
		}
		#endregion
	}
}
