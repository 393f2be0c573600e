/*
 * Schematic node that starts a new game through the game handler, optionally setting the initial
 * variables, and then continues.
 */
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
    [NodeInfo("Game/Game")]
    [EditorHelp("Start Game", "Clears previous game data and starts the game, i.e. sets the game to 'Running'.", "")]
    public class StartGameNode : BaseSchematicNode
    {
        [EditorHelp("Init Variables", "Set the initial variables.", "")]
        public bool initVariables = false;

        //*****

        public override void Execute(Schematic schematic)
        {
            // The flag is passed straight to NewGame. The new game starts before the node
            // finishes, so later nodes run in it.
            Maki.Game.NewGame(initVariables);
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return (initVariables ? "Set initial variables" : "");
        }

        public override Color EditorColor { get { return Maki.EditorSettings.gameNodeColor; } }
    }
}
