/*
 * Defines schematic nodes that read mouse, touch, gyroscope and cursor state, or change control
 * settings, while a schematic runs; one further node closes dialogues. Each node keeps its
 * settings in public fields that the attributes lay out in the editor. Each node does its work in
 * Execute(schematic) and then passes control on with schematic.NodeFinished, using next or, for
 * check nodes, next or nextFail. Nodes that write values resolve the variable key, fetch the
 * variable handlers, apply a Vector3 operator to each handler, and then hand the list to
 * Maki.Pooling. GetNodeDetails builds the summary text shown in the editor, and EditorColor takes
 * the node colour from Maki.EditorSettings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Makinom
{
    namespace Schematics
    {
        namespace Nodes
        {
            /// <summary>
            /// Writes one frame of pointer movement into a Vector3 variable. It uses either the
            /// summed movement of the current touches or the mouse delta reported by Maki.Control.
            /// </summary>
            [EditorHelp("Mouse Touch Delta", "Stores mouse or touch movement delta into a Vector3 variable.")]
            [NodeInfo("Input", "Value/Variable")]
            public class MouseTouchDeltaNode : BaseSchematicNode
            {
                /// <summary>
                /// Switches Execute between the touch branch and the mouse branch. The touch-only
                /// fields below are shown in the editor only while this is enabled.
                /// </summary>
                [EditorHelp("Use Touch", "Touch delta is used as instead of mouse delta.")]
                public bool useTouch = false;
                /// <summary>
                /// The touch branch runs only when exactly this many touches are active. With one
                /// fewer or one more finger, the delta stays zero. EditorLimit(1) keeps the value
                /// at least 1 in the editor, and that floor keeps the division in Execute off zero.
                /// </summary>
                [EditorHelp("Touch Count", "Set the number of fingers used for touch input.\nE.g.: 1 is one finger, 2 is two fingers, etc.")]
                [EditorLimit(1)]
                [EditorLayout("useTouch", true)]
                public int touchCount = 1;
                /// <summary>
                /// Turns the summed delta into a per-finger average. The divisor is touchCount, not
                /// the number of touches that actually moved. Example: with two fingers, where one
                /// moves by (4,0) and one rests, the result is (2,0).
                /// </summary>
                [EditorHelp("Split Delta", "Devide the combined delta of all touches by the touch count.")]
                [EditorLayout(endCheckGroup = true)]
                public bool splitDelta = true;
                /// <summary>
                /// Chooses which variable handlers and key receive the delta. Execute resolves both
                /// for each run.
                /// </summary>
                [EditorInfo(separator = true, titleLabel = "Variable Settings")]
                public SchematicVariableSet variable = new SchematicVariableSet();
                /// <summary>
                /// Chooses how the computed vector combines with the value already stored in the
                /// variable. With Set, a zero delta clears the variable. With Add, a zero delta
                /// leaves it as it is.
                /// </summary>
                [EditorHelp("Operator", "Defines how the variable will be changed:\n- Add: Adds the value to the current value of the variable.\n- Sub: Subtracts the value from the current value of the variable.\n- Set: Sets the current variable value to the value.\n- Cross: The cross product of the current value (left hand side) and the defined value (right hand side).\n- Min: A new vector created of the smallest values of the current value and the defined value.\n- Max: A new vector created of the largest values of the current value and the defined value.\n- Scale: Multiplies each component of the current value by the same component of the defined value.\n- Project: Projects the current value using the defined value as 'onNormal'.\n- Reflect: Reflects the current value using the defined value as 'inNormal.\nMore information on Vector3 operations can be found in the Unity documentation.")]
                [EditorInfo(separator = true)]
                public Vector3Operator vector3Operator = Vector3Operator.Set;
                /// <summary>
                /// Passed on to ChangeVector3 together with the operator, so normalization applies
                /// to the result of the operation and not to the raw delta.
                /// </summary>
                [EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.")]
                public bool normalize = false;
                
                /// <summary>
                /// A parameterless constructor that only calls the base constructor.
                /// </summary>
                public MouseTouchDeltaNode() : base()
                {
                }
                
                /// <summary>
                /// Computes the delta, writes it to every resolved handler, and then continues with
                /// next. Execution always continues, even when no touch matched; in that case a
                /// zero vector is still applied with the chosen operator.
                /// </summary>
                public override void Execute(Schematic schematic)
                {
                    // Starts at zero so that a mismatched touch count, or touches that did not
                    // move, yield a zero vector rather than stale data.
                    Vector3 delta = Vector3.zero;
                    if (useTouch)
                    {
                        // An exact match is needed. If the user puts down a third finger during a
                        // two-finger gesture, the delta drops to zero for that frame.
                        if (Input.touchCount == touchCount)
                        {
                            for (int i = 0; i < Input.touchCount; ++i)
                            {
                                Touch touch = Input.GetTouch(i);
                                // Only touches in the Moved phase add to the sum. Began,
                                // Stationary and Ended touches are skipped, although they still
                                // count toward the required touchCount.
                                if (touch.phase == TouchPhase.Moved)
                                {
                                    // Touch.deltaPosition is a Vector2. The cast sets z to 0, so
                                    // the stored vector lies in the x/y plane.
                                    delta += (Vector3)touch.deltaPosition;
                                }
                            }
                            if (splitDelta)
                            {
                                // Example: three fingers that each move by (3,6) sum to (9,18).
                                // Dividing by 3 gives back the per-finger (3,6).
                                delta /= touchCount;
                            }
                        }
                    }
                    else
                    {
                        // The mouse branch ignores touchCount and splitDelta completely.
                        delta = Maki.Control.MouseDelta;
                    }
                    
                    // The key is resolved once per execution and reused for every handler, so all
                    // handlers receive the same variable name.
                    string key = variable.key.GetValue(schematic);
                    List<VariableHandler> handlers = variable.GetHandlers(schematic);
                    for (int i = 0; i < handlers.Count; ++i)
                    {
                        // Each handler receives the same delta. The operator is applied against
                        // that handler's own current value, so results can differ between
                        // handlers.
                        variable.ChangeVector3(schematic, handlers[i], key, delta, vector3Operator, normalize);
                    }
                    // The handler list goes to the pooling collection once every handler has been
                    // changed. Nothing in this method reads the list after this call.
                    Maki.Pooling.VariableHandlerLists.Add(handlers);
                    
                    schematic.NodeFinished(next);
                }
                
                /// <summary>
                /// Example: with touch enabled and touchCount 2, the summary begins with "Touch 2:
                /// ", followed by the variable text, a space, and the operator name.
                /// </summary>
                public override string GetNodeDetails()
                {
                    return (useTouch ? "Touch " + touchCount + ": " : "Mouse: ") + variable.ToString() + " " + vector3Operator.ToString();
                }
                
                /// <summary>
                /// All input nodes share the input colour from the editor settings. Only
                /// CloseAllDialoguesNode below uses the UI colour.
                /// </summary>
                public override Color EditorColor
                {
                    get
                    {
                        return Maki.EditorSettings.inputNodeColor;
                    }
                }
            }
            
            /// <summary>
            /// Writes a pointer position into a Vector3 variable. For touch input, the position is
            /// the average of the current touches, with the y axis flipped and then mapped through
            /// the UI revert matrix. It can optionally be clamped to the default screen size and
            /// scaled into the 0 to 1 range.
            /// </summary>
            [EditorHelp("Mouse Touch Position", "Stores the mouse or touch position into a Vector3 variable.\nThe position will be calculated in the 'Default Screen Size', i.e.:\nUpper left corner: X=0, Y=0\nUpper right corner: X=default screen width, Y=0\nLower left corner: X=0, Y=default screen height\nLower right corner: X=default screen width, Y=default screen height")]
            [NodeInfo("Input", "Value/Variable")]
            public class MouseTouchPositionNode : BaseSchematicNode
            {
                /// <summary>
                /// Switches Execute between averaging touch positions and reading
                /// Maki.Control.MousePosition.
                /// </summary>
                [EditorHelp("Use Touch", "Touch position is used as instead of mouse position.")]
                public bool useTouch = false;
                /// <summary>
                /// The average of the touch positions is taken only when exactly this many touches
                /// are active. Otherwise the position stays at zero, and the clamp and normalize
                /// steps then work on that zero.
                /// </summary>
                [EditorHelp("Touch Count", "Set the number of fingers used for touch input.\nE.g.: 1 is one finger, 2 is two fingers, etc.\nWhen more than one finger is used, the avarage position of all touches is used as position.")]
                [EditorLimit(1)]
                [EditorLayout("useTouch", true, endCheckGroup = true)]
                public int touchCount = 1;
                /// <summary>
                /// Clamps each axis on its own to the range from 0 to the default screen size,
                /// before any normalization. Because of that order, a normalized result also stays
                /// within 0 to 1.
                /// </summary>
                [EditorHelp("Limit To Screen", "The position will be limited to the screen.\nPositions outside the screen will stick to the screen border, i.e.:\n- X will be between 0 and default screen width\n- Y will be between 0 and default screen height")]
                public bool limitToScreen = false;
                /// <summary>
                /// Divides x by the default screen width and y by its height. Example: with a
                /// default screen of 1920 by 1080, the position (960, 270) becomes (0.5, 0.25).
                /// </summary>
                [EditorHelp("Normalize Position", "The position will be normalized, i.e. between 0 and 1.\nUpper left corner: X=0, Y=0\nUpper right corner: X=1, Y=0\nLower left corner: X=0, Y=1\nLower right corner: X=1, Y=1")]
                public bool normalizePosition = false;
                /// <summary>
                /// Chooses the variable handlers and key that receive the position.
                /// </summary>
                [EditorInfo(separator = true, titleLabel = "Variable Settings")]
                public SchematicVariableSet variable = new SchematicVariableSet();
                /// <summary>
                /// Combines the computed position with each handler's stored value. Set replaces
                /// that value, and Add accumulates into it.
                /// </summary>
                [EditorHelp("Operator", "Defines how the variable will be changed:\n- Add: Adds the value to the current value of the variable.\n- Sub: Subtracts the value from the current value of the variable.\n- Set: Sets the current variable value to the value.\n- Cross: The cross product of the current value (left hand side) and the defined value (right hand side).\n- Min: A new vector created of the smallest values of the current value and the defined value.\n- Max: A new vector created of the largest values of the current value and the defined value.\n- Scale: Multiplies each component of the current value by the same component of the defined value.\n- Project: Projects the current value using the defined value as 'onNormal'.\n- Reflect: Reflects the current value using the defined value as 'inNormal.\nMore information on Vector3 operations can be found in the Unity documentation.")]
                [EditorInfo(separator = true)]
                public Vector3Operator vector3Operator = Vector3Operator.Set;
                /// <summary>
                /// Passed to ChangeVector3, so normalization happens after the operator has been
                /// applied. It is separate from normalizePosition above, which scales by the screen
                /// size.
                /// </summary>
                [EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.")]
                public bool normalize = false;

                /// <summary>
                /// A parameterless constructor that only calls the base constructor.
                /// </summary>
                public MouseTouchPositionNode() : base()
                {
                }
                
                /// <summary>
                /// The order matters: the raw position is computed first, then clamped, then
                /// normalized, then written to every handler, and finally execution continues with
                /// next.
                /// </summary>
                public override void Execute(Schematic schematic)
                {
                    // Stays at zero when the touch count does not match, so the later steps still
                    // run on a defined value.
                    Vector3 position = Vector3.zero;
                    if (useTouch)
                    {
                        if (Input.touchCount == touchCount)
                        {
                            for (int i = 0; i < Input.touchCount; ++i)
                            {
                                Touch touch = Input.GetTouch(i);
                                // Unlike the delta node, this adds every touch whatever its phase,
                                // so resting fingers also shift the average.
                                position += (Vector3)touch.position;
                            }
                            // Divides by touchCount, which is equal to Input.touchCount here
                            // because of the exact-match check above. The result is therefore the
                            // true average position.
                            position /= touchCount;
                            // Unity reports touch positions with y counted from the bottom of the
                            // screen. Subtracting from Screen.height counts y from the top
                            // instead. Example: with a height of 1080, y = 80 becomes 1000.
                            position.y = Screen.height - position.y; // Revert y-coordinate
                            // Maps the flipped real-screen position through the UI revert matrix,
                            // which brings it into the space the clamp and normalize steps below
                            // measure against the default screen size. The mouse branch gets its
                            // value from Maki.Control instead and skips this step.
                            position = Maki.Core.UIMatrix.RevertMatrix.MultiplyPoint3x4(position);
                        }
                    }
                    else
                    {
                        position = Maki.Control.MousePosition;
                    }

                    // Each axis is clamped on its own. Example: with a default width of 1920, x =
                    // -15 becomes 0 and x = 2000 becomes 1920, while y is checked separately.
                    if (limitToScreen)
                    {
                        if (position.x < 0)
                        {
                            position.x = 0;
                        }
                        else if (position.x > Maki.GUI.Settings.defaultScreen.x)
                        {
                            position.x = Maki.GUI.Settings.defaultScreen.x;
                        }
                        if (position.y < 0)
                        {
                            position.y = 0;
                        }
                        else if (position.y > Maki.GUI.Settings.defaultScreen.y)
                        {
                            position.y = Maki.GUI.Settings.defaultScreen.y;
                        }
                    }
                    // Runs after clamping and uses the same default screen size. When
                    // limitToScreen is off, positions outside the screen give values below 0 or
                    // above 1.
                    if (normalizePosition)
                    {
                        position.x /= Maki.GUI.Settings.defaultScreen.x;
                        position.y /= Maki.GUI.Settings.defaultScreen.y;
                    }
                    
                    // The key is resolved once and shared by all handlers in the loop below.
                    string key = variable.key.GetValue(schematic);
                    List<VariableHandler> handlers = variable.GetHandlers(schematic);
                    for (int i = 0; i < handlers.Count; ++i)
                    {
                        variable.ChangeVector3(schematic, handlers[i], key, position, vector3Operator, normalize);
                    }
                    // The handler list goes to the pooling collection after the loop, and this
                    // method does not use it again.
                    Maki.Pooling.VariableHandlerLists.Add(handlers);

                    schematic.NodeFinished(next);
                }
                
                /// <summary>
                /// Builds the same style of summary as the delta node: either "Touch n: " or
                /// "Mouse: ", then the variable and the operator.
                /// </summary>
                public override string GetNodeDetails()
                {
                    return (useTouch ? "Touch " + touchCount + ": " : "Mouse: ") + variable.ToString() + " " + vector3Operator.ToString();
                }

                public override Color EditorColor
                {
                    get
                    {
                        return Maki.EditorSettings.inputNodeColor;
                    }
                }
            }
            
            /// <summary>
            /// Turns Unity's device gyroscope on or off, using a value that can be resolved for
            /// each schematic run.
            /// </summary>
            [EditorHelp("Gyroscope Enable", "Enables or disables the gyroscope of the device.")]
            [NodeInfo("Input")]
            public class GyroscopeEnableNode : BaseSchematicNode
            {
                /// <summary>
                /// Resolved in Execute, so the target state can come from schematic data instead of
                /// a fixed editor value.
                /// </summary>
                [EditorInfo(titleLabel = "Enable/Disable Gyroscope", label = "Enable to enable the gyroscope, disable to disable it.")]
                public SchematicBool value = new SchematicBool();
                
                public GyroscopeEnableNode() : base()
                {
                }
                
                public override void Execute(Schematic schematic)
                {
                    // Writes straight to Unity's Input.gyro. The change is global and stays in
                    // effect after the schematic ends.
                    Input.gyro.enabled = value.GetValue(schematic);
                    
                    schematic.NodeFinished(next);
                }
                
                public override string GetNodeDetails()
                {
                    return value.ToString();
                }

                public override Color EditorColor
                {
                    get
                    {
                        return Maki.EditorSettings.inputNodeColor;
                    }
                }
            }
            
            /// <summary>
            /// Sets how often, in seconds, Unity's gyroscope updates its readings.
            /// </summary>
            [EditorHelp("Gyroscope Interval", "Changes the gyroscope's update interval of the device.")]
            [NodeInfo("Input")]
            public class GyroscopeIntervalNode : BaseSchematicNode
            {
                /// <summary>
                /// Resolved for each execution and assigned without any range check.
                /// </summary>
                [EditorHelp("Update Interval (s)", "The interval in seconds the gyroscope will update.")]
                public SchematicFloat value = new SchematicFloat();
                
                public GyroscopeIntervalNode() : base()
                {
                }
                
                public override void Execute(Schematic schematic)
                {
                    // Assigns the value straight to Input.gyro.updateInterval, so the setting
                    // applies to the whole application.
                    Input.gyro.updateInterval = value.GetValue(schematic);
                    
                    schematic.NodeFinished(next);
                }
                
                public override string GetNodeDetails()
                {
                    return value.ToString();
                }

                public override Color EditorColor
                {
                    get
                    {
                        return Maki.EditorSettings.inputNodeColor;
                    }
                }
            }
            
            /// <summary>
            /// Raises or lowers the player-control block by passing +1 or -1 to the schematic, then
            /// continues with next.
            /// </summary>
            [EditorHelp("Block Player Control", "Blocks or unblocks the player control.\nFor each block, the block counter will increase by 1, for each unblock, the counter will decrease by 1.\nAs long as the counter is above 0 the camera control will remain blocked.")]
            [NodeInfo("Input", "Movement/Movement")]
            public class BlockPlayerControlNode : BaseSchematicNode
            {
                /// <summary>
                /// True passes +1 and false passes -1, so every block node needs a matching unblock
                /// node to cancel it.
                /// </summary>
                [EditorHelp("Block/Unblock", "If enabled, the player control will be blocked.\nIf disabled, the player control will be unblocked.")]
                public bool block = false;
                
                public BlockPlayerControlNode() : base()
                {
                }
                
                public override void Execute(Schematic schematic)
                {
                    // The block change goes through the schematic rather than Maki.Control
                    // directly, so the schematic can take part in the bookkeeping.
                    schematic.DoPlayerBlock(block ? 1 : -1);
                    
                    schematic.NodeFinished(next);
                }
                
                public override string GetNodeDetails()
                {
                    return block ? "Block" : "Unblock";
                }

                public override Color EditorColor
                {
                    get
                    {
                        return Maki.EditorSettings.inputNodeColor;
                    }
                }
            }
            
            /// <summary>
            /// Raises or lowers the camera-control block by passing +1 or -1 to the schematic, in
            /// the same way as the player-control node.
            /// </summary>
            [EditorHelp("Block Camera Control", "Blocks or unblocks the camera control.\nFor each block, the block counter will increase by 1, for each unblock, the counter will decrease by 1.\nAs long as the counter is above 0 the camera control will remain blocked.")]
            [NodeInfo("Input", "Game Object/Camera")]
            public class BlockCameraControlNode : BaseSchematicNode
            {
                /// <summary>
                /// True passes +1 and false passes -1 to DoCameraBlock, so blocks and unblocks must
                /// be used in pairs.
                /// </summary>
                [EditorHelp("Block/Unblock", "If enabled, the camera control will be blocked.\nIf disabled, the camera control will be unblocked.")]
                public bool block = false;

                public BlockCameraControlNode() : base()
                {
                }
                
                public override void Execute(Schematic schematic)
                {
                    // Goes through the schematic, in the same way as the player block above.
                    schematic.DoCameraBlock(block ? 1 : -1);
                    
                    schematic.NodeFinished(next);
                }
                
                public override string GetNodeDetails()
                {
                    return block ? "Block" : "Unblock";
                }

                public override Color EditorColor
                {
                    get
                    {
                        return Maki.EditorSettings.inputNodeColor;
                    }
                }
            }
            
            /// <summary>
            /// Looks up a component by type name on each selected game object. If it is a
            /// Behaviour, it is added to or removed from Maki.Control's player and camera control
            /// lists, depending on blockType.
            /// </summary>
            [EditorHelp("Control Component", "Adds or removes a defined component to or from the player or camera control list.\nWhile added, the component will be enabled/disabled with the controls.\nA component can only be added once to the player or camera control list.")]
            [NodeInfo("Input")]
            public class AddControlComponentNode : BaseSchematicNode
            {
                /// <summary>
                /// The type name used for the ComponentHelper.Get lookup. The editor restricts its
                /// choices to Component-derived types.
                /// </summary>
                [EditorHelp("Component Name", "The name of the component that will be added.")]
                [EditorInfo(expandWidth = true, isClassField = true, reflectionBaseType = typeof(Component))]
                public string name = "";
                /// <summary>
                /// None removes the component from both lists. Player and Camera each add it to one
                /// list, and Both adds it to the two lists.
                /// </summary>
                [EditorHelp("Blocked By", "Select when this component will be blocked:\n- None: The component will be removed from the player and camera controls.\n- Player: When the player control is blocked.\n- Camera: When the camera control is blocked.\n- Both: When the player or camera control is blocked.")]
                public ControlBlockType blockType = ControlBlockType.Player;
                /// <summary>
                /// The objects on which the component is looked up. Execute handles every object in
                /// the selection, not only the first one.
                /// </summary>
                [EditorInfo(separator = true, titleLabel = "Object")]
                public SchematicObjectSelection usedObject = new SchematicObjectSelection();
                
                public AddControlComponentNode() : base()
                {
                }
                
                /// <summary>
                /// After the base has loaded the fields, an "onObject" entry found in the data is
                /// loaded into usedObject, so that entry takes the place of whatever the base set
                /// for the selection.
                /// </summary>
                public override void SetData(DataObject data)
                {
                    base.SetData(data);
                    if (data.Contains<DataObject>("onObject")) usedObject.SetData(data.GetFile("onObject"));
                }
                
                public override void Execute(Schematic schematic)
                {
                    // When the name is null, the node skips all lookups and pooling and goes
                    // straight on to next.
                    if (name != null)
                    {
                        List<GameObject> objects = usedObject.GetObjects(schematic);
                        for (int i = 0; i < objects.Count; ++i)
                        {
                            // Objects without a matching component return null and are skipped
                            // quietly, so a partial match across several objects is fine.
                            Component component = ComponentHelper.Get(objects[i], name);
                            // Only Behaviour components are used, because the control lists take
                            // Behaviour. Other matching components, such as a Transform, are
                            // ignored.
                            if (component != null && component is Behaviour)
                            {
                                if (blockType == ControlBlockType.None)
                                {
                                    // Removal is done for both lists whichever list the component
                                    // was added to, so one None node undoes Player, Camera or
                                    // Both.
                                    Maki.Control.RemovePlayerControl(component as Behaviour);
                                    Maki.Control.RemoveCameraControl(component as Behaviour);
                                }
                                else if (ControlBlockType.Player == blockType)
                                {
                                    Maki.Control.AddPlayerControl(component as Behaviour);
                                }
                                else if (ControlBlockType.Camera == blockType)
                                {
                                    Maki.Control.AddCameraControl(component as Behaviour);
                                }
                                else if (ControlBlockType.Both == blockType)
                                {
                                    // Both adds the component to the two lists one after the
                                    // other, so it is covered by both blocks.
                                    Maki.Control.AddPlayerControl(component as Behaviour);
                                    Maki.Control.AddCameraControl(component as Behaviour);
                                }
                            }
                        }
                        // The object list goes to the pooling collection after the loop, and this
                        // method does not read it again.
                        Maki.Pooling.GameObjectLists.Add(objects);
                    }
                    
                    schematic.NodeFinished(next);
                }
                
                public override string GetNodeDetails()
                {
                    // Example: with blockType Camera, the summary reads "Camera: " followed by the
                    // name, " on " and the object selection. With None, it begins with "Remove: ".
                    return (blockType == ControlBlockType.None ? "Remove: " : blockType + ": ") + name + " on " + usedObject;
                }

                public override Color EditorColor
                {
                    get
                    {
                        return Maki.EditorSettings.inputNodeColor;
                    }
                }
            }
            
            /// <summary>
            /// Sets Unity's global Cursor.lockState to a fixed mode, then continues with next.
            /// </summary>
            [EditorHelp("Change Cursor State", "Changes the lock state of the cursor.")]
            [NodeInfo("Input")]
            public class ChangeCursorStateNode : BaseSchematicNode
            {
                /// <summary>
                /// Assigned as it is in Execute. The change is global and stays after the schematic
                /// ends.
                /// </summary>
                [EditorHelp("Lock State", "Select the lock state the cursor will be changed to:\n- None: Cursor isn't locked.\n- Locked: Cursor is locked to the center of the game window.\n- Confined: Cursor is confined to the game window.")]
                public CursorLockMode state = CursorLockMode.None;
                
                public ChangeCursorStateNode() : base()
                {
                }
                
                /// <summary>
                /// Writes Cursor.lockState directly. The effect of each mode is defined by Unity
                /// and can differ between platforms.
                /// </summary>
                public override void Execute(Schematic schematic)
                {
                    Cursor.lockState = state;
                    
                    schematic.NodeFinished(next);
                }
                
                public override string GetNodeDetails()
                {
                    return state.ToString();
                }

                public override Color EditorColor
                {
                    get
                    {
                        return Maki.EditorSettings.inputNodeColor;
                    }
                }
            }
            
            /// <summary>
            /// Compares Unity's current Cursor.lockState with the chosen mode and branches on the
            /// result.
            /// </summary>
            [EditorHelp("Check Cursor State", "Checks the lock state of the cursor.\nIf the cursor is in the selected state, 'Success' will be executed, otherwise 'Failed'.")]
            [NodeInfo("Input", "Check/Input")]
            public class CheckCursorStateNode : BaseSchematicCheckNode
            {
                /// <summary>
                /// The mode to compare against. The check is an exact enum match.
                /// </summary>
                [EditorHelp("Lock State", "Select the lock state the cursor will be changed to:\n- None: Cursor isn't locked.\n- Locked: Cursor is locked to the center of the game window.\n- Confined: Cursor is confined to the game window.")]
                public CursorLockMode state = CursorLockMode.None;
                
                public CheckCursorStateNode() : base()
                {
                }
                
                /// <summary>
                /// On a match, execution continues with next; otherwise it continues with nextFail.
                /// Exactly one of the two branches runs.
                /// </summary>
                public override void Execute(Schematic schematic)
                {
                    if (Cursor.lockState == state)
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
                    return state.ToString();
                }

                public override Color EditorColor
                {
                    get
                    {
                        return Maki.EditorSettings.inputNodeColor;
                    }
                }
            }
            
            /// <summary>
            /// Shows or hides the system cursor through Unity's Cursor.visible, then continues with
            /// next.
            /// </summary>
            [EditorHelp("Change Cursor Visible", "Changes the visible state of the cursor.")]
            [NodeInfo("Input")]
            public class ChangeCursorVisibleNode : BaseSchematicNode
            {
                /// <summary>
                /// The default is false, so a node added without changes hides the cursor.
                /// </summary>
                [EditorHelp("Visible", "If enabled, the cursor will be visible.\nIf disabled, the cursor will be hidden.")]
                public bool visible = false;
                
                public ChangeCursorVisibleNode() : base()
                {
                }
                
                public override void Execute(Schematic schematic)
                {
                    // A global Unity setting that stays in effect after this schematic has
                    // finished.
                    Cursor.visible = visible;
                    
                    schematic.NodeFinished(next);
                }
                
                public override string GetNodeDetails()
                {
                    return visible ? "Visible" : "Hidden";
                }

                public override Color EditorColor
                {
                    get
                    {
                        return Maki.EditorSettings.inputNodeColor;
                    }
                }
            }
            
            /// <summary>
            /// Branches on whether Unity reports the cursor as visible: next when it is visible,
            /// nextFail when it is hidden.
            /// </summary>
            [EditorHelp("Is Cursor Visible", "Checks the visible state of the cursor.\nIf the cursor is visible, 'Visible' will be executed, otherwise 'Hidden'.")]
            [NodeInfo("Input", "Check/Input")]
            public class IsCursorVisibleNode : BaseSchematicCheckNode
            {
                public IsCursorVisibleNode() : base()
                {
                }
                
                /// <summary>
                /// Reads Cursor.visible at the moment the node runs, so later changes in the same
                /// frame are not seen.
                /// </summary>
                public override void Execute(Schematic schematic)
                {
                    if (Cursor.visible)
                    {
                        schematic.NodeFinished(next);
                    }
                    else
                    {
                        schematic.NodeFinished(nextFail);
                    }
                }

                /// <summary>
                /// Relabels the two outputs in the editor: output 0 is "Visible" and output 1 is
                /// "Hidden". Any other index returns an empty label.
                /// </summary>
                public override string GetNextName(int index)
                {
                    if (index == 0) return "Visible";
                    else if (index == 1) return "Hidden";
                    return "";
                }

                public override Color EditorColor
                {
                    get
                    {
                        return Maki.EditorSettings.inputNodeColor;
                    }
                }
            }
            
            /// <summary>
            /// Sets the cursor image with Cursor.SetCursor, or goes back to the default cursor when
            /// reset is on or the chosen texture is not a Texture2D.
            /// </summary>
            [EditorHelp("Change Cursor Texture", "Changes the texture of the cursor.")]
            [NodeInfo("Input")]
            public class ChangeCursorTextureNode : BaseSchematicNode
            {
                /// <summary>
                /// When true, the texture selection is skipped and SetCursor receives null. The
                /// texture field is then hidden in the editor.
                /// </summary>
                [EditorHelp("Reset", "Reset to the default cursor.")]
                public bool reset = false;
                /// <summary>
                /// Resolved for each execution. Any texture type other than Texture2D is turned
                /// into null in Execute, which also falls back to the default cursor.
                /// </summary>
                [EditorHelp("Texture 2D", "Select the texture that will be used.\nYou must select a 'Texture2D' asset.\nUse no texture to reset the cursor.")]
                [EditorLayout("reset", false, endCheckGroup = true, autoInit = true)]
                public SchematicTextureSelection texture = new SchematicTextureSelection();
                /// <summary>
                /// Passed straight to Cursor.SetCursor.
                /// </summary>
                [EditorHelp("Cursor Mode", "Select the mode of the cursor:\n- Auto: Use hardware cursors on supported platforms.\n- Force Software: Force the use of software cursors.")]
                public CursorMode mode = CursorMode.Auto;
                /// <summary>
                /// Stored as a Vector3 but passed to SetCursor, which takes a Vector2, so the z
                /// component is dropped. Example: (8, 4, 5) is used as (8, 4).
                /// </summary>
                [EditorInfo(separator = true, titleLabel = "Hot Spot", label = "The offset from the top left of the texture to use as the target point.\nMust be within the bounds of the cursor.")]
                public SchematicVector3 hotSpot = new SchematicVector3();
                
                public ChangeCursorTextureNode() : base()
                {
                }
                
                public override void Execute(Schematic schematic)
                {
                    // Reset does not even resolve the texture selection.
                    Texture texture = reset ? null : this.texture.GetTexture(schematic);
                    // The type check covers both a reset null and a non-2D texture. In both cases
                    // null is passed, and Unity then uses the default cursor image.
                    Cursor.SetCursor(texture is Texture2D ? texture as Texture2D : null, hotSpot.GetValue(schematic), mode);
                    
                    schematic.NodeFinished(next);
                }
                
                public override string GetNodeDetails()
                {
                    return reset ? "Reset" : texture.ToString();
                }

                public override Color EditorColor
                {
                    get
                    {
                        return Maki.EditorSettings.inputNodeColor;
                    }
                }
            }
            
            /// <summary>
            /// Replaces the input ID, either on the running schematic or on the global
            /// Maki.Control, with a resolved ID.
            /// </summary>
            [EditorHelp("Change Input ID", "Changes the global input ID or the schematic's input ID.\nUse this to e.g. switch to a different control style.")]
            [NodeInfo("Input")]
            public class ChangeInputIDNode : BaseSchematicNode
            {
                /// <summary>
                /// Chooses the target: the running schematic's own ID when true, or the global
                /// Maki.Control.InputID when false. Only one of the two is written.
                /// </summary>
                [EditorHelp("Change Schematic", "Change the schematic's input ID.\nIf disabled, the global input ID will be changed.")]
                public bool changeSchematic = false;
                /// <summary>
                /// Resolved through GetInputID for each run, so the ID can come from schematic
                /// data.
                /// </summary>
                public SchematicInputID inputID = new SchematicInputID();
                
                public ChangeInputIDNode() : base()
                {
                }
                
                /// <summary>
                /// The ID is resolved inside whichever branch runs, so it is looked up once per
                /// execution.
                /// </summary>
                public override void Execute(Schematic schematic)
                {
                    if (changeSchematic)
                    {
                        schematic.InputID = inputID.GetInputID(schematic);
                    }
                    else
                    {
                        Maki.Control.InputID = inputID.GetInputID(schematic);
                    }

                    schematic.NodeFinished(next);
                }
                
                public override string GetNodeDetails()
                {
                    // Example: with changeSchematic off, the summary reads "Global: " followed by
                    // the input ID text.
                    return (changeSchematic ? "Schematic: " : "Global: ") + inputID;
                }

                public override Color EditorColor
                {
                    get
                    {
                        return Maki.EditorSettings.inputNodeColor;
                    }
                }
            }
            
            /// <summary>
            /// Compares an input ID, from the schematic or from the global control, against a value
            /// check and branches to next or nextFail.
            /// </summary>
            [EditorHelp("Check Input ID", "Checks the global input ID or the schematic's input ID.\nIf the check is true, 'Success' will be executed next, otherwise 'Failed'.")]
            [NodeInfo("Input", "Check/Input")]
            public class CheckInputIDNode : BaseSchematicCheckNode
            {
                /// <summary>
                /// Chooses the ID source for the check: schematic.InputID when true, or
                /// Maki.Control.InputID when false.
                /// </summary>
                [EditorHelp("Check Schematic", "Check the schematic's input ID.\nIf disabled, the global input ID will be checked.")]
                public bool checkSchematic = false;
                /// <summary>
                /// Holds the comparison type and its value or values. It is evaluated against the
                /// chosen ID in Execute.
                /// </summary>
                [EditorHelp("Check Type", "Checks if the input ID is equal, not equal, less or greater than a defined value.\nRange inclusive checks if the input ID is between two defined values, including the values.\nRange exclusive checks if the input ID is between two defined values, excluding the values.\nApproximately checks if the input ID is similar to the defined value.")]
                [EditorInfo(separator = true)]
                public SchematicValueCheck check = new SchematicValueCheck();
                
                public CheckInputIDNode() : base()
                {
                }

                /// <summary>
                /// Loads the base data first, then passes the data and the key names "check",
                /// "checkValue" and "checkValue2" to check.UpgradeSchematicFloat.
                /// </summary>
                public override void SetData(DataObject data)
                {
                    base.SetData(data);
                    
                    check.UpgradeSchematicFloat(data, "check", "checkValue", "checkValue2");
                }
                
                public override void Execute(Schematic schematic)
                {
                    // The ID is read once, at the moment the node runs, and the check receives the
                    // schematic so that it can resolve its own values.
                    if (check.Check(checkSchematic ? schematic.InputID : Maki.Control.InputID, schematic))
                    {
                        schematic.NodeFinished(next);
                    }
                    else
                    {
                        schematic.NodeFinished(nextFail);
                    }
                }
                
                /// <summary>
                /// Shows "Schematic " or "Global " followed by the check's text.
                /// </summary>
                public override string GetNodeDetails()
                {
                    return (checkSchematic ? "Schematic " : "Global ") + check;
                }

                public override Color EditorColor
                {
                    get
                    {
                        return Maki.EditorSettings.inputNodeColor;
                    }
                }
            }
            
            /// <summary>
            /// Turns a horizontal and a vertical value into a direction based on a game object's
            /// transform, such as a camera's, and writes it into a Vector3 variable.
            /// </summary>
            [EditorHelp("Directional Joystick Input", "Stores horizontal and vertical values (e.g. input key axes) transformed by the direction of a game object (e.g. a camera) into a Vector3 variable.\nE.g. use this for joystick input based on the camera direction.")]
            [NodeInfo("Input")]
            public class DirectionalJoystickInputNode : BaseSchematicNode
            {
                /// <summary>
                /// Resolved each run and passed as the first value to
                /// TransformHelper.GetDirectionJoystick.
                /// </summary>
                [EditorHelp("Horizontal Value (X-Axis)", "Defines the value that will be used for the horizontal axis of the input.\nThis will be stored in the X-axis of the Vector3 variable, usually representing left/right movement.")]
                public SchematicFloat horizontalValue = new SchematicFloat();
                /// <summary>
                /// Resolved each run and passed as the second value to
                /// TransformHelper.GetDirectionJoystick.
                /// </summary>
                [EditorHelp("Vertical Value (Z-Axis)", "Defines the value that will be used for the vertical axis of the input.\nThis will be stored in the Z-axis of the Vector3 variable, usually representing forward/backward movement.")]
                public SchematicFloat verticalValue = new SchematicFloat();
                /// <summary>
                /// Set up to select the camera by default. Execute uses only the single object that
                /// GetObject returns.
                /// </summary>
                [EditorInfo(separator = true, titleLabel = "Object")]
                public SchematicObjectSelection usedObject = new SchematicObjectSelection(SchematicObjectType.Camera);
                /// <summary>
                /// Chooses the variable handlers and key that receive the direction.
                /// </summary>
                [EditorInfo(separator = true, titleLabel = "Variable Settings")]
                public SchematicVariableSet variable = new SchematicVariableSet();
                /// <summary>
                /// Combines the computed direction with each handler's current value.
                /// </summary>
                [EditorHelp("Operator", "Defines how the variable will be changed:\n- Add: Adds the value to the current value of the variable.\n- Sub: Subtracts the value from the current value of the variable.\n- Set: Sets the current variable value to the value.\n- Cross: The cross product of the current value (left hand side) and the defined value (right hand side).\n- Min: A new vector created of the smallest values of the current value and the defined value.\n- Max: A new vector created of the largest values of the current value and the defined value.\n- Scale: Multiplies each component of the current value by the same component of the defined value.\n- Project: Projects the current value using the defined value as 'onNormal'.\n- Reflect: Reflects the current value using the defined value as 'inNormal.\nMore information on Vector3 operations can be found in the Unity documentation.")]
                [EditorInfo(separator = true)]
                public Vector3Operator vector3Operator = Vector3Operator.Set;
                /// <summary>
                /// Passed to ChangeVector3, so normalization applies after the operator.
                /// </summary>
                [EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.")]
                public bool normalize = false;
                
                public DirectionalJoystickInputNode() : base()
                {
                }

                /// <summary>
                /// An "onObject" entry in the data is loaded into usedObject after the base load,
                /// so it takes the place of the selection read by the base.
                /// </summary>
                public override void SetData(DataObject data)
                {
                    base.SetData(data);
                    if (data.Contains<DataObject>("onObject")) usedObject.SetData(data.GetFile("onObject"));
                }
                
                public override void Execute(Schematic schematic)
                {
                    // When no object is found, the variables are left as they are, but execution
                    // still continues with next.
                    GameObject gameObject = usedObject.GetObject(schematic);
                    if (gameObject != null)
                    {
                        // Both float values are resolved here and passed, together with the
                        // object's transform, to TransformHelper.GetDirectionJoystick, which
                        // returns the direction.
                        Vector3 joystickDirection = TransformHelper.GetDirectionJoystick(horizontalValue.GetValue(schematic), verticalValue.GetValue(schematic), gameObject.transform);
                        
                        // The key is resolved once and shared by all handlers.
                        string key = variable.key.GetValue(schematic);
                        List<VariableHandler> handlers = variable.GetHandlers(schematic);
                        for (int i = 0; i < handlers.Count; ++i)
                        {
                            variable.ChangeVector3(schematic, handlers[i], key, joystickDirection, vector3Operator, normalize);
                        }
                        // The handler list goes to the pooling collection once all handlers have
                        // been changed.
                        Maki.Pooling.VariableHandlerLists.Add(handlers);
                    }

                    schematic.NodeFinished(next);
                }
                
                public override string GetNodeDetails()
                {
                    return variable + ": H=" + horizontalValue + ", V=" + verticalValue + ", " + usedObject.ToString();
                }

                public override Color EditorColor
                {
                    get
                    {
                        return Maki.EditorSettings.inputNodeColor;
                    }
                }
            }
            
            /// <summary>
            /// Asks the running schematic to close the GUI boxes it has opened, then continues with
            /// next.
            /// </summary>
            [EditorHelp("Close All Dialogues", "Closes all dialogues opened by this schematic.\nOnly dialogues from 'Show Dialogue' nodes are closed.")]
            [NodeInfo("UI/Dialogue")]
            public class CloseAllDialoguesNode : BaseSchematicNode
            {
                public CloseAllDialoguesNode() : base()
                {
                }
                
                public override void Execute(Schematic schematic)
                {
                    // Works only on the GUI boxes the schematic itself tracks, so dialogues opened
                    // elsewhere are not affected.
                    schematic.CloseAllGUIBoxes();
                    
                    schematic.NodeFinished(next);
                }
                
                public override string GetNodeDetails()
                {
                    return "Closes all 'Show Dialogue' nodes.";
                }

                /// <summary>
                /// Uses the UI node colour rather than the input colour used by the other nodes
                /// here.
                /// </summary>
                public override Color EditorColor
                {
                    get
                    {
                        return Maki.EditorSettings.uiNodeColor;
                    }
                }
            }
        }
    }
}
