/*
 * Returns a random float between value and value2 through UnityWrapper.Range, drawing a new number
 * on every GetValue call.
 */
using UnityEngine;

namespace Makinom
{
	// Random value.
	// The random defined value.

	[EditorSettingInfo("Random", "A random value between two defined values.", "", listName = "Value/Random")]
	public class FloatValue_RandomType : FloatValue_BaseType
	{
		/// <summary>
		/// Lower bound, passed first to UnityWrapper.Range.
		/// </summary>
		[EditorHelp(	"Minimum Value",
		            "Define the minimum random value that will be used (inclusive).",
		            "")]
		[EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150)]
		public float value = 0;

		
		[EditorHelp(	"Maximum Value",
		            "Define the maximum random value that will be used (inclusive).",
		            "")]
		[EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150)]
		[EditorLimit("value", false)]
		public float value2 = 0;

		// Constructors.
		
		public FloatValue_RandomType()
		{
		}
		
		// Methods.
		
		public override float GetValue(DataCall call)
		{
			return UnityWrapper.Range(value, value2);
		}
		
		public override string ToString()
		{
			return value.ToString() + "~" + value2.ToString();
		}
	}
}
