/*
 * Schematic node that computes a predicted Vector3 from a position, a velocity and a time span,
 * then writes it into one or more Vector3 variables. Execute evaluates the three inputs and passes
 * them to VectorHelper.PredictPosition. It applies the result to every handler the variable set
 * returns, using the selected operator and normalize flag, then returns the handler list to the
 * pool and moves on to the next node. The node finishes within a single Execute call and keeps no
 * state between runs.
 */
using System.Collections.Generic;
using Makinom.Schematics;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
    /// <summary>
    /// Stores the predicted position into a Vector3 variable.
    /// </summary>
    [EditorHelp("Store Predicted Position", "Store the future position of a position (e.g. from a game object) based on a defined velocity into a Vector3 variable.", "")]
    [NodeInfo("Movement/Movement")]
    public class StorePredictedPositionNode : BaseSchematicNode
    {
        [EditorInfo(titleLabel = "Variable Settings")]
        public SchematicVariableSet variable = new SchematicVariableSet();

        /// <summary>
        /// Set is the default, so the variable simply receives the predicted position; the other
        /// operators combine it with the variable's current Vector3, with the current value on the
        /// left.
        /// </summary>
        [EditorHelp("Operator", "Defines how the variable will be changed:\n- Add: Adds the value to the current value of the variable.\n- Sub: Subtracts the value from the current value of the variable.\n- Set: Sets the current variable value to the value.\n- Cross: The cross product of the current value (left hand side) and the defined value (right hand side).\n- Min: A new vector created of the smallest values of the current value and the defined value.\n- Max: A new vector created of the largest values of the current value and the defined value.\n- Scale: Multiplies each component of the current value by the same component of the defined value.\n- Project: Projects the current value using the defined value as 'onNormal'.\n- Reflect: Reflects the current value using the defined value as 'inNormal.\nMore information on Vector3 operations can be found in the Unity documentation.", "")]
        [EditorInfo(separator = true)]
        public Vector3Operator vector3Operator = Vector3Operator.Set;

        [EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.", "")]
        public bool normalize = false;

        [EditorInfo(separator = true, titleLabel = "Current Position")]
        public SchematicVector3 position = new SchematicVector3();

        [EditorInfo(separator = true, titleLabel = "Current Velocity")]
        public SchematicVector3 velocity = new SchematicVector3();

        [EditorHelp("Time (s)", "The time in seconds in the future the position will be predicted for.", "")]
        [EditorInfo(separator = true)]
        public SchematicFloat time = new SchematicFloat();

        public StorePredictedPositionNode() { }

        public override void Execute(Schematic schematic)
        {
            List<VariableHandler> variables = variable.GetHandlers(schematic);
            // The key and the predicted value are computed once before the loop, so every handler
            // receives the same key and the same value.
            string key = variable.key.GetValue(schematic);
            Vector3 value = VectorHelper.PredictPosition(position.GetValue(schematic),velocity.GetValue(schematic), time.GetValue(schematic));
            for (int i = 0; i < variables.Count; i++)
            {
                // Normalizing happens after the operator is applied, so a Set with normalize
                // stores only the direction from the origin to the predicted point.
                variable.ChangeVector3(schematic, variables[i], key, value, vector3Operator, normalize);
            }
            // The handler list goes back to the pool only after the loop has finished with it;
            // moving this line earlier would leave the loop working on a pooled list.
            Maki.Pooling.VariableHandlerLists.Add(variables);
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return variable + ": " + position + ", " + time + " s";
        }

        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.movementNodeColor;
            }
        }
    }
}
