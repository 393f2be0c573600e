/*
 * Schematic check node that evaluates a game state condition and branches on the result. A passing
 * check continues on the success link and a failing one on the fail link.
 */
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
    [NodeInfo("Game/Game", "Check/Game")]
    [EditorHelp("Check Game State", "Checks if game states are active or inactive.\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
    public class CheckGameStateNode : BaseSchematicCheckNode
    {
        public GameStateCondition gameState = new GameStateCondition();

        //*****

        public override void Execute(Schematic schematic)
        {
            // On each run exactly one of the two links is taken, so the schematic always goes on.
            if (gameState.Check())
            {
                schematic.NodeFinished(next);
            }
            else
            {
                schematic.NodeFinished(nextFail);
            }
        }

        public override string GetNodeDetails() { return gameState.ToString(); }
        public override Color EditorColor { get { return Maki.EditorSettings.gameNodeColor; } }
    }
}
