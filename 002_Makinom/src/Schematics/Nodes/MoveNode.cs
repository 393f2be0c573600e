/*
 * Applies one step of movement to each selected object and finishes at once, so it is meant to be
 * run repeatedly. For each object the change vector is built in a fixed order: optional
 * camera-relative X/Z, axis locking, then either local-to-world conversion or facing. Next come
 * the speed (optionally smoothed toward the object's current ObjectChanges speed), clamping or
 * scaling, gravity and delta time. componentSettings.ChangePosition then applies the result. No
 * state is kept between calls.
 */
using Makinom.Behaviours;
using Makinom.Schematics;
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("Move", "Moves a game object - use this node for 'Update' type machines/schematics.\nThis node will only move the game object a tiny distance and needs to be called repeatedly, e.g. in a 'Tick' machine.")]
    [NodeInfo("Movement/Movement")]
    public class MoveNode : BaseSchematicNode
    {
        [EditorInfo(titleLabel = "Moving Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        public MoveComponentSettings componentSettings = new MoveComponentSettings(MoveComponentType.Auto);

        [EditorInfo(separator = true, titleLabel = "Move Change")]
        public SchematicVector3 change = new SchematicVector3();

        [EditorHelp("Use Camera Direction", "Transform the horizontal (X-axis) and vertical (Z-axis) values using the current direction of the schematic's camera.\nYou can alternatively use the 'Directional Joystick Input' node to use a different game object's direction.")]
        public bool useCameraDirection = false;

        [EditorHelp("Speed", "The speed used to move the game object.")]
        [EditorInfo(separator = true, titleLabel = "Speed Settings")]
        public SchematicFloat speed = new SchematicFloat(1.0f);

        /// <summary>
        /// Example: (1,0,1) at speed 5 scales to about 7.07, which is clamped back to 5.
        /// </summary>
        [EditorHelp("Clamp Magnitude", "Make sure the the movement vector's magnitute doesn't exceed the speed.\nPrevents diagonal movement from being faster than vertical or horizontal movement.")]
        public bool clampMagnitude = true;

        [EditorHelp("Speed Smoothing", "Select how the speed will change over time:\n- None: So smoothing, the defined speed will be used directly.\n- Lerp: Interpolates between the object's current speed and the defined speed.\n- Smooth Step: Same as 'Lerp', but will gradually speed up at the start and slow down at the end.")]
        [EditorInfo(separator = true, titleLabel = "Speed Smoothing")]
        public FloatSmoothing smoothing = FloatSmoothing.None;
        /// <summary>
        /// Smoothing only runs when this resolves above 0 and the object has an ObjectChanges
        /// component; otherwise the raw speed is used.
        /// </summary>
        [EditorHelp("Smooth Value", "Define the value used for smoothing the speed.\nThe value has to be above 0.")]
        [EditorLayout(endCheckGroup = true, autoInit = true)]
        public SchematicFloat smoothValue;

        [EditorHelp("Speed Type", "Select if the horizontal or vertical speed will be used for smoothing.")]
        [EditorInfo(label = "Speed smoothing can result in a lower maximum speed.")]
        [EditorLayout("smoothing", FloatSmoothing.None, elseCheckGroup = true)]
        public ColumnFill smoothSpeedType = ColumnFill.Horizontal;

        [EditorHelp("Add Gravity", "Add gravity to the movement.")]
        [EditorInfo(separator = true, titleLabel = "Gravity")]
        public bool addGravity = false;

        [EditorLayout("addGravity", true, endCheckGroup = true)]
        public SchematicVector3 gravity = new SchematicVector3(typeof(SchematicVector3_Gravity3DType));

        [EditorHelp("Use Delta Time", "Multiply the move change vector with Time.deltaTime.")]
        [EditorInfo(separator = true)]
        public bool useDeltaTime = true;

        [EditorHelp("Local Space", "The movement will be made in local space of the object.\nIf disabled, the movement is in global space.")]
        public bool localSpace = false;

        // local false, faceDirection default false
        [EditorHelp("Face Direction", "Look into the direction the object is moving.")]
        [EditorInfo(separator = true, titleLabel = "Rotation Settings")]
        [EditorLayout("localSpace", false, setDefault = true, defaultValue = false)]
        public bool faceDirection = false;

        [EditorLayout("faceDirection", true, endCheckGroup = true, endGroups = 2)]
        public RotationComponentSettings rotationSettings = new RotationComponentSettings(RotationComponentType.Auto);

        public MoveNode()
        {

        }

        /// <summary>
        /// Loads the nested moving object selection from older data when present.
        /// </summary>
        public override void SetData(DataObject data)
        {
            base.SetData(data);
            if (data.Contains<DataObject>("moveObject"))
            {
                usedObject.SetData(data.GetFile("moveObject"));
            }
        }

        public override void Execute(Schematic schematic)
        {
            List<GameObject> list = usedObject.GetObjects(schematic);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    // Read per object, so each object resolves its own change value.
                    Vector3 change = this.change.GetValue(schematic);

                    if (useCameraDirection)//calculate change vector with camera direction
                    {
                        Camera camera = schematic.GetCamera();
                        if (camera != null)
                        {
                            // Only X and Z are turned by the camera; the original Y is kept.
                            Vector3 direction = TransformHelper.GetDirectionJoystick(change.x, change.z, camera.transform);
                            change = new Vector3(direction.x, change.y, direction.z);
                        }
                    }

                    // Axis locks are applied before any local-space conversion, so they act on the
                    // raw input axes.
                    componentSettings.DoLock(ref change, list[i].transform);

                    if (localSpace)
                    {
                        change = list[i].transform.TransformDirection(change);
                    }
                    else if (this.faceDirection)
                    {
                        // Looks at the point one change vector ahead of the object, before speed
                        // is applied.
                        rotationSettings.LookAt(list[i], change + list[i].transform.position, Vector3.up);
                    }
                    float speed = this.speed.GetValue(schematic);
                    if (this.smoothing != FloatSmoothing.None)
                    {
                        float smoothValue = this.smoothValue.GetValue(schematic);
                        ObjectChanges changeComp = ComponentHelper.Get<ObjectChanges>(list[i]);
                        if (changeComp != null && smoothValue > 0.0f)
                        {
                            if (FloatSmoothing.Lerp == smoothing)
                            {
                                // The step is t = smoothValue * delta time, and Mathf.Lerp clamps
                                // t to 1. Example: current 2, defined 6, smoothValue 5 and delta
                                // 0.02 give t = 0.1 and speed 2.4.
                                speed = Mathf.Lerp(ColumnFill.Horizontal == smoothSpeedType ? changeComp.HorizontalSpeed : changeComp.VerticalSpeed, speed, smoothValue * schematic.GetDeltaTime());
                            }
                            else if (FloatSmoothing.SmoothStep == smoothing)
                            {
                                // Same t as Lerp, but eased at both ends.
                                speed = Mathf.SmoothStep(ColumnFill.Horizontal == smoothSpeedType ? changeComp.HorizontalSpeed : changeComp.VerticalSpeed, speed, smoothValue * schematic.GetDeltaTime());
                            }
                        }
                    }
                    if (clampMagnitude)
                    {
                        change = Vector3.ClampMagnitude(change * speed, speed);
                    }
                    else
                    {
                        change *= speed;
                    }
                    if (addGravity)
                    {
                        change += gravity.GetValue(schematic);
                    }
                    if (useDeltaTime)
                    {
                        // Makes the movement per second instead of per call; the gravity is scaled
                        // as well.
                        change *= schematic.GetDeltaTime();
                    }
                    componentSettings.ChangePosition(list[i], change);
                }
            }

            // Returns the list to the pool and finishes at once, since the whole step is done
            // within this call.
            Maki.Pooling.GameObjectLists.Add(list);
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            // Editor summary: the moved objects, the speed, the component settings, and a delta
            // time marker.
            return usedObject.ToString() + ": " + speed.ToString() + " " + componentSettings.ToString() + (useDeltaTime ? ", Delta Time" : "");
        }
        public override Color EditorColor
        {
            get { return Maki.EditorSettings.movementNodeColor; }
        }

    }
}
