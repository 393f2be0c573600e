/*
 * Adds force at a position to the Rigidbody or Rigidbody2D of each selected object, one object per
 * Continue step, with an optional delay. is2D picks which component type is used. The force can be
 * a one-off call, or handed to a RigidbodyMoverComponent that keeps adding it for a limited or
 * unlimited time. The position comes from a value resolved against each object, or from a second
 * selection of force objects that are matched by index or replaced by a center object. Execute
 * sets up the list, target, centerObj, index and time fields, and Continue and GetTarget work from
 * them.
 */
using UnityEngine;
using System.Collections.Generic;
using Makinom.Schematics;
using static Makinom.Maki;
using Makinom.Behaviours;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("Rigidbody Position Force", "Adds a force at a position and applies force and torque to a rigidbody.")]
    [NodeInfo("Game Object/Rigidbody")]
    public class RigidbodyPositionForceNode : BaseSchematicNode
    {
        [EditorInfo(titleLabel = "Rigidbody Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection ();

        [EditorHelp("Time Between (s)", "The time in seconds between adding force to two objects.\nOnly used if greater than 0 and more than one object will be forced.")]
        public SchematicFloat timeBetweenValue = new SchematicFloat ();

        [EditorHelp("Wait Between", "Wait for all objects to start adding force before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.")]
        public bool waitBetween = true;
        
        [EditorInfo(separator = true, titleLabel = "Force Settings")]

        [EditorHelp("Use 2D", "Uses a Rigidbody2D component - only X and Y axis of the force vector will be used.\nIf disabled, a normal Rigidbody (3D) component will be used.")]
        public bool is2D = false;
        
        [EditorHelp("Continue Force", "Continue adding the force.\nIf disabled, the force is only added this frame.")]
        public bool continueForce = false;

        [EditorHelp("Limit Time", "Limit the time the force is added.\nIf disabled, the force will be added to the object until it's stopped or changed from somewhere else (e.g. other schematic)")]
        [EditorLayout("continueForce", true, setDefault = true, defaultValue = false, endCheckGroup = true)]
        public bool limitTime = false;
        
        [EditorHelp("Time (s)", "The time in seconds used to add force.")]
        [EditorLayout("limitTime", true)]
        public SchematicFloat timeValue = new SchematicFloat (1f);
        
        [EditorHelp("Wait", "Wait until adding force has finished before the next node is executed.")]
        [EditorLayout("waitBetween", true, endCheckGroup = true, endGroups = 2)]
        public bool wait = false;
        
        [EditorInfo(separator = true, titleLabel = "Force")]
        public SchematicVector3 force = new SchematicVector3 ();
        
        [EditorHelp("Force Multiply", "Multiply the force vector by this value.")]
        [EditorInfo(separator = true)]
        public SchematicFloat forceMultiply = new SchematicFloat (1f);

        [EditorHelp("Force Mode", "Select the force mode.")]
        [EditorLayout("is2D", false)]
        public ForceMode forceMode = ForceMode.Force;
        
        [EditorHelp("Force Mode", "Select the force mode.")]
        [EditorLayout(elseCheckGroup = true, endCheckGroup = true)]
        public ForceMode2D forceMode2D = ForceMode2D.Force;
        
        [EditorHelp("Use Object", "Use another object's position as the position of the force.")]
        [EditorInfo(separator = true, titleLabel = "Force Position")]
        public bool useObject = false;

        [EditorHelp("Use Center", "The center of all force objects will be used.\nIf disabled, the force object with the same index as the rigidbody object is used (or the first existing force object).")]
        public bool useCenter = false;

        public LocalSpace localSpace = new LocalSpace (false);

        [EditorHelp("Offset", "The offset added to the force object's position.")]
        public Vector3 offset = Vector3.zero;
        
        [EditorInfo(separator = true, titleLabel = "Position")]
        [EditorLayout(elseCheckGroup = true, autoInit = true)]
        public SchematicVector3 position = new SchematicVector3 ();
        
        [EditorLayout(endCheckGroup = true)]
        public LocalSpace localPosition = new LocalSpace (false);
        
        [EditorLayout("useObject", true, autoInit = true)]
        public SchematicObjectSelection usedObject2;

        /// <summary>
        /// Rigidbody objects, walked by index across immediate or delayed Continue calls.
        /// </summary>
        List<GameObject> list;
        /// <summary>
        /// Force position objects. This is null when useObject is off.
        /// </summary>
        List<GameObject> target;
        GameObject centerObj;
        int index = 0;
        /// <summary>
        /// Duration passed to the mover and to the final wait. It is -1 when Limit Time is off.
        /// </summary>
        float tmpTime = 0;
        float tmpTimeBetween = 0;

        /// <summary>
        /// The "timeBetween" float is only read when a "time" float is present; both become fixed
        /// SchematicFloat values. A "forceObject" selection is loaded only if useObject is already
        /// true after base.SetData.
        /// </summary>
        public override void SetData (DataObject data)
        {
            base.SetData (data);

            if (data.Contains<float>("time"))
            {
                float f = 0;
                data.Get<float>("time", ref f);
                timeValue = new SchematicFloat(f);
                
                data.Get<float>("timeBetween", ref f);
                timeBetweenValue = new SchematicFloat(f);
            }
            if (data.Contains<DataObject>("rigidbodyObject"))
            {
                usedObject.SetData(data.GetFile("rigidbodyObject"));
            }
            if (data.Contains<DataObject>("forceObject") && useObject)
            {
                usedObject2 = new SchematicObjectSelection (); 
                usedObject2.SetData(data.GetFile("forceObject"));
            }
            
            localSpace.Upgrade (data);
            localPosition.Upgrade (data, "localPosition");
        }

        /// <summary>
        /// Lists held from an earlier run are returned to the pool before they are replaced.
        /// </summary>
        public override void Execute (Schematic schematic)
        {
            if (list != null) Maki.Pooling.GameObjectLists.Add(list);
            list = usedObject.GetObjects (schematic);
            index = 0;

            if (useObject)
            {
                if (target != null) Maki.Pooling.GameObjectLists.Add(target);
                target = usedObject2.GetObjects (schematic);
            }
            else
            {
                target = null;
            }

            // Nothing is forced, and the next node starts right away, if no rigidbody objects are
            // found or if useObject is on and no force objects are found.
            if (list.Count > 0 && (!useObject || target.Count > 0))
            {
                // Example: a Limit Time of 1.5 gives 1.5, a value of -2 is clamped to 0, and with
                // Limit Time off the value is -1.
                tmpTime = (limitTime ? Mathf.Max(0, timeValue.GetValue(schematic)) : -1);
                tmpTimeBetween = timeBetweenValue.GetValue(schematic);

                // With a single force object, that object is the center. With more than one, a
                // "_CenterObj" with CenterMoverComponent is given the whole walk duration, for
                // example 0.25 * (5 - 1) = 1.0 s for 5 rigidbodies.
                if (target != null && useCenter && target.Count > 0)
                {
                    if (target.Count == 1)
                    {
                        centerObj = target[0];
                    }
                    else
                    {
                        centerObj = new GameObject("_CenterObj");
                        CenterMoverComponent cm = centerObj.AddComponent<CenterMoverComponent>();
                        cm.SetCenter(target, localSpace.localSpace, offset, tmpTimeBetween * (list.Count - 1), schematic.GetDeltaTime);
                    }
                }

                Continue(schematic);

                // With waitBetween off, the next node starts after the first object, while later
                // objects and any continued forces are still running.
                if (!waitBetween) schematic.NodeFinished(next);
            }
            else
            {
                Maki.Pooling.GameObjectLists.Add(list);
                list = null;
                Maki.Pooling.GameObjectLists.Add(target);
                target = null;
                schematic.NodeFinished(next);
            }
        }

        /// <summary>
        /// The position and force are computed for every non-null object before the component
        /// check, so objects without the chosen body type still cost a step and a delay.
        /// </summary>
        public override void Continue (Schematic schematic)
        {
            if (list[index] != null)
            {
                Vector3 pos = Vector3.zero;
                
                if (useObject)
                {
                    // If no force object is found, pos stays Vector3.zero.
                    GameObject tgt = GetTarget();

                    if (tgt != null)
                    {
                        pos = localSpace.GetOffsetPosition(tgt.transform, offset);
                    }
                }
                else
                {
                    // Without force objects, the position value is resolved by localPosition
                    // against the rigidbody's own transform.
                    pos = localPosition.GetPosition(list[index].transform, position.GetValue(schematic));
                }
                
                // Example: a force of (0, 10, 0) with a multiplier of 2 gives (0, 20, 0). For 2D,
                // Unity's Vector3-to-Vector2 conversion keeps only x and y.
                Vector3 forceVal = force.GetValue (schematic) * forceMultiply.GetValue(schematic);
                
                if ( is2D )
                {
                    // Use rigidbody
                    Rigidbody2D rb = list[index].GetComponent<Rigidbody2D>();
                    if (rb != null)
                    {
                        // Continued force is handed to a RigidbodyMoverComponent taken from the
                        // object through ComponentHelper.Get. It gets tmpTime and the schematic's
                        // delta time source, so the force goes on after this node moves on.
                        if (continueForce)
                        {
                            RigidbodyMoverComponent mover = ComponentHelper.Get<RigidbodyMoverComponent>(list[index]);
                            mover.AddForceAtPosition2D (rb, forceVal, forceMode2D, pos, tmpTime, schematic.GetDeltaTime);
                        }
                        else
                        {
                            // A one-off force is applied only once, in this call.
                            rb.AddForceAtPosition (forceVal, pos, forceMode2D);
                        }
                    }
                }
                else
                {
                    // Use rigidbody
                    Rigidbody rb = list[index].GetComponent<Rigidbody>();
                    if (rb != null)
                    {
                        if (continueForce)
                        {
                            RigidbodyMoverComponent mover = ComponentHelper.Get<RigidbodyMoverComponent>(list[index]);
                            mover.AddForceAtPosition (rb, forceVal, pos, forceMode, tmpTime, schematic.GetDeltaTime);
                        }
                        else
                        {
                            rb.AddForceAtPosition (forceVal, pos, forceMode);
                        }
                    }
                }
            }

            index++;
            if (index < list.Count)
            {
                // A delay greater than 0 passes this node to StartContinue. Otherwise the next
                // object is handled by recursion within this call.
                if (tmpTimeBetween > 0)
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
                Maki.Pooling.GameObjectLists.Add(target);
                target = null;
                index = 0;

                // When waitBetween and wait are both on, the next node is started through
                // StartTime with tmpTime after the last object. With wait off, it starts right
                // away.
                if (waitBetween)
                {
                    if (wait) schematic.StartTime(tmpTime, next);
                    else schematic.NodeFinished(next);
                }
            }
        }
        
        /// <summary>
        /// Index matching example with 3 rigidbodies and 2 force objects, without useCenter: index
        /// 0 uses target[0], index 1 uses target[1], and index 2 falls back to target[0]. With
        /// useCenter, centerObj from Execute is returned.
        /// </summary>
        GameObject GetTarget ()
        {
            if (target != null && target.Count > 0)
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

        public override string GetNodeDetails()
        {
            // When useObject is on, this reads usedObject2 directly to show the force object
            // selection.
            return usedObject + ": " + force + " * " + forceMultiply + (is2D ? ", 2D " : ", ") + (useObject ? usedObject2.ToString() : position.ToString());
        }

        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.gameObjectNodeColor;
            }
        }
    }
}
