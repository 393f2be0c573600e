/*
 * Schematic node that stops the game through the game handler, optionally setting the initial
 * variables, and then continues.
 */
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
    [NodeInfo("Game/Game")]
    [EditorHelp("Stop Game", "Clears previous game data and stops the game, i.e. sets the game to 'Not Running'.", "")]
    public class StopGameNode : BaseSchematicNode
    {
        [EditorHelp("Init Variables", "Set the initial variables.", "")]
        public bool initVariables = false;

        //*****

        public override void Execute(Schematic schematic)
        {
            // The game is stopped before control passes on, so later nodes run with the game
            // already stopped.
            Maki.Game.StopGame(initVariables);
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return (initVariables ? "Set initial variables" : "");
        }

        public override Color EditorColor { get { return Maki.EditorSettings.gameNodeColor; } }
    }
}
