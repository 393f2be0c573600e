/*
 * Schematic check node that compares the game's running time with a configured value check and
 * continues on the success or fail link. SetData loads the saved settings and also passes older
 * stored fields into the check.
 */
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
    [NodeInfo("Game/Game", "Check/Game")]
    [EditorHelp("Check Game Time", "Set the game's running time.\nIf the check is valid, 'Success' is executed, otherwise 'Failed'.", "")]
    public class CheckGameTimeNode : BaseSchematicCheckNode
    {
        [EditorHelp("Check Type", "The check is valid if the current game time is equal, not equal, less or greater than the defined value.\nRange inclusive checks if the current game time is between two defined values, including the values.\nRange exclusive checks if the current game time is between two defined values, excluding the values.\nApproximately checks if the current game time is similar to the defined value.", "")]
        public SchematicValueCheck check = new SchematicValueCheck();

        //*****

        public override void SetData( DataObject data )
        {
            // Base data loads first. Then the keys checkType, value and value2 from the same data
            // go to the check, so settings stored under those names carry over.
            base.SetData( data );
            check.UpgradeSchematicFloat( data, "checkType", "value", "value2" );
        }

        public override void Execute( Schematic schematic )
        {
            // GameTime is read when the node executes. The schematic is passed along so the check
            // can resolve its own values for this run.
            if (check.Check( Maki.Game.GameTime, schematic ))
            {
                schematic.NodeFinished( next );
            }
            else
            {
                schematic.NodeFinished( nextFail );
            }
        }

        public override string GetNodeDetails() { return check.ToString(); }
        public override Color EditorColor { get { return Maki.EditorSettings.gameNodeColor; } }
    }
}
