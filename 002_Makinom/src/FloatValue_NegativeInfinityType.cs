/*
 * Always returns float.NegativeInfinity and ignores the call; every finite value compares above
 * it, and adding a finite value leaves it unchanged.
 */
using UnityEngine;

namespace Makinom
{
	// Negative infinity.
	// A float value of negative infinity.

	[EditorSettingInfo("Negative Infinity", "A representation of negative infinity.", "", listName = "Math/Negative Infinity")]
	public class FloatValue_NegativeInfinityType : FloatValue_BaseType
	{
		// Constructors.
		
		public FloatValue_NegativeInfinityType()
		{
		}
		
		// Methods.
		
		public override float GetValue(DataCall call)
		{
			return float.NegativeInfinity;
		}
		
		public override string ToString()
		{
			return "Negative infinity";
		}
	}
}
