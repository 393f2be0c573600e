using System.Collections.Generic;

using UnityEngine;

namespace Makinom.Schematics.Nodes {
    /// <summary>
    /// Hide or unhide grid cells.
    /// *EditorHelp "Hide Grid Cells" "Hides or unhides cells of a grid.\nGame objects of hidden grid cells are disabled."
    /// *NodeInfo "Game Object/Grid"
    /// </summary>
    [EditorHelp("Hide Grid Cells", "Hides or unhides cells of a grid.\nGame objects of hidden grid cells are disabled.")]
    [NodeInfo("Game Object/Grid")]
    public class HideGridCellsNode : BaseSchematicNode {
        /// <summary>
        /// If enabled, the grid cell(s) will be hidden.\nIf disabled, the grid cell(s)  will be unhidden.
        /// </summary>
        [EditorHelp("Hide/Unhide", "If enabled, the grid cell(s) will be hidden.\nIf disabled, the grid cell(s)  will be unhidden.")]
        public bool hide = false;
        public SchematicGridIndex gridIndex = new SchematicGridIndex();

        public override void Execute(Schematic schematic) {
            List<GridCell> list = gridIndex.GetCells(schematic);
            for(int i = 0; i < list.Count; i++) {
                if(list[i] != null) {
                    list[i].Hidden = hide;
                }
            }

            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails() {
            return gridIndex.ToString() + (hide ? ": Hide" : ": Unhide");
        }
        public override Color EditorColor {
            get { return Maki.EditorSettings.gameObjectNodeColor; }
        }
    }
}
