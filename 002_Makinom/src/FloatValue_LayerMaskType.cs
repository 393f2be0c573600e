/*
 * Returns the integer bit mask of a Unity LayerMask as a float, one bit per layer.
 */
using UnityEngine;

namespace Makinom
{
	// Layer mask.
	// An int value of a layer mask.

	[EditorSettingInfo("Layer Mask", "The int value of a layer mask.", "", listName = "Value/Layer Mask")]
	public class FloatValue_LayerMaskType : FloatValue_BaseType
	{
		[EditorHelp(	"Layer Mask",
		            "Select the layers that will be used.\nUses the 'value' property of the layer mask.",
		            "")]
		[EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150)]
		public LayerMask layerMask = -1;

		// Constructors.
		
		public FloatValue_LayerMaskType()
		{
		}
		
		// Methods.
		
		public override float GetValue(DataCall call)
		{
			return layerMask.value;
		}
		
		public override string ToString()
		{
			return "LayerMask";
		}
	}
}
