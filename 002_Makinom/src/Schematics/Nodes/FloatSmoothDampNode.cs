/*
 * Moves a float toward a target with spring-like damping that remembers its speed between runs,
 * and writes the result into the float variables of the variable set through the chosen operator.
 * Each Execute reads current, target, smooth time, maximum speed and delta time from the schematic
 * and advances the stored velocity. It then applies the value to every handler, pools the handler
 * list and continues with next.
 */
using UnityEngine;
using System.Collections.Generic;
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("Float Smooth Damp", "Gradually changes a float value towards a desired goal over time and stores it into a float variable.", "")]
    [NodeInfo("Value/Float")]
    public class FloatSmoothDampNode : BaseSchematicNode
    {
        [EditorHelp("Use Angle", "Use SmoothDampAngle instead of SmoothDamp.\nMakes sure the values interpolate correctly when they wrap around 360 degrees", "")]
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
        [EditorHelp("Smooth Time", "The time used for smoothing.", "")]
        [EditorInfo(separator = true, titleLabel = "Smooth Time")]
        public SchematicFloat smoothTime = new SchematicFloat();
        [EditorHelp("Maximum Speed", "The maximum speed allowed.", "")]
        [EditorInfo(separator = true, titleLabel = "Maximum Speed")]
        public SchematicFloat maxSpeed = new SchematicFloat(typeof(SchematicFloat_InfinityType));
        [EditorHelp("Delta Time", "The delta time used for smoothing.", "")]
        [EditorInfo(separator = true, titleLabel = "Delta Time")]
        public SchematicFloat deltaTime = new SchematicFloat(typeof(SchematicFloat_DeltaTimeType));

        /// <summary>
        /// Carries the velocity from one Execute to the next, since SmoothDamp both reads and
        /// updates it through ref. It starts at 0 and nothing in this class resets it, so a run
        /// toward a new target starts with the speed left by the previous one.
        /// </summary>
        private float velocity = 0f;

        public override void Execute(Schematic schematic)
        {
            string key = variable.key.GetValue(schematic);
            // One call moves only a single step, whose size depends on smooth time and delta time,
            // so reaching the target needs repeated runs in which current starts where the
            // previous step ended. SmoothDampAngle takes the shortest turn across 0 and 360.
            float value = useAngle ? Mathf.SmoothDampAngle(current.GetValue(schematic), target.GetValue(schematic), ref velocity, smoothTime.GetValue(schematic), maxSpeed.GetValue(schematic), deltaTime.GetValue(schematic)) : Mathf.SmoothDamp(current.GetValue(schematic), target.GetValue(schematic), ref velocity, smoothTime.GetValue(schematic), maxSpeed.GetValue(schematic), deltaTime.GetValue(schematic));
            List<VariableHandler> handlers = variable.GetHandlers(schematic);
            for (int i = 0; i < handlers.Count; i++)
            {
                variable.ChangeFloat(schematic, handlers[i], key, value, floatOperator);
            }
            // The list is pooled only after every handler has received the damped value.
            Maki.Pooling.VariableHandlerLists.Add(handlers);
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return variable.ToString() + " " + floatOperator.ToString() + " " + current.ToString() + ", " + target.ToString() + ", " + smoothTime.ToString();
        }

        public override Color EditorColor { get { return Maki.EditorSettings.valueNodeColor; } }
    }
}
