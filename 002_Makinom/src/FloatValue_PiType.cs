using UnityEngine;

namespace Makinom
{
	// Pi.
	// A float value of pi (3.14159...).

	[EditorSettingInfo("Pi", "3.14159...", "", listName = "Math/Pi")]
	public class FloatValue_PiType : FloatValue_BaseType
	{
		// Constructors.
		
		public FloatValue_PiType()
		{
		}
		
		// Methods.
		
		public override float GetValue(DataCall call)
		{
			return Mathf.PI;
		}
		
		public override string ToString()
		{
			return "Pi";
		}
	}
}
