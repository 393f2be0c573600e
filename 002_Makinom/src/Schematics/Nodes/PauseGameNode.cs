/*
 * Schematic node that pauses or unpauses the game according to a boolean resolved from the
 * schematic, then continues on its single next link.
 */
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
    [NodeInfo("Game/Game")]
    [EditorHelp("Pause Game", "Pauses or unpauses the game.", "")]
    public class PauseGameNode : BaseSchematicNode
    {
        [EditorInfo(titleLabel = "Pause State")]
        public SchematicBool pause = new SchematicBool();

        //*****

        public override void Execute(Schematic schematic)
        {
            // Pause time and freeze behaviour come from the global game controls, not from the
            // node, so every Pause Game node uses the same settings.
            Maki.Game.PauseGame(pause.GetValue(schematic), Maki.GameControls.pauseTime, Maki.GameControls.freezePause);
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails() { return "Pause: " + pause.ToString(); }
        public override Color EditorColor { get { return Maki.EditorSettings.gameNodeColor; } }
    }
}
