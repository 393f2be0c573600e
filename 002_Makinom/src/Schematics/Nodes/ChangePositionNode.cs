/*
 * Sets or moves one or more game objects to a target position, which is either another object (the
 * one with the same index, the first one, or the center of all of them) or a vector value. Execute
 * collects the moving and target objects, resolves the float settings once into the tmp fields,
 * and may build a center helper object. It then calls Continue, which handles one object per call,
 * advances index, and either calls itself again or schedules itself after the time between. Moves
 * are handed to each object's MoverComponent. The last object can pass control to the next node
 * through the MoveFinished callback or through StartTime. Otherwise Execute or the end of Continue
 * calls NodeFinished.
 */
using Makinom.Behaviours;
using Makinom.Schematics;
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("Change Position", "Sets or moves a game object to a new position.")]
    [NodeInfo("Movement/Movement")]
    public class ChangePositionNode : BaseSchematicNode
    {
        [EditorInfo(titleLabel = "Moving Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        public MoveComponentSettings componentSettings = new MoveComponentSettings(MoveComponentType.Auto);
        
        /// <summary>
        /// Read once per Execute into tmpTimeBetween; Continue only schedules a delay when it is
        /// above 0.
        /// </summary>
        [EditorHelp("Time Between (s)", "The time in seconds between moving two objects.\nOnly used if greater than 0 and more than one object will be moved.")]
        [EditorInfo(separator = true)]
        public SchematicFloat timeBetweenValue = new SchematicFloat();

        [EditorHelp("Wait Between", "Wait for all objects to start moving before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.")]
        public bool waitBetween = true;

        [EditorHelp("To Object", "Use another object's position to change the position.")]
        [EditorInfo(separator = true, titleLabel = "Target Position")]
        public bool toObject = false; //use an object as position

        /// <summary>
        /// Only read when toObject is set; GetNodeDetails also reads it only in that case.
        /// </summary>
        [EditorLayout("toObject", true, autoInit = true)]
        public SchematicObjectSelection usedObject2;

        /// <summary>
        /// When there is only one target, that object is used directly as the center, without a
        /// helper object.
        /// </summary>
        [EditorHelp("Use Center", "The center of all target objects will be used.\nIf disabled, the target object with the same index as the moving object is used (or the first existing target object).")]
        public bool useCenter = false;// use the center of the objects

        /// <summary>
        /// Applied to the target's transform together with offset, and also passed to the center
        /// helper object.
        /// </summary>
        public LocalSpace localSpace = new LocalSpace(false);

        [EditorHelp("Offset", "The offset added to the target's position.")]
        public Vector3 offset = Vector3.zero;


        [EditorInfo(separator = true, titleLabel = "Position")]
        [EditorLayout(elseCheckGroup = true, autoInit = true)]
        public SchematicVector3 position = new SchematicVector3();
        [EditorLayout(endCheckGroup = true)]
        public LocalSpace localPosition = new LocalSpace(false);

        [EditorHelp("Move", "The object is moved over time to the new position.\nIf disabled, the object is set to the new position immediately.")]
        [EditorInfo(separator = true, titleLabel = "Movement Settings")]
        public bool move = false;

        [EditorHelp("Stop Distance", "The distance in world units the object will stop before the target.")]
        [EditorLayout(autoInit = true)]
        public SchematicFloat stopDistanceValue;


        [EditorHelp("Wait", "Wait until the movement has finished before the next node is executed.")]
        [EditorLayout(new string[] { "move", "waitBetween" }, new object[] { true, true }, endCheckGroup = true)]
        public bool wait = false; //used to wait for the moving before executing the next node

        [EditorHelp("Apply Gravity", "Automatically applies the gravity (Physics.gravity.y) to the moving object.")]
        [EditorLayout("move", true)]
        public bool applyGravity = false;

        [EditorHelp("Face Direction", "The object will look into the direction of the target position before moving.")]
        public bool faceDirection = false;

        [EditorLayout("faceDirection", true, endCheckGroup = true)]
        public RotationComponentSettings rotationSettings = new RotationComponentSettings(RotationComponentType.Auto);
        
        [EditorHelp("Move By Speed", "The object will move by speed and not by time.")]
        [EditorInfo(separator = true)]
        public bool useSpeed = false;

        [EditorHelp("Secure Move", "The movement will end if the game object couldn't move for a defined amount of time.\nIf disabled, the game object will move until it reached it's target.")]
        [EditorLayout("useSpeed", true)]
        public bool secureMove = false;

        [EditorLayout(autoInit = true)]
        [EditorHelp("Speed", "The speed in world units per second used to move the object.")]
        public SchematicFloat speedValue;

        [EditorHelp("Stop At Target", "The movement will stop at the target, i.e. it can't move past it (e.g. overshooting it at high speed).")]
        public bool stopAtTarget = false;

        [EditorHelp("Secure Time (s)", "The time in seconds the game object mustn't move to stop the movement.")]
        [EditorLayout("secureMove", true, endCheckGroup = true, autoInit = true)]
        public SchematicFloat secureTimeValue;

        [EditorHelp("Time (s)", "The time in seconds used to move the object.")]
        [EditorLayout(elseCheckGroup = true, autoInit = true)]
        public SchematicFloat timeValue;
        
        [EditorHelp("Follow Position", "Changes to the target position are recognized while moving.\nIf disabled, the object will move to the position the target had at the start of the move and ignore changes to the target's position.")]
        [EditorLayout("toObject", true, endCheckGroup = true)]
        public bool followPosition = true;

        [EditorHelp("Interpolation", "The interpolation used for moving the object.")]
        [EditorLayout(endCheckGroup = true, endGroups = 2)]
        public EaseType interpolation = EaseType.Linear;

        /// <summary>
        /// Kept so that MoveFinished, which the mover calls later, knows which schematic to
        /// continue.
        /// </summary>
        private Schematic schematic;
        /// <summary>
        /// Pooled lists of moving and target objects; both go back to Maki.Pooling when the run
        /// ends.
        /// </summary>
        private List<GameObject> list;
        private List<GameObject> target;
        private GameObject centerObj;

        /// <summary>
        /// Set once the last object has handed the next-node call to a callback or timer, so that
        /// Continue's end doesn't also call NodeFinished.
        /// </summary>
        private bool finished = false;
        /// <summary>
        /// Index of the object Continue handles next; GetTarget also uses it to pick the matching
        /// target.
        /// </summary>
        private int index = 0;
        private float tmpTime = 0.0f;
        private float tmpDistance = 0.0f;
        private float tmpSpeed = 0.0f;
        private float tmpSecureTime = 0.0f;
        private float tmpTimeBetween = 0.0f;

        public ChangePositionNode()
        {

        }

        /// <summary>
        /// Upgrades older saved data. If a flat "distance" float exists, all the flat floats are
        /// wrapped into SchematicFloat fields. Nested selection data is loaded when present.
        /// </summary>
        public override void SetData(DataObject data)
        {
            base.SetData(data);
            if (data.Contains<float>("distance"))//old
            {
                float value = 0.0f;
                data.Get<float>("distance", ref value);
                stopDistanceValue = new SchematicFloat(value);
                data.Get<float>("secureTime", ref value);
                secureTimeValue = new SchematicFloat(value);
                data.Get<float>("speed", ref value);
                speedValue = new SchematicFloat(value);
                data.Get<float>("time", ref value);
                timeValue = new SchematicFloat(value);
                data.Get<float>("timeBetween", ref value);
                timeBetweenValue = new SchematicFloat(value);
            }
            if (data.Contains<DataObject>("moveObject"))
            {
                usedObject.SetData(data.GetFile("moveObject"));
            }
            // The target selection is only restored when toObject is already set at this point.
            if (data.Contains<DataObject>("targetObject") && toObject)
            {
                usedObject2 = new SchematicObjectSelection();
                usedObject2.SetData(data.GetFile("targetObject"));
            }
            // Upgrades both LocalSpace settings from the same data, the second under the
            // "localPosition" key.
            localSpace.Upgrade(data);
            localPosition.Upgrade(data, "localPosition");
        }

        public override void Execute(Schematic schematic)
        {
            this.schematic = schematic;
            centerObj = null;
            finished = false;

            // Returns the list from the previous run to the pool before fetching a new one.
            if (list != null)
            {
                Maki.Pooling.GameObjectLists.Add(list);
            }
            list = usedObject.GetObjects(schematic);
            if (toObject)
            {
                if (target != null)
                {
                    Maki.Pooling.GameObjectLists.Add(target);
                }

                target = usedObject2.GetObjects(schematic);
            }
            else
            {
                target = null;
            }
            index = 0;
            // Only runs when there is something to move and, when targeting objects, at least one
            // target.
            if (list.Count > 0 && (!toObject || target.Count > 0) )
            {
                tmpTimeBetween = timeBetweenValue.GetValue(schematic); //get value before (maybe) changing list contents

                //get float values
                if (move)
                {
                    tmpDistance = stopDistanceValue != null ? Mathf.Max(0.0f, stopDistanceValue.GetValue(schematic)) : 0.0f;
                    if (useSpeed)
                    {
                        tmpTime = 0.0f;
                        tmpSpeed = Mathf.Max(0.0f, speedValue.GetValue(schematic));
                        // -1 marks secure move as disabled for the mover.
                        tmpSecureTime = secureMove ? Mathf.Max(0.1f, secureTimeValue.GetValue(schematic)) : -1.0f;
                    }
                    else
                    {
                        tmpTime = timeValue.GetValue(schematic);
                        tmpSpeed = 0.0f;
                        tmpSecureTime = -1.0f;
                    }
                }
                else
                {
                    // Set mode needs none of these values; they are reset so the center helper
                    // lifetime below becomes 0 plus time between.
                    tmpTime = 0.0f;
                    tmpDistance = 0.0f;
                    tmpSpeed = 0.0f;
                    tmpSecureTime = -1.0f;
                }

                if (target != null && useCenter && target.Count > 0)
                {
                    if (target.Count == 1)
                    {
                        centerObj = target[0];
                    }
                    else
                    {
                        // The helper gets a copy of the target list because the node's own list
                        // goes back to the pool when Continue finishes. Lifetime example: time 2,
                        // time between 0.5 and 3 moving objects give 2 + 0.5 * 2 = 3 seconds;
                        // speed moves that follow get float.MaxValue.
                        centerObj = new GameObject("_CenterObj");
                        CenterMoverComponent cmc = centerObj.AddComponent<CenterMoverComponent>();
                        cmc.SetCenter(new List<GameObject>(target), localSpace.localSpace, offset, move && useSpeed && followPosition ? float.MaxValue : tmpTime + tmpTimeBetween * (list.Count - 1), schematic.GetDeltaTime);//a followed center keeps following its targets, else this only works if the target object moves in a linear way - we don't know how the target is moved after this node is finished
                    }
                }

                // Handles the first object; with no time between, this runs through all objects
                // before returning.
                Continue(schematic);
                // Without waitBetween the next node starts now, while scheduled Continue calls
                // keep moving the remaining objects.
                if (!waitBetween)
                {
                    schematic.NodeFinished(next);
                }
            }
            else
            {
                // Nothing to move: both lists are returned to the pool and the node finishes at
                // once.
                Maki.Pooling.GameObjectLists.Add(list);
                list = null;
                Maki.Pooling.GameObjectLists.Add(target);
                target = null;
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
                if (move)
                {
                    MoverComponent mc = ComponentHelper.Get<MoverComponent>(list[index]);
                    if (useSpeed)
                    {
                        if (toObject)
                        {
                            GameObject target = GetTarget();
                            if (target != null)
                            {
                                // Only the last object, and only when DoWait holds, gets
                                // MoveFinished as its completion callback.
                                if (followPosition)
                                {
                                    if (DoWait())
                                    {
                                        mc.SpeedToObject(componentSettings, applyGravity, faceDirection, rotationSettings, tmpSpeed, tmpDistance, target.transform, tmpSecureTime, stopAtTarget, schematic.GetDeltaTime, MoveFinished);
                                    }
                                    else
                                    {
                                        mc.SpeedToObject(componentSettings, applyGravity, faceDirection, rotationSettings, tmpSpeed, tmpDistance, target.transform, tmpSecureTime, stopAtTarget, schematic.GetDeltaTime);
                                    }
                                }
                                else
                                {
                                    // The target position is sampled once here, so later target
                                    // motion is ignored.
                                    Vector3 newPos = localSpace.GetOffsetPosition(target.transform, offset);
                                    if (DoWait())
                                    {
                                        mc.SpeedToPosition(componentSettings, applyGravity, faceDirection, rotationSettings, tmpSpeed, tmpDistance, newPos, tmpSecureTime, stopAtTarget, schematic.GetDeltaTime, MoveFinished);
                                    }
                                    else
                                    {
                                        mc.SpeedToPosition(componentSettings, applyGravity, faceDirection, rotationSettings, tmpSpeed, tmpDistance, newPos, tmpSecureTime, stopAtTarget, schematic.GetDeltaTime);
                                    }
                                }
                                // The callback passed above now owns the next-node call.
                                if (DoWait())
                                {
                                    finished = true;
                                }
                            }
                        }
                        else
                        {
                            if (DoWait())
                            {
                                mc.SpeedToPosition(componentSettings, applyGravity, faceDirection, rotationSettings, tmpSpeed, tmpDistance, localPosition.GetPosition(list[index].transform, position.GetValue(schematic)), tmpSecureTime, stopAtTarget, schematic.GetDeltaTime, MoveFinished);
                                // MoveFinished was passed above, so the end of the list must not
                                // call NodeFinished again.
                                finished = true;
                            }
                            else
                            {
                                mc.SpeedToPosition(componentSettings, applyGravity, faceDirection, rotationSettings, tmpSpeed, tmpDistance, localPosition.GetPosition(list[index].transform, position.GetValue(schematic)), tmpSecureTime, stopAtTarget, schematic.GetDeltaTime);
                            }
                        }
                    }
                    else
                    {
                        if (toObject)
                        {
                            GameObject target = GetTarget();
                            if (target != null)
                            {
                                Vector3 newPos = localSpace.GetOffsetPosition(target.transform, offset);

                                // Pulls the end point back toward the mover by the stop distance.
                                // Example: 10 units away with stop distance 2 gives t = 0.2, so
                                // the end point is 2 units short of the target. Vector3.Lerp
                                // clamps t at 1, so a stop distance larger than the gap ends at
                                // the current position.
                                if (tmpDistance > 0.0f)
                                {
                                    newPos = Vector3.Lerp(newPos, list[index].transform.position, tmpDistance / Vector3.Distance(list[index].transform.position, newPos));
                                }

                                mc.MoveToPosition(componentSettings, applyGravity, faceDirection, rotationSettings, newPos, interpolation, tmpTime, schematic.GetDeltaTime);
                                // Time-based moves get no callback; the next node is scheduled
                                // after the move's duration instead.
                                if (DoWait())
                                {
                                    finished = true;
                                    schematic.StartTime(tmpTime, next);
                                }
                            }
                        }
                        else
                        {
                            Vector3 newPos = localPosition.GetPosition(list[index].transform, position.GetValue(schematic));

                            if (tmpDistance > 0.0f)
                            {
                                newPos = Vector3.Lerp(newPos, list[index].transform.position, tmpDistance / Vector3.Distance(list[index].transform.position, newPos));
                            }

                            mc.MoveToPosition(componentSettings, applyGravity, faceDirection, rotationSettings, newPos, interpolation, tmpTime, schematic.GetDeltaTime);
                            if (DoWait())
                            {
                                finished = true;
                                schematic.StartTime(tmpTime, next);
                            }
                        }
                    }
                }
                else
                {
                    // Set mode writes transform.position directly, without a MoverComponent.
                    if (toObject)
                    {
                        GameObject target = GetTarget();
                        if (target != null)
                        {
                            list[index].transform.position = localSpace.GetOffsetPosition(target.transform, offset);
                        }
                    }
                    else
                    {
                        list[index].transform.position = localPosition.GetPosition(list[index].transform, position.GetValue(schematic));
                    }
                }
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
                // Destroys the center helper, except when it is the single target itself or a
                // followed speed move. When waiting, the helper is destroyed only after the move
                // time, so the last move can still read it.
                if (centerObj != null && centerObj != target[0] && !(move && useSpeed && followPosition))
                {
                    if (wait)
                    {
                        UnityWrapper.Destroy(centerObj, tmpTime);
                    }
                    else
                    {
                        UnityWrapper.Destroy(centerObj);
                    }
                }
                centerObj = null;
                Maki.Pooling.GameObjectLists.Add(list);
                list = null;
                Maki.Pooling.GameObjectLists.Add(target);
                target = null;
                index = 0;
                // Finishes here only if no callback or timer took over and Execute hasn't already
                // finished the node.
                if (!finished && waitBetween)
                {
                    schematic.NodeFinished(next);
                }
            }
        }

        /// <summary>
        /// Returns the center object when useCenter is set, otherwise the target with the moving
        /// object's index, falling back to the first target. For example, with 3 movers and 2
        /// targets, the third mover uses target[0].
        /// </summary>
        private GameObject GetTarget()
        {
            if (target != null && target.Count > 0)//valid
            {
                if (useCenter)
                {
                    return centerObj;
                }
                else
                {
                    if (index < target.Count)
                    {
                        return target[index];
                    }
                    else
                    {
                        return target[0];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// True only for the last object, only when wait and waitBetween are both set, and only
        /// until finished is set.
        /// </summary>
        private bool DoWait()
        {
            return wait && !finished && waitBetween && index == list.Count - 1;
        }

        /// <summary>
        /// Completion callback given to the mover; it needs the schematic stored by Execute.
        /// </summary>
        public void MoveFinished()//used by the mover component
        {
            if (schematic != null)
            {
                schematic.NodeFinished(next);
            }

        }

        /// <summary>
        /// Builds the editor summary: the moved objects, Move or Set, the speed or time with a wait
        /// marker, and the target object or position.
        /// </summary>
        public override string GetNodeDetails()
        {
            return usedObject.ToString() + ": " + (move ? "Move " + (useSpeed ? "speed " + speedValue.ToString() + " " : timeValue.ToString() + "s ") + (wait ? "(wait) " : "") : "Set ") + (toObject ? usedObject2.ToString() : position.ToString());
        }
        public override Color EditorColor
        {
            get { return Maki.EditorSettings.movementNodeColor; }
        }

    }
}
