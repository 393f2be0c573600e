using System.Collections.Generic;

using UnityEngine;

using Makinom.Schematics;

namespace Makinom.Schematics.Nodes {
    /// <summary>
    /// Move game object from one grid cell to another.
    /// *EditorHelp "Move Grid Cell" "Moves game objects of grid cells within the grid.\nE.g. move game objects down by one index on the Y axis."
    /// *NodeInfo "Game Object/Grid"
    /// </summary>
    [EditorHelp("Move Grid Cell", "Moves game objects of grid cells within the grid.\nE.g. move game objects down by one index on the Y axis.")]
    [NodeInfo("Game Object/Grid")]
    public class MoveGridCellNode : BaseSchematicNode, IExecutionStarter {
        /// <summary>
        /// The index change in the grid, each axis (X, Y, Z) defines the change of the equivalent grid axis.\nThe values will be converted to integer numbers.
        /// </summary>
        [EditorInfo( titleLabel = "Index Change", label = "The index change in the grid, each axis (X, Y, Z) defines the change of the equivalent grid axis.\nThe values will be converted to integer numbers." )]
        public SchematicVector3 indexChange = new SchematicVector3();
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
        [EditorInfo( separator = true )]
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
        /// Set the position of the game object to the grid cell's position.
        /// </summary>
        [EditorHelp("Set Position", "Set the position of the game object to the grid cell's position.")]
        [EditorInfo( separator = true )]
        public bool setPosition = true;
        /// <summary>
        /// Set the rotation of the game object to the grid cell's rotation.
        /// </summary>
        [EditorHelp("Set Rotation", "Set the rotation of the game object to the grid cell's rotation.")]
        public bool setRotation = true;
        /// <summary>
        /// Mount the game object to the grid's root object.
        /// </summary>
        [EditorHelp("Mount", "Mount the game object to the grid's root object.")]
        public bool mount = true;
        /// <summary>
        /// Destroy the current game object assigned to the grid cell.\nIf disabled, the grid objects will be unmounted (if mounted to the grid's root object) and not destroyed.
        /// </summary>
        [EditorHelp("Destroy Current", "Destroy the current game object assigned to the grid cell.\nIf disabled, the grid objects will be unmounted (if mounted to the grid's root object) and not destroyed.")]
        public bool destroy = true;
        /// <summary>
        /// Select if moving the same grid cells should be repeated:\n- No: Don't repeat.\n- Yes: Define the number of times the grid cells will be moved.\n- Until One Unmovable: Repeat until one cell can't move.\n- Until All Unmovable: Repeat until all cells can't move.
        /// </summary>
        [EditorHelp("Repeat Move", "Select if moving the same grid cells should be repeated:\n- No: Don't repeat.\n- Yes: Define the number of times the grid cells will be moved.\n- Until One Unmovable: Repeat until one cell can't move.\n- Until All Unmovable: Repeat until all cells can't move.")]
        [EditorInfo( separator = true, titleLabel = "Repeat Movement" )]
        public GridMoveRepeat repeat = GridMoveRepeat.No;
        /// <summary>
        /// Repeat Number
        /// *EditorHelp "Repeat Number" "Define the number of times the movement should be repeated."
        /// *EditorLayout "repeat" GridMoveRepeat.Yes endCheckGroup autoInit
        /// </summary>
        [EditorHelp("Repeat Number", "Define the number of times the movement should be repeated.")]
        [EditorLayout("repeat", GridMoveRepeat.Yes, endCheckGroup = true, autoInit = true)]
        public SchematicFloat repeatNumber;
        /// <summary>
        /// Repeat Time (s)
        /// *EditorHelp "Repeat Time (s)" "The time in seconds before repeating the movement."
        /// *EditorLayout "repeat" GridMoveRepeat.No elseCheckGroup endCheckGroup autoInit
        /// </summary>
        [EditorHelp("Repeat Time (s)", "The time in seconds before repeating the movement.")]
        [EditorLayout("repeat", GridMoveRepeat.No, elseCheckGroup = true, endCheckGroup = true, autoInit = true)]
        public SchematicFloat repeatTimeValue;
        /// <summary>
        /// The time in seconds between moving two cells.\nOnly used if greater than 0 and more than one cell will be used.
        /// </summary>
        [EditorHelp("Time Between (s)", "The time in seconds between moving two cells.\nOnly used if greater than 0 and more than one cell will be used.")]
        [EditorInfo( separator = true )]
        public SchematicFloat timeBetweenValue = new SchematicFloat();
        /// <summary>
        /// Wait for all cells to be set before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.
        /// </summary>
        [EditorHelp("Wait Between", "Wait for all cells to be set before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.")]
        public bool waitBetween = true;
        /// <summary>
        /// Settings for the grids cells that will be used.
        /// </summary>
        [EditorInfo( "Grid Settings", "Settings for the grids cells that will be used.", "", endFoldout = true )]
        public SchematicGridIndex gridIndex = new SchematicGridIndex();
        /// <summary>
        /// Select if swapping the game objects should be animated:\n- None: No animation.\n- Interpolate: Interpolate between the current position and rotation and target position and rotation of the game objects. Requires 'Set Position' or 'Set Rotation' to be enabled to allow interpolating.\n- Machine: Start a machine using the moving game objects. Grid 1 cells will be used as machine object, grid 2 cells as starting object.
        /// </summary>
        [EditorHelp("Animate Swapping", "Select if swapping the game objects should be animated:\n- None: No animation.\n- Interpolate: Interpolate between the current position and rotation and target position and rotation of the game objects. Requires 'Set Position' or 'Set Rotation' to be enabled to allow interpolating.\n- Machine: Start a machine using the moving game objects. Grid 1 cells will be used as machine object, grid 2 cells as starting object.")]
        [EditorInfo("Animation Settings", "You can optionally animate swapping the game objects.")]
        public GridAnimateType animate = GridAnimateType.None;
        /// <summary>
        /// If waiting the next grid cell movement won't be started until the current movement is finished.
        /// </summary>
        [EditorHelp("Wait", "Wait until the movement has finished before the next move starts.")]
        public bool waitMove = false;
        /// <summary>
        /// The interpolation used for moving the objects.
        /// </summary>
        [EditorHelp("Interpolation", "The interpolation used for moving the objects.")]
        public EaseType moveInterpolation = EaseType.Linear;
        /// <summary>
        /// Move Time (s)
        /// *EditorHelp "Move Time (s)" "The time in seconds used to move the objects."
        /// *EditorLayout "animate" GridAnimateType.Interpolate autoInit
        /// </summary>
        [EditorHelp("Move Time (s)", "The time in seconds used to move the objects.")]
        [EditorLayout("animate", GridAnimateType.Interpolate, autoInit = true)]
        public SchematicFloat moveTimeValue;
        /// <summary>
        /// Movement Settings
        /// *EditorLayout "setPosition" true endCheckGroup
        /// </summary>
        [EditorInfo(separator = true, titleLabel = "Movement Settings")]
        [EditorLayout("setPosition", true, endCheckGroup = true)]
        public MoveComponentSettings componentSettings = new MoveComponentSettings(MoveComponentType.Auto);
        /// <summary>
        /// Rotation Settings
        /// *EditorLayout "setRotation" true endCheckGroup endGroups 2
        /// </summary>
        [EditorInfo(separator = true, titleLabel = "Rotation Settings")]
        [EditorLayout("setRotation", true, endCheckGroup = true, endGroups = 2)]
        public RotationComponentSettings rotationSettings = new RotationComponentSettings(RotationComponentType.Auto);
        /// <summary>
        /// Machine Start Settings
        /// *EditorLayout "animate" GridAnimateType.Machine autoInit
        /// </summary>
        [EditorLayout("animate", GridAnimateType.Machine, autoInit = true)]
        public SchematicMachineStart machineStart;
        /// <summary>
        /// Store the indexes of the used cells into Vector3 variables.
        /// *EditorHelp "Store Cell Indexes" "Store the indexes of the used cells into Vector3 variables."
        /// *EditorInfo separator titleLabel "Store Cell Indexes"
        /// *EditorLayout "machineStart.shareVariables" true
        /// </summary>
        [EditorHelp("Store Cell Indexes", "Store the indexes of the used cells into Vector3 variables.")]
        [EditorInfo(separator = true, titleLabel = "Store Cell Indexes")]
        [EditorLayout("machineStart.shareVariables", true)]
        public bool machineStoreCells = false;
        /// <summary>
        /// Cell 1 Key
        /// *EditorHelp "Cell 1 Key" "Define the variable key used to store the used cell of grid 1 into a Vector3 variable."
        /// *EditorLayout "machineStoreCells" true autoInit
        /// </summary>
        [EditorHelp("Cell 1 Key", "Define the variable key used to store the used cell of grid 1 into a Vector3 variable.")]
        [EditorLayout("machineStoreCells", true, autoInit = true)]
        public SchematicString machineCellKey;
        /// <summary>
        /// Cell 2 Key
        /// *EditorHelp "Cell 2 Key" "Define the variable key used to store the used cell of grid 2 into a Vector3 variable."
        /// </summary>
        [EditorHelp("Cell 2 Key", "Define the variable key used to store the used cell of grid 2 into a Vector3 variable.")]
        [EditorLayout(autoInit = true)]
        public SchematicString machineCellKey2;
        /// <summary>
        /// Variable Origin
        /// *EditorInfo endFoldout
        /// *EditorLayout autoInit endCheckGroup endGroups 3
        /// </summary>
        [EditorInfo(endFoldout = true)]
        [EditorLayout(autoInit = true, endCheckGroup = true, endGroups = 3)]
        public SchematicVariableOriginSet machineVariableOrigin;
        /// <summary>
        /// Use the moving game objects to change selected data.
        /// *EditorHelp "Change Selected Data" "Use the moving game objects to change selected data."
        /// *EditorInfo "Selected Data Settings" "Use the game objects that are moved to change selected data."
        /// </summary>
        [EditorHelp("Change Selected Data", "Use the moving game objects to change selected data.")]
        [EditorInfo("Selected Data Settings", "Use the game objects that are moved to change selected data.")]
        public bool changeSelectedData = false;
        /// <summary>
        /// Game objects of hidden cells will be used to change the selected data.\nIf disabled, only game objects of visible cells will be used.
        /// *EditorHelp "Use Hidden Cells" "Game objects of hidden cells will be used to change the selected data.\nIf disabled, only game objects of visible cells will be used."
        /// *EditorInfo endFoldout
        /// *EditorLayout endCheckGroup
        /// </summary>
        [EditorHelp("Use Hidden Cells", "Game objects of hidden cells will be used to change the selected data.\nIf disabled, only game objects of visible cells will be used.")]
        [EditorInfo(endFoldout = true)]
        [EditorLayout(endCheckGroup = true)]
        public bool objectChangeUseHiddenCells = false;
        /// <summary>
        /// Selected Data Changes
        /// *EditorLayout "changeSelectedData" true autoInit
        /// </summary>
        [EditorLayout("changeSelectedData", true, autoInit = true)]
        public SchematicSelectedDataChange dataChange;

        Schematic schematic;
        GameObjectGrid grid;
        List<GridCell> cells; // used for moving
        List<GridCell> movedCells; // used for moving
        List<GameObject> movedObjects;
        List<GridCell> repeatCells; // used for checking if a repeat is possible
        List<GridCell> repeatMovedCells; // used for checking if a repeat is possible
        int index = 0;
        int tmpRepeatNumber = 0;
        float tmpMoveTime = 0.0f;
        float tmpTimeBetween = 0.0f;

        public override void SetData(DataObject data) {
            base.SetData(data);
            if(data.Contains<float>("repeatTime")) {
                float v = 0.0f;
                data.Get<float>("repeatTime", ref v);
                repeatTimeValue = new SchematicFloat(v);

                data.Get<float>("moveTime", ref v);
                moveTimeValue = new SchematicFloat(v);

                data.Get<float>("timeBetween", ref v);
                timeBetweenValue = new SchematicFloat(v);
            }
            if(data.Contains<bool>("loopX")) {
                data.Get<bool>("loopX", ref loop.x);
                data.Get<bool>("loopY", ref loop.y);
                data.Get<bool>("loopZ", ref loop.z);
            }
            if(data.Contains<bool>("changeFoundObjects")) {
                data.Get<bool>("changeFoundObjects", ref changeSelectedData);
            }
            if(data.Contains<DataObject>("objectChange") && changeSelectedData) {
                dataChange = new SchematicSelectedDataChange();
                dataChange.SetData(data.GetFile("objectChange"));
            }
        }

        public override void Execute(Schematic schematic) {
            this.schematic = schematic;
            tmpRepeatNumber = GridMoveRepeat.Yes == repeat ? (int)repeatNumber.GetValue(schematic) : 0;
            index = 0;

            grid = gridIndex.GetGrid(schematic);
            cells = gridIndex.GetCells(grid, schematic);

            if(cells.Count > 0) {
                ArrayHelper.GetBlank(ref movedCells);

                movedObjects = changeSelectedData ? Maki.Pooling.GameObjectLists.Get() : null;

                tmpMoveTime = GridAnimateType.Interpolate == animate ? Mathf.Max(0.0f, moveTimeValue.GetValue(schematic)) : 0.0f;
                tmpTimeBetween = Mathf.Max(0.0f, timeBetweenValue.GetValue(schematic));

                Continue(schematic);
                if(!waitBetween) {
                    schematic.NodeFinished(next);
                }
            }else {
                schematic.NodeFinished(next);
            }
        }

        public override void Continue(Schematic schematic) {
            bool checkEnd = true;
            float waitTime = 0.0f;

            GridCell tmpTarget = null;
            if(!movedCells.Contains(cells[index]) && CanMove(grid, cells[index], out tmpTarget, schematic) && !movedCells.Contains(tmpTarget)) {
                movedCells.Add(tmpTarget); // add to list, so it can't be used again in the current move
                
                GridCell current = cells[index];
                if(GridMoveRepeat.No != repeat) { // repeat
                    cells[index] = tmpTarget;
                }
                index++;

                if(waitBetween) {
                    waitTime = tmpTimeBetween;
                }

                if(changeSelectedData && !movedObjects.Contains(current.GameObject)) {
                    movedObjects.Add(current.GameObject);
                }
                GridCellMove move = new GridCellMove(grid, current, tmpTarget, setPosition, setRotation, mount, destroy);
                if(GridAnimateType.None == animate || tmpTarget.Hidden) {
                    move.Move();
                }else if(GridAnimateType.Interpolate == animate) {
                    bool interpolate = false;
                    NotifyChanged[] actions = waitMove ? new NotifyChanged[] { new NotifyChanged(MoveEnded) } : null;

                    if(current.GameObject != null) {
                        if(setPosition) {
                            interpolate = true;
                            ComponentHelper.Get<Behaviours.MoverComponent>(current.GameObject).MoveToPosition(componentSettings, false, false, rotationSettings, grid.GameObject.transform.TransformPoint(tmpTarget.Position), moveInterpolation, tmpMoveTime, schematic.GetDeltaTime, actions);
                            actions = null;
                        }

                        if(setRotation) {
                            interpolate = true;
                            ComponentHelper.Get<Behaviours.RotatorComponent>(current.GameObject).Rotation(rotationSettings, tmpMoveTime, grid.GameObject.transform.eulerAngles + tmpTarget.Rotation, schematic.GetDeltaTime, actions);
                            actions = null;
                        }
                    }

                    if(interpolate) {
                        move.Set(tmpMoveTime);
                        if(waitMove) {
                            checkEnd = false;
                        }
                    }else {
                        move.Move();
                    }
                }else if(GridAnimateType.Machine == animate) {
                    // share
                    if(machineStart.shareVariables && machineStoreCells) {
                        string key1 = machineCellKey.GetValue(schematic);
                        string key2 = machineCellKey2.GetValue(schematic);
                        List<VariableHandler> list = machineVariableOrigin.GetHandlers(schematic);
                        for(int i = 0; i < list.Count; i++) {
                            machineVariableOrigin.ChangeVector3(schematic, list[i], key1, new Vector3(current.X, current.Y, current.Z), Vector3Operator.Set, false);
                            machineVariableOrigin.ChangeVector3(schematic, list[i], key2, new Vector3(tmpTarget.X, tmpTarget.Y, tmpTarget.Z), Vector3Operator.Set, false);
                        }
                        Maki.Pooling.VariableHandlerLists.Add(list);
                    }

                    // start
                    if(machineStart.IsMulti) {
                        machineStart.Start(schematic, null, current.GameObject, tmpTarget.GameObject, move.Move);
                    }else {
                        checkEnd = false;
                        machineStart.Start(schematic, this, current.GameObject, tmpTarget.GameObject, move.Move);
                    }
                }
            }else {
                index++;
            }
            
            if(checkEnd) {
                CheckEnd(waitTime);
            }
        }

        void RepeatMove(Schematic schematic) {
            float repeatTime = Mathf.Max(0.0f, repeatTimeValue.GetValue(schematic));
            if(GridAnimateType.Interpolate == animate && !waitMove) {
                repeatTime += tmpMoveTime; // add move time to wait time, to wait for movement animation to finish
            }

            index = 0;
            ArrayHelper.GetBlank(ref movedCells);
            if(repeatTime > 0.0f) {
                schematic.StartContinue(repeatTime, this);
            }else {
                Continue(schematic);
            }
        }


        void NextNode() {
            if(changeSelectedData) {
                if(!objectChangeUseHiddenCells) {
                    for(int i = 0; i < movedObjects.Count; i++) {
                        if(movedObjects[i] == null || !movedObjects[i].activeSelf) {
                            movedObjects.RemoveAt(i--);
                        }
                    }
                }

                dataChange.Change(movedObjects, schematic, true);
                movedObjects = null;
            }

            if(movedCells != null) {
                movedCells.Clear();
            }

            if(waitBetween) {
                float waitTime = GridAnimateType.Interpolate == animate && !waitMove ? tmpMoveTime : 0.0f; // wait for animation when waiting for each move
                if(waitTime > 0.0f) {
                    schematic.StartTime(waitTime, next);
                }else {
                    schematic.NodeFinished(next);
                }
            }
        }

        void CheckEnd(float waitTime) {
            if(schematic != null) {
                if(index < cells.Count) {
                    if(waitTime > 0.0f) {
                        schematic.StartContinue(waitTime, this);
                    }else {
                        Continue(schematic);
                    }
                }else {
                    if(repeat == GridMoveRepeat.No) {
                        NextNode();
                    }else if(GridMoveRepeat.Yes == repeat) {
                        tmpRepeatNumber--;
                        if(tmpRepeatNumber <= 0) {
                            NextNode();
                        }else {
                            RepeatMove(schematic);
                        }
                    }else if(GridMoveRepeat.UntilOneUnmovable == repeat) {
                        if(RepeatCheck(schematic, Needed.All)) {
                            RepeatMove(schematic);
                        }else {
                            NextNode();
                        }
                    }else if(GridMoveRepeat.UntilAllUnmovable == repeat) {
                        if(RepeatCheck(schematic, Needed.One)) {
                            RepeatMove(schematic);
                        }else {
                            NextNode();
                        }
                    }
                }
            }
        }

        public void MoveEnded() {
            CheckEnd(waitBetween ? tmpTimeBetween : 0.0f);
        }

        public void ExecutionEnded(GameObject startingObject) {
            CheckEnd(waitBetween ? tmpTimeBetween : 0.0f);
        }
        public void DontDestroy() {
        }
        public GameObject GameObject {
            get { return null; }
        }
        public bool Enabled {
            get {return true; }
        }

        /// <summary>
        /// Checks if the grid objects can be moved again after the moves have been done.
        /// 
        /// Copies the grid and checks if the cells can be moved again. Swaps cell game objects in the copy
        /// if possible, as the objects will be moved in the real grid.
        /// </summary>
        /// <param name="schematic">The schematic for retrieving values.</param>
        /// <returns>True if the game objects can be moved, otherwise false.</returns>
        bool RepeatCheck(Schematic schematic, Needed needed) {
            if(cells.Count > 0) {
                GameObjectGrid copy = grid.GetCopy();

                ArrayHelper.GetBlank(ref repeatCells);
                ArrayHelper.GetBlank(ref repeatMovedCells);

                for(int i = 0; i < cells.Count; i++) {
                    repeatCells.Add(copy.Get(cells[i].X, cells[i].Y, cells[i].Z));
                }

                GridCell tmpTarget = null;
                for(int i = 0; i < repeatCells.Count; i++) {
                    if(!repeatMovedCells.Contains(repeatCells[i]) && CanMove(copy, repeatCells[i], out tmpTarget, schematic) && !repeatMovedCells.Contains(tmpTarget)) {
                        if(Needed.One == needed) {
                            repeatCells.Clear();
                            repeatMovedCells.Clear();
                            return true;
                        }

                        repeatMovedCells.Add(tmpTarget); // add to list, so it can't be used again in the current move
                        tmpTarget.GameObject = repeatCells[i].GameObject;
                        repeatCells[i].GameObject = null;
                        repeatCells[i] = tmpTarget;
                    }else if(needed == Needed.All) {
                        repeatCells.Clear();
                        repeatMovedCells.Clear();
                        return false;
                    }
                }

                if(needed == Needed.All) {
                    repeatCells.Clear();
                    repeatMovedCells.Clear();
                    return true;
                }
            }
            return false;
        }

        bool CanMove(GameObjectGrid grid, GridCell cell, out GridCell tmpTarget, Schematic schematic) {
            tmpTarget = null;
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

                tmpTarget = grid.Get(x, y, z);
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
