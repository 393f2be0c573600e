/*
 * Returns the raw bit value of a configured layer mask as a float.
 */
using UnityEngine;

namespace Makinom.Formulas
{
    /// <summary>
    /// A layer mask's value.
    /// </summary>
    [EditorSettingInfo("Layer Mask", "The int value of a layer mask.", "", listName = "Value/Layer Mask")]
    public class FormulaFloat_LayerMaskType : FormulaFloat_BaseType
    {
        [EditorHelp("Layer Mask", "Select the layers that will be used.\nUses the 'value' property of the layer mask.", "")]
        [EditorInfo(noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150f)]
        public LayerMask layerMask = -1;

        public override float GetValue(FormulaCall call)
        {
            // For layers 0 and 3 the value is 9. A mask with bit 31 set, like the default, is
            // negative and gives -1.
            return layerMask.value;
        }

        public override string ToString()
        {
            return "LayerMask";
        }
    }
}
