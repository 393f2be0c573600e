/*
 * Measures the distance between two vectors and branches on it. Execute reads both positions,
 * computes the distance while skipping the axes flagged in ignoreDistance, and tests it with the
 * value check. It continues to next on success and to nextFail otherwise. SetData loads the fields
 * and then maps older saved keys onto the current settings.
 */
using System;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
    /// <summary>
    /// Checks the distance between two vector3 values.
    /// </summary>
    [EditorHelp("Vector3 Check Distance", "The distance between two Vector3 values is checked against a value.\nIf the check is valid, 'Success' is executed, otherwise 'Failed'.", "")]
    [NodeInfo(new string[] { "Value/Vector", "Check/Value" })]
    public class Vector3CheckDistanceNode : BaseSchematicCheckNode
    {
        #region Inspector Variables

        /// <summary>
        /// The first vector3 value.
        /// </summary>
        [EditorInfo(titleLabel="From Vector3")]
        public SchematicVector3 from = new SchematicVector3();
        /// <summary>
        /// The second vector3 value.
        /// </summary>
        [EditorInfo(separator=true, titleLabel="To Vector3")]
        public SchematicVector3 to = new SchematicVector3();
        /// <summary>
        /// The axes ignored in the distance calculation.
        /// </summary>
        [EditorHelp("Ignore Distance", "The distance along the enabled axes will be ignored, e.g. enabling Y will ignore the height difference.", "")]
        [EditorInfo(separator=true, titleLabel="Check")]
        public AxisBool ignoreDistance = new AxisBool();
        /// <summary>
        /// The check type.
        /// </summary>
        [EditorHelp("Check Type", "Checks if the distance is equal, not equal, less or greater than the defined distance.\nRange inclusive checks if the distance is between two defined values, including the values.\nRange exclusive checks if the distance is between two defined values, excluding the values.\nApproximately checks if the distance is similar to the defined value.", "")]
        public SchematicValueCheck check = new SchematicValueCheck();

        #endregion

        /// <inheritdoc />
        public override void SetData(DataObject data)
        {
            // The base load runs first, so the legacy keys below can override the freshly loaded
            // fields.
            base.SetData(data);
            
            // Here for backwards compatibility
            if (data.Contains<bool>("ignoreYDistance"))
                data.Get<bool>("ignoreYDistance", ref ignoreDistance.y);
            // Carries older "distance" and "distance2" entries of the "check" data over into the
            // check's current settings.
            check.UpgradeSchematicFloat(data, "check", "distance", "distance2");
        }

        /// <summary>
        /// Executes the node.
        /// </summary>
        /// <param name="schematic">Schematic</param>
        public override void Execute(Schematic schematic)
        {
            // The distance is reduced to a single float, so the check works only on that number
            // and never on the positions themselves.
            float distance = VectorHelper.Distance(from.GetValue(schematic), to.GetValue(schematic), ignoreDistance);
            
            // Exactly one of the two outputs is taken on every execution.
            if (check.Check(distance, schematic))
                schematic.NodeFinished(next);
            else
                schematic.NodeFinished(nextFail);
        }

        /// <inheritdoc />
        public override string GetNodeDetails()
        {
            return from + " - " + to + ": " + check;
        }
        
        /// <inheritdoc />
        public override Color EditorColor
        {
            get { return Maki.EditorSettings.valueNodeColor; }
        }
    }
}
