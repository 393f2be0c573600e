/*
 * Moves a vector toward a target by one smoothing step and stores the result in variables. Execute
 * reads the current value, target, smooth time, max speed and delta time from the schematic and
 * passes them to Vector3.SmoothDamp. It applies the result to every variable handler with the
 * chosen operator, returns the handler list to the pool, and moves on to the next node. The
 * damping velocity lives on the node instance, not on the schematic, so repeated executions
 * continue from the speed left by the previous call.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
    /// <summary>
    /// Changes a vector3 value smoothly over time towards a desired goal,
    /// e.g. the camera position can be set to a point above a character and
    /// be smoothed over time using <see cref="Vector3.SmoothDamp(Vector3, Vector3, ref Vector3, float, float, float)"/>.
    /// </summary>
    [EditorHelp("Vector3 Smooth Damp", "Gradually changes a Vector3 value towards a desired goal over time and stores it into a variable.", "")]
    [NodeInfo("Value/Vector")]
    public class Vector3SmoothDampNode : BaseSchematicNode
    {
        #region Inspector Variables

        /// <summary>
        /// The variable to store the smoothed value in.
        /// </summary>
        [EditorInfo(titleLabel = "Variable Settings")]
        public SchematicVariableSet variable = new SchematicVariableSet();

        /// <summary>
        /// The operator used to change the variable.
        /// </summary>
        [EditorHelp("Operator", "Defines how the variable will be changed:\n- Add: Adds the value to the current value of the variable.\n- Sub: Subtracts the value from the current value of the variable.\n- Set: Sets the current variable value to the value.\n- Cross: The cross product of the current value (left hand side) and the defined value (right hand side).\n- Min: A new vector created of the smallest values of the current value and the defined value.\n- Max: A new vector created of the largest values of the current value and the defined value.\n- Scale: Multiplies each component of the current value by the same component of the defined value.\n- Project: Projects the current value using the defined value as 'onNormal'.\n- Reflect: Reflects the current value using the defined value as 'inNormal.\nMore information on Vector3 operations can be found in the Unity documentation.", "")]
        [EditorInfo(separator=true)]
        public Vector3Operator vector3Operator = Vector3Operator.Set;
        /// <summary>
        /// If enabled, the variable will be normalized after the operation.
        /// </summary>
        [EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.", "")]
        public bool normalize = false;

        /// <summary>
        /// The current vector3 value.
        /// </summary>
        [EditorInfo(separator=true, titleLabel="Current")]
        public SchematicVector3 current = new SchematicVector3();
        /// <summary>
        /// The target vector3 value.
        /// </summary>
        [EditorInfo(separator=true, titleLabel="Target")]
        public SchematicVector3 target = new SchematicVector3();
        /// <summary>
        /// The smooth time value.
        /// </summary>
        [EditorHelp("Smooth Time", "The value used as smooth time.", "")]
        [EditorInfo(separator=true, titleLabel="Smooth Time")]
        public SchematicFloat smoothTime = new SchematicFloat();
        /// <summary>
        /// The max speed used.
        /// </summary>
        [EditorHelp("Max Speed", "The maximum speed that can be used.", "")]
        [EditorInfo(separator=true, titleLabel="Max Speed")]
        public SchematicFloat maxSpeed = new SchematicFloat(typeof(SchematicFloat_InfinityType));
        /// <summary>
        /// The delta time used, by default <see cref="Time.deltaTime"/>.
        /// </summary>
        [EditorHelp("Delta Time", "The delta time used for smoothing.", "")]
        [EditorInfo(separator=true, titleLabel="Delta Time")]
        public SchematicFloat deltaTime = new SchematicFloat(typeof(SchematicFloat_DeltaTimeType));

        #endregion

        /// <summary>
        /// SmoothDamp reads and rewrites this by ref on every call, which keeps the motion
        /// continuous across executions. It starts at zero and is never reset here.
        /// </summary>
        private Vector3 velocity;

        /// <summary>
        /// Executes the node.
        /// </summary>
        /// <param name="schematic">Schematic</param>
        public override void Execute(Schematic schematic)
        {
            // Retrieve values for this schematic
            string key = variable.key.GetValue(schematic);
            // The result is only one step from current toward target. Progress builds up over
            // repeated executions only when current reads back the variable the result is stored
            // in. If current is a fixed value, every call starts from the same point.
            Vector3 value = Vector3.SmoothDamp(current.GetValue(schematic), target.GetValue(schematic), ref velocity, smoothTime.GetValue(schematic), maxSpeed.GetValue(schematic), deltaTime.GetValue(schematic));

            // Change all variables
            List<VariableHandler> handlers = variable.GetHandlers(schematic);
            // Each handler gets the same value, combined through the operator. With Set the
            // variable becomes the value, while Add adds it to what the variable already holds.
            for (int i=0; i<handlers.Count; i++)
            {
                variable.ChangeVector3(schematic, handlers[i], key, value, vector3Operator, normalize);
            }
            // The handler list goes back to the pool here, so it must not be used after this line.
            Maki.Pooling.VariableHandlerLists.Add(handlers);

            // Advance schematic
            schematic.NodeFinished(next);
        }
        
        /// <inheritdoc />
        public override string GetNodeDetails()
        {
            return variable + " " + vector3Operator.ToString() + " " + current + " - " + target + ", " + smoothTime;
        }
        
        /// <inheritdoc />
        public override Color EditorColor
        {
            get { return Maki.EditorSettings.valueNodeColor; }
        }
    }
}
