using System.Collections.Generic;

using UnityEngine;

namespace Makinom.Schematics.Nodes {
    /// <summary>
    /// Block grid cells.
    /// *EditorHelp "Block Grid Cells" "Blocks or unblocks cells of a grid.\nBlocked grid cells can't be changed (e.g. set to a different game object)."
    /// *NodeInfo "Game Object/Grid"
    /// </summary>
    [EditorHelp("Block Grid Cells", "Blocks or unblocks cells of a grid.\nBlocked grid cells can't be changed (e.g. set to a different game object).")]
    [NodeInfo("Game Object/Grid")]
    public class BlockGridCellsNode : BaseSchematicNode {
        /// <summary>
        /// If enabled, the grid cell(s) will be blocked.\nIf disabled, the grid cell(s)  will be unblocked.
        /// </summary>
        [EditorHelp("Block/Unblock", "If enabled, the grid cell(s) will be blocked.\nIf disabled, the grid cell(s)  will be unblocked.")]
        public bool blocked = false;
        public SchematicGridIndex gridIndex = new SchematicGridIndex();

        public override void Execute(Schematic schematic) {
            List<GridCell> list = gridIndex.GetCells(schematic);
            for(int i = 0; i < list.Count; i++) {
                if(list[i] != null) {
                    list[i].Blocked = blocked;
                }
            }

            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails() {
            return gridIndex.ToString() + (blocked ? ": Blocked" : ": Unblocked");
        }
        public override Color EditorColor {
            get { return Maki.EditorSettings.gameObjectNodeColor; }
        }
    }
    /// <summary>
    /// Check if grid cell is blocked.
    /// *EditorHelp "Is Grid Cell Blocked" "Checks if a grid cell is blocked.\nIf the cell is blocked, 'Blocked' will be executed, otherwise 'Not Blocked'."
    /// *NodeInfo { "Game Object/Grid" "Check/Grid" }
    /// </summary>
    [EditorHelp("Is Grid Cell Blocked", "Checks if a grid cell is blocked.\nIf the cell is blocked, 'Blocked' will be executed, otherwise 'Not Blocked'.")]
    [NodeInfo(new string[] { "Game Object/Grid", "Check/Grid" })]
    public class IsGridCellBlockedNode : BaseSchematicCheckNode {
        [EditorHelp("Needed", "Either all or only one of the grid cells must be blocked.")]
        [EditorInfo(isEnumToolbar = true, toolbarWidth = 75.0f)]
        public Needed needed = Needed.One;
        public SchematicGridIndex gridIndex = new SchematicGridIndex();

        public override void Execute(Schematic schematic) {
            if(DoCheck(gridIndex.GetCells(schematic))) {
                schematic.NodeFinished(next);
            }else {
                schematic.NodeFinished(nextFail);
            }
        }

        public bool DoCheck(List<GridCell> list) {
            if(list.Count > 0) {
                for(int i = 0; i < list.Count; i++) {
                    if(list[i].Blocked) {
                        if(Needed.One == needed) {
                            return true;
                        }
                    }else if(needed == Needed.All) {
                        return false;
                    }
                }

                if(needed == Needed.All) {
                    return true;
                }
            }
            return false;
        }

        public override string GetNodeDetails() {
            return gridIndex.ToString();
        }
        public override string GetNextName(int index) {
            if(index == 0) {
                return "Blocked";
            }else if(index == 1) {
                return "Not Blocked";
            }
            return "";
        }
        public override Color EditorColor {
            get { return Maki.EditorSettings.gameObjectNodeColor; }
        }
    }
}
