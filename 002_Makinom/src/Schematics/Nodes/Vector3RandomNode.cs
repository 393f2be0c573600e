/*
 * Schematic node that builds a Vector3 from a base value plus optional random offsets per axis,
 * then writes it into one or more variables using a chosen vector operation. Execute resolves the
 * key and base value and adds a random value between each enabled axis's minimum and maximum. It
 * then applies the result to every variable handler the settings select, and returns the handler
 * list to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
    [NodeInfo("Value/Vector")]
    [EditorHelp("Vector3 Random", "Stores a Vector3 with random X, Y and Z axes into a variable.", "")]
    public class Vector3RandomNode : BaseSchematicNode
    {
        /// <summary>
        /// xMin and xMax are read only when randomX is set. The Y and Z pairs depend on randomY and
        /// randomZ in the same way.
        /// </summary>
        [EditorHelp("X-Axis Minimum", "The minimum value the X-axis will have.", "")]
        [EditorLayout("randomX", true, autoInit = true)]
        [EditorInfo(separator = true)]
        public SchematicFloat xMin;

        [EditorHelp("X-Axis Maximum", "The maximum value the X-axis will have.", "")]
        [EditorLayout(autoInit = true, endCheckGroup = true)]
        [EditorInfo(separator = true)]
        public SchematicFloat xMax;

        [EditorHelp("Y-Axis Minimum", "The minimum value the Y-axis will have.", "")]
        [EditorLayout("randomY", true, autoInit = true)]
        [EditorInfo(separator = true)]
        public SchematicFloat yMin;

        [EditorHelp("Y-Axis Maximum", "The maximum value the Y-axis will have.", "")]
        [EditorLayout(autoInit = true, endCheckGroup = true)]
        [EditorInfo(separator = true)]
        public SchematicFloat yMax;

        [EditorHelp("Z-Axis Minimum", "The minimum value the Z-axis will have.", "")]
        [EditorLayout("randomZ", true, autoInit = true)]
        [EditorInfo(separator = true)]
        public SchematicFloat zMin;

        [EditorHelp("Z-Axis Maximum", "The maximum value the Z-axis will have.", "")]
        [EditorLayout(autoInit = true, endCheckGroup = true)]
        [EditorInfo( separator = true)]
        public SchematicFloat zMax;
        
        [EditorInfo( titleLabel = "Variable Settings")]
        public SchematicVariableSet variable = new SchematicVariableSet();

        /// <summary>
        /// For each handler the operator combines the variable's current value with the computed
        /// vector as the right hand side.
        /// </summary>
        [EditorHelp("Operator", "Defines how the variable will be changed:\n- Add: Adds the value to the current value of the variable.\n- Sub: Subtracts the value from the current value of the variable.\n- Set: Sets the current variable value to the value.\n- Cross: The cross product of the current value (left hand side) and the defined value (right hand side).\n- Min: A new vector created of the smallest values of the current value and the defined value.\n- Max: A new vector created of the largest values of the current value and the defined value.\n- Scale: Multiplies each component of the current value by the same component of the defined value.\n- Project: Projects the current value using the defined value as 'onNormal'.\n- Reflect: Reflects the current value using the defined value as 'inNormal.\nMore information on Vector3 operations can be found in the Unity documentation.", "")]
        [EditorInfo( separator = true )]
        public Vector3Operator vector3Operator = Vector3Operator.Set;

        /// <summary>
        /// Passed to ChangeVector3 together with the operator, and applied after the operation.
        /// </summary>
        [EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.", "")]
        public bool normalize = false;

        /// <summary>
        /// Axes that are not randomized keep the base value unchanged.
        /// </summary>
        [EditorInfo( titleLabel = "Base Value", separator=true, label = "The random X, Y and Z axis values will be added to the base value.")]
        public SchematicVector3 baseValue = new SchematicVector3();

        [EditorHelp("Random X-Axis", "The X-axis of the Vector3 will be randomized.", "")]
        [EditorInfo( titleLabel = "Random X-Axis", separator = true)]
        public bool randomX = false;
        
        [EditorHelp("Random Y-Axis", "The Y-axis of the Vector3 will be randomized.", "")]
        [EditorInfo( titleLabel = "Random Y-Axis", separator = true )]
        public bool randomY = false;
        
        [EditorHelp("Random Z-Axis", "The Z-axis of the Vector3 will be randomized.", "")]
        [EditorInfo(titleLabel = "Random Z-Axis", separator = true)]
        public bool randomZ = false;

        //*****

        public override void Execute(Schematic schematic)
        {
            // The key is resolved once, and the same key is used for every handler.
            string key = variable.key.GetValue(schematic);
            Vector3 value = baseValue.GetValue(schematic);

            // Offsets add to the base. For example, base (1, 0, 0) with random X between 2 and 4
            // gives an X between 3 and 5, while Y and Z stay 0.
            if (randomX) { value.x += UnityWrapper.Range(xMin.GetValue(schematic), xMax.GetValue(schematic)); }
            if (randomY) { value.y += UnityWrapper.Range(yMin.GetValue(schematic), yMax.GetValue(schematic)); }
            if (randomZ) { value.z += UnityWrapper.Range(zMin.GetValue(schematic), zMax.GetValue(schematic)); }

            // put value in slot
            List<VariableHandler> handlers = variable.GetHandlers(schematic);
            // Every handler receives the same vector. An empty handler list leaves all variables
            // untouched.
            for (int i = 0; i < handlers.Count; i++)
            {
                variable.ChangeVector3(schematic, handlers[i], key, value, vector3Operator, normalize);
            }
            // The handler list goes back to the pool after the loop and is not used again.
            Maki.Pooling.VariableHandlerLists.Add(handlers);

            schematic.NodeFinished(next);
        }

        /// <summary>
        /// The editor summary shows the variable settings followed by the operator name.
        /// </summary>
        public override string GetNodeDetails() { return variable.ToString() + " " + vector3Operator.ToString(); }
        public override Color EditorColor { get { return Maki.EditorSettings.valueNodeColor; } }
    }
}
