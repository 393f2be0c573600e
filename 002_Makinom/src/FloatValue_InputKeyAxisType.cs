/*
 * Reads the axis of an input key configured in Maki.InputKeys, selected by keyID; ToString shows
 * that key's name.
 */
using UnityEngine;

namespace Makinom
{
	// Input key axis.
	// The axis of an input key.

	[EditorSettingInfo("Input Key Axis", "The axis of an input key.", "", listName = "Input/Input Key Axis")]
	public class FloatValue_InputKeyAxisType : FloatValue_BaseType
	{
		[EditorHelp(	"Input Key",
		            "Select the input key.",
		            "")]
		[EditorInfo(DataType.InputKeyList, noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150)]
		public int keyID = 0;

		// Constructors.
		
		public FloatValue_InputKeyAxisType()
		{
		}
		
		// Methods.
		
		public override float GetValue(DataCall call)
		{
			// The axis is read for call.inputID, the input ID carried by the caller, not for the
			// global Maki.Control.InputID.
			return Maki.InputKeys.Get(keyID).GetAxis(call.inputID);
		}
		
		public override string ToString()
		{
			return Maki.InputKeys.GetName(keyID);
		}
	}
}
