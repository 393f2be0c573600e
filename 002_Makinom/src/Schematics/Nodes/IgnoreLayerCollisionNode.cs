/*
 * Turns collisions between two physics layers off or on through Unity's layer collision settings,
 * using Physics2D or Physics depending on is2D, then always continues on the next path.
 */
using Makinom.Schematics;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("Ignore Layer Collision", "Enables or disables ignoring collision between colliders on two layers.\nIf collisions are ignored, collision and trigger events wont be received between all affected colliders.")]
    [NodeInfo("Game Object/Collider")]
    public class IgnoreLayerCollisionNode : BaseSchematicNode
    {
        [EditorHelp("Use 2D", "Use 2D colliders.\nIf disabled, 3D colliders will be used.")]
        public bool is2D = false;
        /// <summary>
        /// Stored as a float and cast to int in Execute, which drops the fraction, so 8.7 becomes
        /// layer 8.
        /// </summary>
        [EditorHelp("Layer", "The used layer.")]
        [EditorInfo(separator = true, titleLabel = "Layer")]
        public SchematicFloat layer = new SchematicFloat();
        [EditorHelp("Layer 2", "The used layer.")]
        [EditorInfo(separator = true, titleLabel = "Layer 2")]
        public SchematicFloat layer2 = new SchematicFloat();

        [EditorInfo(separator = true, titleLabel = "Ignore", label = "If 'true', collisions will be ignored.\nIf 'false', collisions will be received")]
        public SchematicBool ignore = new SchematicBool();

        /// <summary>
        /// All three values are read again on each run. The change affects every collider on those
        /// layers, not just colliders from a particular selection.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            if (is2D)
            {
                Physics2D.IgnoreLayerCollision((int)layer.GetValue(schematic), (int)layer2.GetValue(schematic), ignore.GetValue(schematic));
            }
            else
            {
                Physics.IgnoreLayerCollision((int)layer.GetValue(schematic), (int)layer2.GetValue(schematic), ignore.GetValue(schematic));
            }
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            // Builds the node summary as both layers joined by ' - ', a ' (2D)' marker when is2D
            // is set, then the ignore setting.
            return layer.ToString() + " - " + layer2.ToString() + (is2D ? " (2D): " : ": ") + ignore.ToString();
        }

        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.gameObjectNodeColor;
            }
        }
    }
}
