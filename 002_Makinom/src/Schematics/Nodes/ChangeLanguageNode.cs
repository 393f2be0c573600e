/*
 * Schematic node that switches the game's current language to the selected language ID and then
 * continues with the next node.
 */
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
    [NodeInfo("Game/Game")]
    [EditorHelp("Change Language", "Changes the game's language.", "")]
    public class ChangeLanguageNode : BaseSchematicNode
    {
        [EditorHelp("Language", "Select the language that will be used.", "")]
        [EditorInfo(DataType.LanguageID)]
        public int id = 0;

        //*****

        public override void Execute(Schematic schematic)
        {
            // The ID is assigned before the node finishes, so nodes after this one already see the
            // new language.
            Maki.Game.Language = id;
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            // The editor summary shows the language name for the stored ID.
            return Maki.Languages.GetName(id);
        }

        public override Color EditorColor { get { return Maki.EditorSettings.gameNodeColor; } }
    }
}
