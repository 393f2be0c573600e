/*
 * Schematic node that asks Unity to unload unused assets and then continues immediately.
 */
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
    [NodeInfo("Game/Game")]
    [EditorHelp("Unload Unused Assets", "Unloads assets that are not used.", "")]
    public class UnloadUnusedAssetsNode : BaseSchematicNode
    {
        public override void Execute( Schematic schematic )
        {
            // The asynchronous operation this returns is ignored, so the next node does not wait
            // for unloading to complete.
            Resources.UnloadUnusedAssets();

            schematic.NodeFinished( next );
        }

        public override Color EditorColor { get { return Maki.EditorSettings.gameNodeColor; } }
    }
}
