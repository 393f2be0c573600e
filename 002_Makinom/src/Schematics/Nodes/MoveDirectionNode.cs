/*
 * Moves each selected object along a direction vector with a given speed for a given time, through
 * its MoverComponent. Execute resolves time, speed and time between once, then starts Continue,
 * which handles one object per call and advances index. Between objects, Continue either recurses
 * at once or schedules itself after the time between. After the last object, the next node runs at
 * once, or after the move time when wait is set. With waitBetween off, Execute starts the next
 * node right after the first Continue call instead.
 */
using Makinom.Behaviours;
using Makinom.Schematics;
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("Move Into Direction", "Moves a game object into a defined direction.")]
    [NodeInfo("Movement/Movement")]
    public class MoveDirectionNode : BaseSchematicNode
    {
        [EditorInfo(titleLabel = "Moving Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        public MoveComponentSettings componentSettings = new MoveComponentSettings(MoveComponentType.Auto);
        
        [EditorHelp("Time Between (s)", "The time in seconds between moving two objects.\nOnly used if greater than 0 and more than one object will be moved.")]
        [EditorInfo(separator = true)]
        public SchematicFloat timeBetweenValue = new SchematicFloat();

        [EditorHelp("Wait Between", "Wait for all objects to start moving before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.")]
        public bool waitBetween = true;


        /// <summary>
        /// Clamped to 0 or more in Execute; also used as the wait delay after the last object.
        /// </summary>
        [EditorHelp("Time (s)", "The time in seconds used to move.")]
        [EditorInfo(separator = true, titleLabel = "Movement Settings")]
        public SchematicFloat timeValue = new SchematicFloat(1.0f);

        [EditorHelp("Wait", "Wait until the movement has finished before the next node is executed.")]
        [EditorLayout("waitBetween", true, endCheckGroup = true)]
        public bool wait = false; //used to wait for the moving before executing the next node

        /// <summary>
        /// Clamped to 0 or more in Execute.
        /// </summary>
        [EditorHelp("Speed", "The speed in world units per second used to move the object.")]
        public SchematicFloat speedValue = new SchematicFloat(5.0f);

        /// <summary>
        /// The default combines a sideways X of 1 with the current Physics.gravity.y as Y.
        /// </summary>
        [EditorInfo(separator = true, titleLabel = "Direction", label = "Use negative Y-axis values for gravity (Y=-9.81).")]
        public SchematicVector3 direction = new SchematicVector3(new Vector3(1, Physics.gravity.y, 0));

        /// <summary>
        /// Converted per object with TransformDirection, so for example (0,0,1) becomes that
        /// object's forward direction.
        /// </summary>
        [EditorHelp("Local Space", "The direction is defined in local space of the game object.\nUse this setting e.g. to always move the game object forward, regardless its actual position in world space.")]
        [EditorInfo(separator = true)]
        public bool localSpace = true;

        [EditorHelp("Face Direction", "The object will look into the direction it moves before moving.")]
        public bool faceDirection = false;

        [EditorLayout("faceDirection", true, endCheckGroup = true)]
        public RotationComponentSettings rotationSettings = new RotationComponentSettings(RotationComponentType.Auto);

        /// <summary>
        /// Pooled list of moving objects, returned to Maki.Pooling after the last object or when it
        /// is empty.
        /// </summary>
        private List<GameObject> list;

        private int index = 0;
        private float tmpTime = 0.0f;
        private float tmpSpeed = 0.0f;
        private float tmpTimeBetween = 0.0f;

        public MoveDirectionNode()
        {

        }

        /// <summary>
        /// Upgrades older data whose time, speed and time between were stored as flat floats, and
        /// loads the nested moving object selection.
        /// </summary>
        public override void SetData(DataObject data)
        {
            base.SetData(data);
            if (data.Contains<float>("time"))//old
            {
                float value = 0.0f;
                data.Get<float>("time", ref value);
                timeValue = new SchematicFloat(value);
                data.Get<float>("speed", ref value);
                speedValue = new SchematicFloat(value);
                data.Get<float>("timeBetween", ref value);
                timeBetweenValue = new SchematicFloat(value);
            }
            if (data.Contains<DataObject>("moveObject"))
            {
                usedObject.SetData(data.GetFile("moveObject"));
            }
        }

        public override void Execute(Schematic schematic)
        {
            // Returns the list from the previous run to the pool before fetching a new one.
            if (list != null)
            {
                Maki.Pooling.GameObjectLists.Add(list);
            }
            list = usedObject.GetObjects(schematic);
            index = 0;
            if (list.Count > 0)
            {
                tmpTime = Mathf.Max(0.0f, timeValue.GetValue(schematic));
                tmpSpeed = Mathf.Max(0.0f, speedValue.GetValue(schematic));
                tmpTimeBetween = timeBetweenValue.GetValue(schematic);
                // Handles the first object; with no time between, all objects start before this
                // returns.
                Continue(schematic);
                if (!waitBetween)
                {
                    schematic.NodeFinished(next);
                }
            }
            else
            {
                // Nothing to move: the list is returned to the pool and the node finishes at once.
                Maki.Pooling.GameObjectLists.Add(list);
                list = null;
                schematic.NodeFinished(next);
            }
        }

        /// <summary>
        /// Handles list[index]; null entries are skipped but still advance the index.
        /// </summary>
        public override void Continue(Schematic schematic)
        {

            if (list[index] != null)
            {
                MoverComponent mc = ComponentHelper.Get<MoverComponent>(list[index]);

                // The direction is read again for each object, so each object resolves its own
                // value.
                Vector3 moveDir = direction.GetValue(schematic);

                if (localSpace)
                {
                    moveDir = list[index].transform.TransformDirection(moveDir);
                }

                mc.MoveToDirection(componentSettings, moveDir, faceDirection, rotationSettings, tmpSpeed, tmpTime, schematic.GetDeltaTime);
            }
            index++;
            if (index < list.Count)
            {
                // With a time between, Continue is scheduled again later; otherwise it recurses at
                // once.
                if (tmpTimeBetween > 0.0f)
                {
                    schematic.StartContinue(tmpTimeBetween, this);
                }
                else
                {
                    Continue(schematic);
                }
            }
            else
            {
                Maki.Pooling.GameObjectLists.Add(list);
                list = null;
                index = 0;
                //node finished or after movement has finished
                if (waitBetween)
                {
                    // The delay is the move time, counted from when the last object starts moving.
                    if (wait)
                    {
                        schematic.StartTime(tmpTime, next);
                    }
                    else
                    {
                        schematic.NodeFinished(next);
                    }
                }
            }
        }

        /// <summary>
        /// Editor summary: the moved objects, the direction, the time, and a wait marker.
        /// </summary>
        public override string GetNodeDetails()
        {
            return usedObject.ToString() + ": " + direction.ToString() + ", " + timeValue.ToString() + (wait ? "s (wait)" : "s");
        }
        public override Color EditorColor
        {
            get { return Maki.EditorSettings.movementNodeColor; }
        }

    }
}
