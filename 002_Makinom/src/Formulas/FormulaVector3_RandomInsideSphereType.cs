/*
 * Draws a new random point on every evaluation from Unity's shared random generator, so two
 * evaluations in one formula give different points.
 */
using System;
using UnityEngine;

namespace Makinom.Formulas
{
	/// <summary>
	/// Vector3 random inside sphere type.
	/// </summary>
	[EditorSettingInfo("Random Inside Sphere", "A random point within a sphere with radius 1.", "", listName = "Random/Inside Sphere")]
	public class FormulaVector3_RandomInsideSphereType : FormulaVector3_BaseType
	{
		/// <summary>
		/// Gets the value.
		/// </summary>
		public override Vector3 GetValue(FormulaCall call)
		{
			// insideUnitSphere gives a point with length at most 1; scale it elsewhere in the
			// formula to get another radius.
			return UnityEngine.Random.insideUnitSphere;
		}

		#region ToString
		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		public override string ToString()
		{
			return "Random inside sphere";
		}
		#endregion
	}
}
