/*
 * Schematic check node that tests whether the game's current language equals the selected language
 * ID, then continues on success or fail.
 */
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
    [NodeInfo("Game/Game", "Check/Game")]
    [EditorHelp("Check Language", "Checks the game's language.\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
    public class CheckLanguageNode : BaseSchematicCheckNode
    {
        [EditorHelp("Language", "Select the language to check for.", "")]
        [EditorInfo(DataType.LanguageID)]
        public int id = 0;

        //*****

        public override void Execute(Schematic schematic)
        {
            // This is a plain integer equality test: with id 2 the check passes only when Language
            // is 2.
            if (Maki.Game.Language == id)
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
            // The editor summary shows the name of the language being checked for.
            return Maki.Languages.GetName(id);
        }

        public override Color EditorColor { get { return Maki.EditorSettings.gameNodeColor; } }
    }
}
