using System.Collections.Generic;

using UnityEngine;

using Makinom.Schematics;

namespace Makinom.Schematics.Nodes {
    /// <summary>
    /// Check if game objects can be moved to other grid cells.
    /// *EditorHelp "Can Move Grid Cell" "Checks if game objects of grid cells can be moved within the grid.\nIf the game objects can be moved, 'Success' will be executed, otherwise 'Failed'."
    /// *NodeInfo { "Game Object/Grid" "Check/Grid" }
    /// </summary>
    [EditorHelp("Can Move Grid Cell", "Checks if game objects of grid cells can be moved within the grid.\nIf the game objects can be moved, 'Success' will be executed, otherwise 'Failed'.")]
    [NodeInfo(new string[] { "Game Object/Grid", "Check/Grid" })]
    public class CanMoveGridCellNode : BaseSchematicCheckNode {
        /// <summary>
        /// The index change in the grid, each axis (X, Y, Z) defines the change of the equivalent grid axis.\nThe values will be converted to integer numbers.
        /// </summary>
        [EditorInfo( titleLabel = "Index Change", label = "The index change in the grid, each axis (X, Y, Z) defines the change of the equivalent grid axis.\nThe values will be converted to integer numbers." )]
        public SchematicVector3 indexChange = new SchematicVector3();
        /// <summary>
        /// Either all or only one of the game objects must be able to move.
        /// </summary>
        [EditorHelp("Needed", "Either all or only one of the game objects must be able to move.")]
        [EditorInfo( isEnumToolbar = true, toolbarWidth = 75.0f )]
        public Needed needed = Needed.One;
        /// <summary>
        /// Select which grid cells are moved:\n- All: All cells will be moved.\n- Empty: Only empty cells will be moved.\n- Assigned: Only assigned cells will be moved (i.e. cells that already have a game object).\nBlocked cells will not be moved.
        /// </summary>
        [EditorHelp("Moving Cells", "Select which grid cells are moved:\n- All: All cells will be moved.\n- Empty: Only empty cells will be moved.\n- Assigned: Only assigned cells will be moved (i.e. cells that already have a game object).\nBlocked cells will not be moved.")]
        [EditorInfo( separator = true )]
        public GridCellMode movingCell = GridCellMode.All;
        /// <summary>
        /// Select which grid cells can be moved to:\n- All: All cells.\n- Empty: Only empty cells.\n- Assigned: Only assigned cells (i.e. cells that already have a game object).\nBlocked cells can't be moved to.
        /// </summary>
        [EditorHelp("Target Cells", "Select which grid cells can be moved to:\n- All: All cells.\n- Empty: Only empty cells.\n- Assigned: Only assigned cells (i.e. cells that already have a game object).\nBlocked cells can't be moved to.")]
        public GridCellMode targetCell = GridCellMode.All;
        /// <summary>
        /// Enable the axes that should loop the grid index.\nIndexes below 0 will restart at the highest index, indexes above the highest index will restart at 0.
        /// </summary>
        [EditorHelp("Loop", "Enable the axes that should loop the grid index.\nIndexes below 0 will restart at the highest index, indexes above the highest index will restart at 0.")]
        public AxisBool loop = new AxisBool();
        /// <summary>
        /// The next cell will be used if the target cell is blocked.
        /// </summary>
        [EditorHelp("Jump Over Blocked", "The next cell will be used if the target cell is blocked.")]
        public bool jumpBlocked = false;
        /// <summary>
        /// The next cell will be used if the target cell is hidden.
        /// </summary>
        [EditorHelp("Jump Over Hidden", "The next cell will be used if the target cell is hidden.")]
        public bool jumpHidden = false;
        /// <summary>
        /// Settings for the grids cells that will be used.
        /// </summary>
        [EditorInfo( "Grid Settings", "Settings for the grids cells that will be used.", "", endFoldout = true )]
        public SchematicGridIndex gridIndex = new SchematicGridIndex();

        public override void SetData(DataObject data) {
            base.SetData(data);

            if(data.Contains<bool>("loopX")) {
                data.Get<bool>("loopX", ref loop.x);
                data.Get<bool>("loopY", ref loop.y);
                data.Get<bool>("loopZ", ref loop.z);
            }
        }

        public override void Execute(Schematic schematic) {
            if(DoCheck(schematic)) {
                schematic.NodeFinished(next);
            }else {
                schematic.NodeFinished(nextFail);
            }
        }

        bool DoCheck(Schematic schematic) {
            GameObjectGrid grid = gridIndex.GetGrid(schematic);
            List<GridCell> cells = gridIndex.GetCells(grid, schematic);
            if(cells.Count > 0) {
                for(int i = 0; i < cells.Count; i++) {
                    if(CanMove(grid, cells[i], schematic)) {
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

        bool CanMove(GameObjectGrid grid, GridCell cell, Schematic schematic) {
            if(cell != null && !cell.Blocked && cell.IsMode(movingCell)) {
                Vector3 change = indexChange.GetValue(schematic);

                int x = cell.X + (int)change.x;
                if(loop.x) {
                    grid.LoopX(ref x);
                }
                int y = cell.Y + (int)change.y;
                if(loop.y) {
                    grid.LoopY(ref y);
                }
                int z = cell.Z + (int)change.z;
                if(loop.z) {
                    grid.LoopZ(ref z);
                }

                GridCell tmpTarget = grid.Get(x, y, z);
                while(tmpTarget != null && tmpTarget != cell && ((jumpBlocked && tmpTarget.Blocked) || (jumpHidden && tmpTarget.Hidden))) { // keep going until empty cell is found: if current grid cell (i.e. the moving one) or null target = not a single cell will be used
                    x += (int)change.x;
                    if(loop.x) {
                        grid.LoopX(ref x);
                    }
                    y += (int)change.y;
                    if(loop.y) {
                        grid.LoopY(ref y);
                    }
                    z += (int)change.z;
                    if(loop.z) {
                        grid.LoopZ(ref z);
                    }

                    tmpTarget = grid.Get(x, y, z);
                }

                if(tmpTarget != null && tmpTarget != cell && !tmpTarget.Blocked && tmpTarget.IsMode(targetCell)) {
                    return true;
                }
            }
            return false;
        }

        public override string GetNodeDetails() {
            return gridIndex.ToString() + ": " + indexChange.ToString();
        }
        public override Color EditorColor {
            get { return Maki.EditorSettings.gameObjectNodeColor; }
        }
    }
}
