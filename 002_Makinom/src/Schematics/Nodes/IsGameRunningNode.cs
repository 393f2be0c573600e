/*
 * Schematic check node that branches on whether the game is currently running: execution continues
 * on the success link when Maki.Game.Running is true and on the failure link otherwise.
 */
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
    [NodeInfo("Game/Game", "Check/Game")]
    [EditorHelp("Is Game Running", "Checks if the game is running.\nIf the game is running, 'Success' is executed, otherwise 'Failed'.", "")]
    public class IsGameRunningNode : BaseSchematicCheckNode
    {
        public override void Execute(Schematic schematic)
        {
            if (Maki.Game.Running)
            {
                schematic.NodeFinished(next);
            }
            else
            {
                schematic.NodeFinished(nextFail);
            }
        }

        public override Color EditorColor { get { return Maki.EditorSettings.gameNodeColor; } }
    }
}
