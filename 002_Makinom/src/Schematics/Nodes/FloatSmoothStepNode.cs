/*
 * Interpolates between two floats along an S-shaped curve that eases in at the start and out at
 * the end, and writes the result into the float variables of the variable set through the chosen
 * operator. The value is computed once per Execute and applied to every handler. The handler list
 * is then pooled and the schematic continues with next.
 */
using UnityEngine;
using System.Collections.Generic;
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("Float Smooth Step", "Interpolates between two values with smoothing at the limits and stores it into a float variable.", "")]
    [NodeInfo("Value/Float")]
    public class FloatSmoothStepNode : BaseSchematicNode
    {
        [EditorInfo(titleLabel = "Variable Settings")]
        public SchematicVariableSet variable = new SchematicVariableSet();
        [EditorHelp("Operator", "Defines how the variable will be changed:\n- Add: Adds the value to the current value of the variable.\n- Sub: Subtracts the value from the current value of the variable.\n- Multiply: Multiplies the current value of the variable with the value.\n- Divide: Divides the current value of the variable by the value.\n- Modulo: Uses the modulo operator, current value of the variable % the value.\n- Power Of: The current variable value to the power of the value.\n- Log: The current variable value is used in a logarithmic calculation with the value as base.\n- Set: Sets the current variable value to the value.", "")]
        [EditorInfo(separator = true)]
        public FloatOperator floatOperator = FloatOperator.Set;
        [EditorHelp("From Value", "The start value.", "")]
        [EditorInfo(separator = true, titleLabel = "From Value")]
        public SchematicFloat fromValue = new SchematicFloat();
        [EditorHelp("To Value", "The end value.", "")]
        [EditorInfo(separator = true, titleLabel = "To Value")]
        public SchematicFloat toValue = new SchematicFloat();
        [EditorHelp("Time", "The interpolation time, clamped between 0 and 1.", "")]
        [EditorInfo(separator = true, titleLabel = "Time")]
        public SchematicFloat time = new SchematicFloat();

        public override void Execute(Schematic schematic)
        {
            string key = variable.key.GetValue(schematic);
            // Time is clamped to 0..1 and reshaped by 3t^2 - 2t^3 before interpolating. From 0 to
            // 10, a time of 0.25 gives 1.5625 instead of the 2.5 of a plain lerp, 0.5 still gives
            // 5, and 1.2 gives 10.
            float value = Mathf.SmoothStep(fromValue.GetValue(schematic), toValue.GetValue(schematic), time.GetValue(schematic));
            List<VariableHandler> handlers = variable.GetHandlers(schematic);
            for (int i = 0; i < handlers.Count; i++)
            {
                variable.ChangeFloat(schematic, handlers[i], key, value, floatOperator);
            }
            // The list is pooled only after the last handler has been changed.
            Maki.Pooling.VariableHandlerLists.Add(handlers);
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            // Lists the variable, the operator and the three inputs in the order Execute uses
            // them.
            return variable.ToString() + " " + floatOperator.ToString() + " " + fromValue.ToString() + ", " + toValue.ToString() + ", " + time.ToString();
        }

        public override Color EditorColor { get { return Maki.EditorSettings.valueNodeColor; } }
    }
}
