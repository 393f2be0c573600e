/*
 * Reads a Unity Input Manager axis by name, either smoothed through Input.GetAxis or unsmoothed
 * through Input.GetAxisRaw.
 */
using UnityEngine;

namespace Makinom
{
	// Unity input axis.
	// The axis of a Unity input.

	[EditorSettingInfo("Unity Input Axis", "The axis of an Unity input.", "", listName = "Input/Unity Input Axis")]
	public class FloatValue_UnityInputAxisType : FloatValue_BaseType
	{
		/// <summary>
		/// A StringValue, so the axis name is resolved through the call on every read instead of
		/// being fixed text.
		/// </summary>
		[EditorHelp(	"Input Name",
		            "Define the name of the Unity input that will be used.\nMust match the input's name in the Unity Input Manager.",
		            "")]
		public StringValue unityInputName = new StringValue();


		[EditorHelp(	"Use Raw Axis",
		            "Use the raw axis value, without smoothing filtering applied (Input.GetAxisRaw).",
		            "")]
		public bool unityRawAxis = false;

		// Constructors.
		
		public FloatValue_UnityInputAxisType()
		{
		}
		
		// Methods.
		
		public override float GetValue(DataCall call)
		{
			// For keyboard keys, GetAxisRaw jumps straight to -1, 0 or 1, while GetAxis moves
			// toward those values over several frames.
			return unityRawAxis ? Input.GetAxisRaw(unityInputName.GetValue(call)) :
			                      Input.GetAxis(unityInputName.GetValue(call));
		}
		
		public override string ToString()
		{
			return (unityRawAxis ? "RawAxis(" : "Axis(") + unityInputName + ")";
		}
	}
}
