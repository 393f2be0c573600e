/*
 * Returns a fixed float, set in the editor or through the constructor, and ignores the call.
 */
using UnityEngine;

namespace Makinom
{
	// Value.
	// The defined value.

	[EditorSettingInfo("Value", "A defined value.", "", listName = "Value/Value")]
	public class FloatValue_ValueType : FloatValue_BaseType
	{
		[EditorHelp(	"Value",
		            "Define the value that will be used.",
		            "")]
		[EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150)]
		public float value = 0;

		// Constructors.
		
		public FloatValue_ValueType()
		{
		}
		
		/// <summary>
		/// Lets code build a constant directly, e.g. new FloatValue_ValueType(2.5f) returns 2.5
		/// from GetValue and shows 2.5, in the current culture's format, from ToString.
		/// </summary>
		public FloatValue_ValueType(float value)
		{
			this.value = value;
		}
		
		// Methods.
		
		public override float GetValue(DataCall call)
		{
			return value;
		}
		
		public override string ToString()
		{
			return value.ToString();
		}
	}
}
