/*
 * Four schematic nodes, each of which computes one value from Vector3 inputs and writes it into
 * the variables picked in the node's settings. Every Execute runs the same way: resolve the
 * variable key, compute the value, fetch the handler list, apply the value to each handler with
 * the chosen operator, pass the list to Maki.Pooling.VariableHandlerLists, and then call
 * NodeFinished with next. The angle and magnitude nodes produce a float and write it through
 * ChangeFloat. The direction and clamp nodes produce a Vector3 and write it through ChangeVector3,
 * with an optional normalize flag. GetNodeDetails builds the summary text for each node, and
 * EditorColor gives all four the shared value-node colour.
 */
using Makinom.Schematics;
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
    /// <summary>
    /// Writes the result of Vector3.Angle, which is an unsigned angle in degrees from 0 to 180, so
    /// the order of from and to does not change the result. For example, (1,0,0) and (0,1,0) give
    /// 90.
    /// </summary>
    [EditorHelp("Vector3 Angle", "Store the angle in degree between two Vector3 into a float variable.", "")]
    [NodeInfo("Value/Vector")]
    public class Vector3AngleNode : BaseSchematicNode
    {
        /// <summary>
        /// Holds the variable key and which variable handlers receive the result. Execute reads
        /// both of these each time it runs.
        /// </summary>
        [EditorInfo(titleLabel = "Variable Settings")]
        public SchematicVariableSet variable = new SchematicVariableSet();

        /// <summary>
        /// Defaults to Set, so unless this is changed the angle replaces whatever float the
        /// variable held.
        /// </summary>
        [EditorHelp("Operator", "Defines how the variable will be changed:\n- Add: Adds the value to the current value of the variable.\n- Sub: Subtracts the value from the current value of the variable.\n- Multiply: Multiplies the current value of the variable with the value.\n- Divide: Divides the current value of the variable by the value.\n- Modulo: Uses the modulo operator, current value of the variable % the value.\n- Power Of: The current variable value to the power of the value.\n- Log: The current variable value is used in a logarithmic calculation with the value as base.\n- Set: Sets the current variable value to the value.", "")]
        [EditorInfo(separator = true)]
        public FloatOperator floatOperator = FloatOperator.Set;

        [EditorInfo(separator = true, titleLabel = "From")]
        public SchematicVector3 fromValue = new SchematicVector3();

        [EditorInfo(separator = true, titleLabel = "To")]
        public SchematicVector3 toValue = new SchematicVector3();

        public override void Execute(Schematic schematic)
        {
            // The key is resolved once, before the loop, so every handler is written under the
            // same key.
            string key = variable.key.GetValue(schematic);

            // Both vectors are read fresh from the schematic on every run, so changes made by
            // earlier nodes are picked up here.
            float value = Vector3.Angle(fromValue.GetValue(schematic), toValue.GetValue(schematic));

            // The list may be empty. In that case no variable changes, but the node still finishes
            // below.
            List<VariableHandler> handlers = variable.GetHandlers(schematic);

            for (int i = 0; i < handlers.Count; i++)
            {
                // Each handler applies the operator to its own current value. For example, Add
                // with a stored 10 and an angle of 90 leaves 100 in that handler.
                variable.ChangeFloat(schematic, handlers[i], key, value, floatOperator);
            }

            // The list is passed to the pool only after the loop, and this method does not touch
            // it again.
            Maki.Pooling.VariableHandlerLists.Add(handlers);

            // Passes control to the node linked as next, once every handler has been written.
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            // Builds text such as "<variable> Set <from> - <to>" for the node's summary in the
            // editor.
            return variable.ToString() + " " + floatOperator.ToString() + " " + fromValue.ToString() + " - " + toValue.ToString();
        }

        /// <summary>
        /// The same value-node colour from Maki.EditorSettings is used by all four nodes in this
        /// file.
        /// </summary>
        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.valueNodeColor;
            }
        }
    }

    /// <summary>
    /// Writes a Vector3 obtained from VectorHelper.GetDirection for two positions into Vector3
    /// variables.
    /// </summary>
    [EditorHelp("Vector3 Direction", "Store the direction from one Vector3 (position) to another into a Vector3 variable.", "")]
    [NodeInfo("Value/Vector")]
    public class Vector3DirectionNode : BaseSchematicNode
    {
        [EditorInfo(titleLabel = "Variable Settings")]
        public SchematicVariableSet variable = new SchematicVariableSet();

        /// <summary>
        /// Defaults to Set. Operators such as Cross, Project and Reflect combine the computed
        /// vector with the stored one instead of replacing it.
        /// </summary>
        [EditorHelp("Operator", "Defines how the variable will be changed:\n- Add: Adds the value to the current value of the variable.\n- Sub: Subtracts the value from the current value of the variable.\n- Set: Sets the current variable value to the value.\n- Cross: The cross product of the current value (left hand side) and the defined value (right hand side).\n- Min: A new vector created of the smallest values of the current value and the defined value.\n- Max: A new vector created of the largest values of the current value and the defined value.\n- Scale: Multiplies each component of the current value by the same component of the defined value.\n- Project: Projects the current value using the defined value as 'onNormal'.\n- Reflect: Reflects the current value using the defined value as 'inNormal.\nMore information on Vector3 operations can be found in the Unity documentation.", "")]
        [EditorInfo(separator = true)]
        public Vector3Operator vector3Operator = Vector3Operator.Set;

        /// <summary>
        /// Passed unchanged to every ChangeVector3 call, so all handlers get the same normalize
        /// behaviour.
        /// </summary>
        [EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.", "")]
        public bool normalize = false;

        [EditorInfo(separator = true, titleLabel = "From")]
        public SchematicVector3 fromValue = new SchematicVector3();

        [EditorInfo(separator = true, titleLabel = "To")]
        public SchematicVector3 toValue = new SchematicVector3();

        public override void Execute(Schematic schematic)
        {
            string key = variable.key.GetValue(schematic);

            // The arguments are passed in the order of the fromValue and toValue fields, and the
            // result is computed once for all handlers.
            Vector3 value = VectorHelper.GetDirection(fromValue.GetValue(schematic), toValue.GetValue(schematic));

            List<VariableHandler> handlers = variable.GetHandlers(schematic);

            for (int i = 0; i < handlers.Count; i++)
            {
                // The same key, vector, operator and normalize flag go to each handler. Only the
                // handler's stored value differs between calls.
                variable.ChangeVector3(schematic, handlers[i], key, value, vector3Operator, normalize);
            }

            Maki.Pooling.VariableHandlerLists.Add(handlers);

            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            // The normalize flag is not part of the summary, so two nodes that differ only in that
            // flag look the same here.
            return variable.ToString() + " " + vector3Operator.ToString() + " " + fromValue.ToString() + " - " + toValue.ToString();
        }

        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.valueNodeColor;
            }
        }
    }

    /// <summary>
    /// Writes the length, or the squared length, of one Vector3 into float variables.
    /// </summary>
    [EditorHelp("Vector3 Magnitude", "Store the magnitude (length) or square magnitude (squared length) of a Vector3 into a float variable.", "")]
    [NodeInfo("Value/Vector")]
    public class Vector3MagnitudeNode : BaseSchematicNode
    {
        /// <summary>
        /// The squared length skips the square root. For (3,4,0) it gives 25 instead of 5, which
        /// matters when the result is later compared with a distance.
        /// </summary>
        [EditorHelp("Use Square Magnitude", "Use the square magnitude (squared length) of the Vector3 instead of the magnitude (length).", "")]
        public bool sqrMagnitude = false;

        [EditorInfo(separator = true, titleLabel = "Variable Settings")]
        public SchematicVariableSet variable = new SchematicVariableSet();

        [EditorHelp("Operator", "Defines how the variable will be changed:\n- Add: Adds the value to the current value of the variable.\n- Sub: Subtracts the value from the current value of the variable.\n- Multiply: Multiplies the current value of the variable with the value.\n- Divide: Divides the current value of the variable by the value.\n- Modulo: Uses the modulo operator, current value of the variable % the value.\n- Power Of: The current variable value to the power of the value.\n- Log: The current variable value is used in a logarithmic calculation with the value as base.\n- Set: Sets the current variable value to the value.", "")]
        [EditorInfo(separator = true)]
        public FloatOperator floatOperator = FloatOperator.Set;

        [EditorInfo(separator = true, titleLabel = "Vector3 Value")]
        public SchematicVector3 value = new SchematicVector3();

        public override void Execute(Schematic schematic)
        {
            string key = variable.key.GetValue(schematic);

            // GetValue is called only in the branch that is chosen, so the vector is read once for
            // each run.
            float result = sqrMagnitude ? value.GetValue(schematic).sqrMagnitude : value.GetValue(schematic).magnitude;

            List<VariableHandler> handlers = variable.GetHandlers(schematic);

            for (int i = 0; i < handlers.Count; i++)
            {
                // With Set, the result simply replaces the stored value. With Divide, a
                // zero-length vector makes the value passed here 0.
                variable.ChangeFloat(schematic, handlers[i], key, result, floatOperator);
            }

            Maki.Pooling.VariableHandlerLists.Add(handlers);

            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            // Appends " squared" only when sqrMagnitude is set, so the summary shows which measure
            // is used.
            return variable.ToString() + " " + floatOperator.ToString() + " " + value.ToString() + (sqrMagnitude ? " squared" : "");
        }

        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.valueNodeColor;
            }
        }
    }

    /// <summary>
    /// Optionally clamps each axis of one Vector3, either as a plain number or as a rotation, and
    /// then writes the result into Vector3 variables.
    /// </summary>
    [EditorHelp("Vector3 Clamp", "Store a Vector3 with it's axes clamped between two values into a variable.", "")]
    [NodeInfo("Value/Vector")]
    public class Vector3ClampNode : BaseSchematicNode
    {
        /// <summary>
        /// None of the six bounds has an initializer here. Each one is read only when its axis's
        /// clamp flag is set.
        /// </summary>
        [EditorHelp("X-Axis Minimum", "The minimum value the X-axis will have.", "")]
        [EditorInfo(separator = true)]
        [EditorLayout(autoInit = true)]
        public SchematicFloat xMin;

        [EditorHelp("X-Axis Maximum", "The maximum value the X-axis will have.", "")]
        [EditorInfo(separator = true)]
        [EditorLayout(autoInit = true, endCheckGroup = true)]
        public SchematicFloat xMax;

        [EditorHelp("Y-Axis Minimum", "The minimum value the Y-axis will have.", "")]
        [EditorInfo(separator = true)]
        [EditorLayout(autoInit = true)]
        public SchematicFloat yMin;

        [EditorHelp("Y-Axis Maximum", "The maximum value the Y-axis will have.", "")]
        [EditorInfo(separator = true)]
        [EditorLayout(autoInit = true, endCheckGroup = true)]
        public SchematicFloat yMax;

        [EditorHelp("Z-Axis Minimum", "The minimum value the Z-axis will have.", "")]
        [EditorInfo(separator = true)]
        [EditorLayout(autoInit = true)]
        public SchematicFloat zMin;

        [EditorHelp("Z-Axis Maximum", "The maximum value the Z-axis will have.", "")]
        [EditorInfo(separator = true)]
        [EditorLayout(autoInit = true, endCheckGroup = true)]
        public SchematicFloat zMax;

        [EditorInfo(titleLabel = "Variable Settings")]
        public SchematicVariableSet variable = new SchematicVariableSet();

        [EditorHelp("Operator", "Defines how the variable will be changed:\n- Add: Adds the value to the current value of the variable.\n- Sub: Subtracts the value from the current value of the variable.\n- Set: Sets the current variable value to the value.\n- Cross: The cross product of the current value (left hand side) and the defined value (right hand side).\n- Min: A new vector created of the smallest values of the current value and the defined value.\n- Max: A new vector created of the largest values of the current value and the defined value.\n- Scale: Multiplies each component of the current value by the same component of the defined value.\n- Project: Projects the current value using the defined value as 'onNormal'.\n- Reflect: Reflects the current value using the defined value as 'inNormal.\nMore information on Vector3 operations can be found in the Unity documentation.", "")]
        [EditorInfo(separator = true)]
        public Vector3Operator vector3Operator = Vector3Operator.Set;

        [EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.", "")]
        public bool normalize = false;

        [EditorInfo(separator = true, titleLabel = "Vector3 Value")]
        public SchematicVector3 vector3Value = new SchematicVector3();

        [EditorHelp("Clamp X-Axis", "The X-axis of the Vector3 will be clamped.", "")]
        [EditorInfo(separator = true, titleLabel = "Clamp X-Axis")]
        public bool clampX = false;

        /// <summary>
        /// Only takes effect while clampX is set. It switches the X axis from Mathf.Clamp to
        /// ValueHelper.ClampAngle.
        /// </summary>
        [EditorHelp("Is Rotation Clamp", "The axis will be clamped as a rotation, considering the rotation's loop (0-360).", "")]
        [EditorLayout("clampX", true)]
        public bool xRotationClamp = false;
        
        [EditorHelp("Clamp Y-Axis", "The Y-axis of the Vector3 will be clamped.", "")]
        [EditorInfo(separator = true, titleLabel = "Clamp Y-Axis")]
        public bool clampY = false;

        [EditorHelp("Is Rotation Clamp", "The axis will be clamped as a rotation, considering the rotation's loop (0-360).", "")]
        [EditorLayout("clampY", true)]
        public bool yRotationClamp = false;
        
        [EditorHelp("Clamp Z-Axis", "The Z-axis of the Vector3 will be clamped.", "")]
        [EditorInfo(separator = true, titleLabel = "Clamp Z-Axis")]
        public bool clampZ = false;

        [EditorHelp("Is Rotation Clamp", "The axis will be clamped as a rotation, considering the rotation's loop (0-360).", "")]
        [EditorLayout("clampZ", true)]
        public bool zRotationClamp = false;

        public override void Execute(Schematic schematic)
        {
            string key = variable.key.GetValue(schematic);

            // A working copy of the vector is read once. The axes are then changed on this copy
            // one at a time.
            Vector3 value = vector3Value.GetValue(schematic);
            // The axes are handled independently, and an axis whose flag is off keeps its input
            // value.
            if(clampX)
            {
                if(xRotationClamp)
                {
                    // The rotation path passes the value and both bounds to ValueHelper.ClampAngle
                    // and takes back the X value it returns.
                    value.x = ValueHelper.ClampAngle(value.x, xMin.GetValue(schematic), xMax.GetValue(schematic));
                }
                else
                {
                    // For example, x = 12 with a minimum of 0 and a maximum of 10 becomes 10, and
                    // x = 5 stays at 5.
                    value.x = Mathf.Clamp(value.x, xMin.GetValue(schematic), xMax.GetValue(schematic));
                }
            }
            if(clampY)
            {
                if(yRotationClamp)
                {
                    // The same as the X axis, but using the Y bounds and yRotationClamp.
                    value.y = ValueHelper.ClampAngle(value.y, yMin.GetValue(schematic), yMax.GetValue(schematic));
                }
                else
                {
                    value.y = Mathf.Clamp(value.y, yMin.GetValue(schematic), yMax.GetValue(schematic));
                }
            }
            if(clampZ)
            {
                if(zRotationClamp)
                {
                    // The same as the X axis, but using the Z bounds and zRotationClamp.
                    value.z = ValueHelper.ClampAngle(value.z, zMin.GetValue(schematic), zMax.GetValue(schematic));
                }
                else
                {
                    value.z = Mathf.Clamp(value.z, zMin.GetValue(schematic), zMax.GetValue(schematic));
                }
            }

            // Handlers are fetched only after all the clamping is done, so every handler receives
            // the same fully clamped vector.
            List<VariableHandler> handlers = variable.GetHandlers(schematic);

            for (int i = 0; i < handlers.Count; i++)
            {
                variable.ChangeVector3(schematic, handlers[i], key, value, vector3Operator, normalize);
            }

            Maki.Pooling.VariableHandlerLists.Add(handlers);

            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            // The clamp flags and bounds are not shown, so the summary gives only the variable,
            // the operator and the input vector.
            return variable.ToString() + " " + vector3Operator.ToString() + " " + vector3Value.ToString();
        }

        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.valueNodeColor;
            }
        }
    }
}
