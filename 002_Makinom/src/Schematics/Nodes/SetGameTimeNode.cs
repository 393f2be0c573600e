/*
 * Schematic node that overwrites the game's running time with a float resolved from the schematic,
 * then continues on its next link.
 */
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
    [NodeInfo("Game/Game")]
    [EditorHelp("Set Game Time", "Set the game's running time.", "")]
    public class SetGameTimeNode : BaseSchematicNode
    {
        [EditorHelp("Game Time (s)", "The time in seconds the game time will be set to.", "")]
        public SchematicFloat value = new SchematicFloat();

        //*****

        public override void Execute(Schematic schematic)
        {
            // The resolved value is assigned with no range check in this node; for example, 0 sets
            // the game time back to zero seconds.
            Maki.Game.GameTime = value.GetValue( schematic );
            schematic.NodeFinished( next );
        }

        public override string GetNodeDetails() { return value.ToString(); }
        public override Color EditorColor { get { return Maki.EditorSettings.gameNodeColor; } }
    }
}
