/*
 * Turns a float from the schematic into an angle and writes it into the float variables of the
 * variable set through the chosen operator. The input is read into a local and adjusted by
 * ValueHelper.ToAngle, then applied to every handler. The handler list is pooled before the
 * schematic continues with next.
 */
using UnityEngine;
using System.Collections.Generic;
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("Float To Angle", "Changes a float value into an angle (i.e. between 0 and 360) and stores it into a float variable.\nE.g. -90 will become 270, 480 will become 120.", "")]
    [NodeInfo("Value/Float")]
    public class FloatToAngleNode : BaseSchematicNode
    {
        [EditorInfo(titleLabel = "Variable Settings")]
        public SchematicVariableSet variable = new SchematicVariableSet();
        [EditorHelp("Operator", "Defines how the variable will be changed:\n- Add: Adds the value to the current value of the variable.\n- Sub: Subtracts the value from the current value of the variable.\n- Multiply: Multiplies the current value of the variable with the value.\n- Divide: Divides the current value of the variable by the value.\n- Modulo: Uses the modulo operator, current value of the variable % the value.\n- Power Of: The current variable value to the power of the value.\n- Log: The current variable value is used in a logarithmic calculation with the value as base.\n- Set: Sets the current variable value to the value.", "")]
        [EditorInfo(separator = true)]
        public FloatOperator floatOperator = FloatOperator.Set;
        [EditorHelp("Value", "The value that will be used.", "")]
        [EditorInfo(separator = true, titleLabel = "Value")]
        public SchematicFloat value = new SchematicFloat();

        public override void Execute(Schematic schematic)
        {
            string key = variable.key.GetValue(schematic);
            // Copied into a local because ToAngle takes it by ref, and that local is what gets
            // written to the variables afterwards.
            float val = value.GetValue(schematic);
            ValueHelper.ToAngle(ref val);
            List<VariableHandler> handlers = variable.GetHandlers(schematic);
            for(int i = 0; i < handlers.Count; i++)
            {
                // Passes the adjusted val and not the value field. With Add, the angle is added to
                // the variable's current value, so the variable itself can still end up outside
                // 0..360, for example 300 plus 270 gives 570.
                variable.ChangeFloat(schematic, handlers[i], key, val, floatOperator);
            }
            Maki.Pooling.VariableHandlerLists.Add(handlers);
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return variable.ToString() + " " + floatOperator.ToString() + " " + value.ToString();
        }

        public override Color EditorColor { get { return Maki.EditorSettings.valueNodeColor; } }
    }
}
