/*
 * Steps a float from a current value toward a target by at most a maximum delta and writes the
 * result into the float variables of the variable set, combined through the chosen operator. The
 * value is computed once per Execute and then applied to each handler. After that the handler list
 * goes to the pool and the schematic continues with next.
 */
using UnityEngine;
using System.Collections.Generic;
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("Float Move Towards", "Moves a value current toward target and stores it into a float variable.", "")]
    [NodeInfo("Value/Float")]
    public class FloatMoveTowardsNode : BaseSchematicNode
    {
        [EditorHelp("Use Angle", "Use MoveTowardsAngle instead of MoveTowards.\nMakes sure the values interpolate correctly when they wrap around 360 degrees", "")]
        public bool useAngle = false;
        [EditorInfo(separator = true, titleLabel = "Variable Settings")]
        public SchematicVariableSet variable = new SchematicVariableSet();
        [EditorHelp("Operator", "Defines how the variable will be changed:\n- Add: Adds the value to the current value of the variable.\n- Sub: Subtracts the value from the current value of the variable.\n- Multiply: Multiplies the current value of the variable with the value.\n- Divide: Divides the current value of the variable by the value.\n- Modulo: Uses the modulo operator, current value of the variable % the value.\n- Power Of: The current variable value to the power of the value.\n- Log: The current variable value is used in a logarithmic calculation with the value as base.\n- Set: Sets the current variable value to the value.", "")]
        [EditorInfo(separator = true)]
        public FloatOperator floatOperator = FloatOperator.Set;
        [EditorHelp("Current Value", "The current value.", "")]
        [EditorInfo(separator = true, titleLabel = "Current Value")]
        public SchematicFloat current = new SchematicFloat();
        [EditorHelp("Target Value", "The target value.", "")]
        [EditorInfo(separator = true, titleLabel = "Target Value")]
        public SchematicFloat target = new SchematicFloat();
        [EditorHelp("Maximum Delta", "The maximum change possible.", "")]
        [EditorInfo(separator = true, titleLabel = "Maximum Delta")]
        public SchematicFloat maxDelta = new SchematicFloat();

        public override void Execute(Schematic schematic)
        {
            string key = variable.key.GetValue(schematic);
            // MoveTowards never overshoots: current 0, target 10 and delta 3 give 3, while current
            // 9 gives 10, and a negative delta moves away from the target. MoveTowardsAngle
            // follows the shortest turn, so current 350, target 10 and delta 5 give 355.
            float value = useAngle ? Mathf.MoveTowardsAngle(current.GetValue(schematic), target.GetValue(schematic), maxDelta.GetValue(schematic)) : Mathf.MoveTowards(current.GetValue(schematic), target.GetValue(schematic), maxDelta.GetValue(schematic));
            List<VariableHandler> handlers = variable.GetHandlers(schematic);
            // An empty handler list skips the loop, but the list is still pooled and the node
            // still finishes.
            for (int i = 0; i < handlers.Count; i++)
            {
                variable.ChangeFloat(schematic, handlers[i], key, value, floatOperator);
            }
            Maki.Pooling.VariableHandlerLists.Add(handlers);
            // Called last, so every variable has already been changed before the schematic moves
            // on to the next node.
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return variable.ToString() + " " + floatOperator.ToString() + " " + current.ToString() + ", " + target.ToString() + ", " + maxDelta.ToString();
        }

        public override Color EditorColor { get { return Maki.EditorSettings.valueNodeColor; } }
    }
}
