/*
 * Reads whether Unity physics ignores collisions between two layers and branches on the result.
 * The is2D flag chooses between the 2D and 3D physics settings. Execute evaluates both layer
 * values and queries Physics2D or Physics. It can also write the result as a bool into every
 * handler of the configured variable. It then finishes through next when collisions are ignored
 * and through nextFail when they are not, and GetNextName gives those two ports their editor
 * names.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("Check Ignore Layer Collision", "Checks if collisions between two layers are ignored.\nIf collisions are ignored, 'Ignored' will be executed, otherwise 'Not Ignored'.", "")]
    [NodeInfo("Game Object/Collider", "Check/Game Object")]
    public class CheckIgnoreLayerCollisionNode : BaseSchematicCheckNode
    {
        [EditorHelp("Use 2D", "Use 2D colliders.\nIf disabled, 3D colliders will be used.", "")]
        public bool is2D = false;

        [EditorInfo(separator = true, titleLabel = "Layer")]
        [EditorHelp("Layer", "The used layer.", "")]
        public SchematicFloat layer = new SchematicFloat();

        [EditorInfo(separator = true, titleLabel = "Layer 2")]
        [EditorHelp("Layer 2", "The used layer.", "")]
        public SchematicFloat layer2 = new SchematicFloat();

        [EditorInfo(separator = true, titleLabel = "Store Into Variable")]
        [EditorHelp("Store Into Variable", "Stores if collision between two layers is ignored into a bool variable.", "")]
        public bool store = false;
        [EditorLayout("store", true, endCheckGroup = true, autoInit = true)]
        public SchematicVariableSet variable;

        public CheckIgnoreLayerCollisionNode() : base() { }

        public override void Execute(Schematic schematic)
        {
            bool ignored = false;

            if (is2D)
            {
                // The int cast truncates the float layer values toward zero, so 8.9 queries layer
                // 8. Unity layers are numbered 0 to 31.
                ignored = Physics2D.GetIgnoreLayerCollision((int)layer.GetValue(schematic), (int)layer2.GetValue(schematic));
            }
            else
            {
                ignored = Physics.GetIgnoreLayerCollision((int)layer.GetValue(schematic), (int)layer2.GetValue(schematic));
            }

            if (store)
            {
                // The key is read once, and the same result is written under it for each handler.
                // With no handlers, nothing is stored, but the branch below still runs.
                string key = variable.key.GetValue(schematic);
                List<VariableHandler> handlers = variable.GetHandlers(schematic);
                for (int i = 0; i < handlers.Count; i++)
                {
                    variable.ChangeBool(schematic, handlers[i], key, ignored);
                }
                // The handler list goes to the pooling list after the loop and is not read again
                // here.
                Maki.Pooling.VariableHandlerLists.Add(handlers);
            }

            if (ignored)
            {
                schematic.NodeFinished(next);
            }
            else
            {
                schematic.NodeFinished(nextFail);
            }
        }

        public override string GetNodeDetails()
        {
            // Joins both layer descriptions with " - ". It appends " (2D)" only for the 2D query,
            // and the variable description only when storing is enabled.
            return layer.ToString() + " - " + layer2.ToString() + (is2D ? " (2D)" : "") + (store ? ", " + variable.ToString() : "");
        }

        public override string GetNextName(int index)
        {
            // Index 0 names the port reached through next, which is taken when collisions are
            // ignored. Index 1 names the nextFail port. Any other index gets an empty name.
            if (index == 0)
                return "Ignored";
            else if (index == 1)
                return "Not Ignored";
            return "";
        }

        public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }
    }
}
