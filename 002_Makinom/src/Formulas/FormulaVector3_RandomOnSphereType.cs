/*
 * Draws a new random point on the unit sphere's surface on every evaluation from Unity's shared
 * random generator.
 */
using System;
using UnityEngine;

namespace Makinom.Formulas
{
	/// <summary>
	/// Vector3 random on sphere type.
	/// </summary>
	[EditorSettingInfo("Random On Sphere", "A random point on the surface of a sphere with radius 1.", "", listName = "Random/On Sphere")]
	public class FormulaVector3_RandomOnSphereType : FormulaVector3_BaseType
	{
		/// <summary>
		/// Gets the value.
		/// </summary>
		public override Vector3 GetValue(FormulaCall call)
		{
			// onUnitSphere always has length 1, so the result can also serve as a random
			// direction.
			return UnityEngine.Random.onUnitSphere;
		}

		#region ToString
		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		public override string ToString()
		{
			return "Random on sphere";
		}
		#endregion
	}
}
