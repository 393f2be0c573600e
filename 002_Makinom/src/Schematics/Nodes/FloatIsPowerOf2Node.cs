/*
 * Reads a float from the schematic, truncates it to an int and continues the schematic along the
 * success or failure connection depending on whether that int is a power of two.
 */
using UnityEngine;
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("Float is Power of 2", "Checks if an int value is power of two.\nIf check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
    [NodeInfo("Value/Float", "Check/Value")]
    public class FloatIsPowerOf2Node : BaseSchematicCheckNode
    {
        [EditorHelp("Check Value", "The value used for the check.\nThe value will be used as an integer, e.g. 4.1 will become 4.", "")]
        public SchematicFloat value = new SchematicFloat();

        public override void Execute(Schematic schematic)
        {
            // The cast truncates toward zero, so 4.9 becomes 4 and takes next, while 6.0 becomes 6
            // and takes nextFail.
            if (Mathf.IsPowerOfTwo((int)value.GetValue(schematic)))
            {
                schematic.NodeFinished(next);
            }
            else
            {
                schematic.NodeFinished(nextFail);
            }
        }

        public override string GetNodeDetails()
        {
            return value.ToString();
        }

        public override Color EditorColor { get { return Maki.EditorSettings.valueNodeColor; } }
    }
}
