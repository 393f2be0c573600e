using UnityEngine;

namespace Makinom
{
	// Rad2Deg.
	// A float value for a radians-to-degrees conversion.

	[EditorSettingInfo("Rad 2 Deg", "Radians-to-degrees conversion constant.", "", listName = "Math/Rad 2 Deg")]
	public class FloatValue_Rad2DegType : FloatValue_BaseType
	{
		// Constructors.
		
		public FloatValue_Rad2DegType()
		{
		}
		
		// Methods.
		
		public override float GetValue(DataCall call)
		{
			return Mathf.Rad2Deg;
		}
		
		public override string ToString()
		{
			return "Rad2Deg";
		}
	}
}
