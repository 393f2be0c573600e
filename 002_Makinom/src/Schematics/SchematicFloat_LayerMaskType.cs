/*
 * Returns the layer mask's int bit value as a float, e.g. layers 0 and 3 give 1 + 8 = 9.
 */
using UnityEngine;

namespace Makinom.Schematics
{
	[EditorSettingInfo("Layer Mask", "The int value of a layer mask.", "", listName="Value/Layer Mask")]
	public class SchematicFloat_LayerMaskType : SchematicFloat_BaseType
	{
		[EditorHelp("Layer Mask", "Select the layers that will be used.\nUses the 'value' property of the layer mask.", "")]
		[EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150)]
		public LayerMask layerMask = -1;
		
		public SchematicFloat_LayerMaskType(){}
		public override float GetValue(Schematic schematic)
		{
			return this.layerMask.value;
		}
		
		public override string ToString()
		{
			return "LayerMask";
		}
	}
}
