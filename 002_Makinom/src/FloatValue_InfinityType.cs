/*
 * Always returns float.PositiveInfinity and ignores the call; every finite value compares below
 * it, and adding a finite value leaves it unchanged.
 */
using UnityEngine;

namespace Makinom
{
	// Infinity.
	// A float value of positive infinity.

	[EditorSettingInfo("Infinity", "A representation of positive infinity.", "", listName = "Math/Infinity")]
	public class FloatValue_InfinityType : FloatValue_BaseType
	{
		// Constructors.
		
		public FloatValue_InfinityType()
		{
		}
		
		// Methods.
		
		public override float GetValue(DataCall call)
		{
			return float.PositiveInfinity;
		}
		
		public override string ToString()
		{
			return "Infinity";
		}
	}
}
