/*
 * Schematic node that applies a list of game state changes in array order and then passes control
 * to the next node. Its editor summary lists every change, separated by commas.
 */
using UnityEngine;
using System.Text;

using Makinom.Schematics;

namespace Makinom.Schematics.Nodes
{
    [NodeInfo("Game/Game")]
    [EditorHelp("Change Game State", "Activates or inactivates a game state.", "")]
    public class ChangeGameStateNode : BaseSchematicNode
    {
        [EditorArray(true, "Add Game State", "Adds a game state that will be changed.", "",
            "Remove", "Removes this game state.", "", removeType = DataType.Int32, removeCheckField = "stateID")]
        public GameStateChange[] stateChange = new GameStateChange[0];

        //*****

        public override void Execute(Schematic schematic)
        {
            // An empty array changes nothing, but the node still finishes and moves on.
            for (int i = 0; i < stateChange.Length; i++)
            {
                stateChange[i].Change();
            }

            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < stateChange.Length; i++)
            {
                // The separator is added only once something has been written, so two entries "A"
                // and "B" give "A, B" with no leading comma.
                if (sb.Length > 0)
                {
                    sb.Append(", ");
                }

                sb.Append(stateChange[i].ToString());
            }

            return sb.ToString();
        }

        public override Color EditorColor { get { return Maki.EditorSettings.gameNodeColor; } }
    }
}
