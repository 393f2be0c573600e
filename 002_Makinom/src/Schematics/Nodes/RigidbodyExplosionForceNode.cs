/*
 * Applies Unity explosion force to the Rigidbody of each selected object, one object per Continue
 * step, with an optional delay between steps. The explosion point comes either from a position
 * value resolved against each rigidbody's transform, or from a second selection of explosion
 * objects. Those are matched to the rigidbodies by index, or a single center object is used for
 * all of them. Execute resolves both lists, sets up the center object, then starts the walk.
 * Continue uses the list, target, centerObj and index fields that Execute set, and GetTarget reads
 * them too.
 */
using UnityEngine;
using System.Collections.Generic;
using Makinom.Schematics;
using static Makinom.Maki;
using Makinom.Behaviours;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("Rigidbody Explosion Force", "Adds exposion force to a rigidbody.")]
    [NodeInfo("Game Object/Rigidbody")]
    public class RigidbodyExplosionForceNode : BaseSchematicNode
    {
        [EditorInfo(titleLabel = "Rigidbody Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection ();

        [EditorHelp("Time Between (s)", "The time in seconds between adding explosion force to two objects.\nOnly used if greater than 0 and more than one object will be forced.")]
        public SchematicFloat timeBetweenValue = new SchematicFloat ();

        [EditorHelp("Wait Between", "Wait for all objects to start adding force before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.")]
        public bool waitBetween = true;

        [EditorHelp("Force Mode", "Select the force mode.")]
        [EditorInfo(separator = true, titleLabel = "Explosion Settings")]        
        public ForceMode forceMode = ForceMode.Force;

        [EditorHelp("Explosion Force", "The force value used for the explosion.")]
        [EditorInfo(separator = true)]
        public SchematicFloat force = new SchematicFloat (1000f);

        [EditorHelp("Explosion Radius", "The radius of the explosion.")]
        [EditorInfo(separator = true)]
        public SchematicFloat radius = new SchematicFloat (10f);

        [EditorHelp("Upwards Modifier", "The value used for the upward modifier.")]
        [EditorInfo(separator = true)]
        public SchematicFloat upwardsModifier = new SchematicFloat ();

        [EditorHelp("Use Object", "Use another object's position as the position of the explosion.")]
        [EditorInfo(separator = true, titleLabel = "Explotion Position")]
        public bool useObject = false;

        [EditorHelp("Use Center", "The center of all explosion objects will be used.\nIf disabled, the explosion object with the same index as the rigidbody object is used (or the first existing explosion object).")]
        public bool useCenter = false;

        [EditorHelp("Local Space", "The offset is added in local space of the explosion object.")]
        public LocalSpace localSpace = new LocalSpace (false);

        [EditorHelp("Offset", "The offset added to the explosion object's position.")]
        public Vector3 offset = Vector3.zero;

        [EditorInfo(separator = true, titleLabel = "Position")]
        [EditorLayout(elseCheckGroup = true, autoInit = true)]
        public SchematicVector3 position = new SchematicVector3 ();
        [EditorLayout(endCheckGroup = true)]
        public LocalSpace localPosition = new LocalSpace (false);

        /// <summary>
        /// Explosion object selection. It is only shown and used when useObject is on; in that case
        /// Execute reads it without checking for null.
        /// </summary>
        [EditorLayout("useObject", true, autoInit = true)]
        public SchematicObjectSelection usedObject2;

        /// <summary>
        /// Rigidbody objects, walked by index.
        /// </summary>
        List<GameObject> list;
        /// <summary>
        /// Explosion objects, or null when useObject is off.
        /// </summary>
        List<GameObject> target;
        /// <summary>
        /// Explosion point when useCenter is on: either the single explosion object itself or a
        /// created object that carries CenterMoverComponent.
        /// </summary>
        GameObject centerObj;
        int index = 0;
        float tmpTimeBetween = 0;

        /// <summary>
        /// Besides the float "timeBetween" and the "rigidbodyObject" selection, an
        /// "explosionObject" entry is loaded only if useObject is already true after base.SetData.
        /// The two LocalSpace fields then run their own Upgrade on the data.
        /// </summary>
        public override void SetData (DataObject data)
        {
            base.SetData (data);
            
            if (data.Contains<float>("timeBetween"))
            {
                float f = 0;
                data.Get<float>("timeBetween", ref f);
                timeBetweenValue = new SchematicFloat(f);
            }
            if (data.Contains<DataObject>("rigidbodyObject"))
            {
                usedObject.SetData(data.GetFile("rigidbodyObject"));
            }
            if (data.Contains<DataObject>("explosionObject") && useObject)
            {
                usedObject2 = new SchematicObjectSelection (); 
                usedObject2.SetData(data.GetFile("explosionObject"));
            }
            
            localSpace.Upgrade (data);
            localPosition.Upgrade (data, "localPosition");
        }

        /// <summary>
        /// Lists left over from an earlier run are returned to the pool before they are replaced.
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

            // Does nothing and finishes right away when there are no rigidbody objects, or when
            // useObject is on and no explosion objects are found.
            if (list.Count > 0 && (!useObject || target.Count > 0))
            {
                tmpTimeBetween = timeBetweenValue.GetValue(schematic);

                // Example: with 1 explosion object, that object is the center. With 4 objects and
                // 3 rigidbodies at a 0.5 s delay, a "_CenterObj" is created and SetCenter gets 0.5
                // * (3 - 1) = 1.0 seconds, which is how long the walk lasts.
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

                // With waitBetween off, the next node starts after the first explosion, while any
                // delayed ones are still pending.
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
        /// Only objects with a 3D Rigidbody are affected. Null entries and objects without one
        /// still take a step and a delay.
        /// </summary>
        public override void Continue (Schematic schematic)
        {
            if (list[index] != null)
            {
                // Use rigidbody
                Rigidbody rb = list[index].GetComponent<Rigidbody>();
                if (rb != null)
                {
                    Vector3 pos = Vector3.zero;
                    
                    if (useObject)
                    {
                        // If no explosion object is found, pos stays Vector3.zero.
                        GameObject tgt = GetTarget();
                        
                        if (tgt != null)
                        {
                            // The offset is applied through localSpace, either in the explosion
                            // object's local space or in world space.
                            pos = localSpace.GetOffsetPosition(tgt.transform, offset);
                        }
                    }
                    else
                    {
                        // Without explosion objects, the position value is resolved by
                        // localPosition against the rigidbody's own transform.
                        pos = localPosition.GetPosition(list[index].transform, position.GetValue(schematic));
                    }

                    // Force, radius and upwards modifier are evaluated for each object, so they
                    // can differ between steps.
                    rb.AddExplosionForce (force.GetValue(schematic), pos, radius.GetValue(schematic), upwardsModifier.GetValue(schematic), forceMode);
                }
            }

            index++;
            if (index < list.Count)
            {
                // A delay greater than 0 passes this node to StartContinue. Otherwise the next
                // object is handled right away by recursion, so all of them are done in one call.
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

                // When waitBetween is on, the node finishes only after the last object.
                if (waitBetween) schematic.NodeFinished(next);
            }
        }
        
        /// <summary>
        /// Example with 3 rigidbodies and 2 explosion objects, without useCenter: index 0 uses
        /// target[0], index 1 uses target[1], and index 2 is out of range, so it falls back to
        /// target[0].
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
            // When useObject is on, this reads usedObject2 directly, so the editor text lists the
            // explosion object selection instead of the position.
            return usedObject + ": " + (useObject ? usedObject2.ToString() : position.ToString());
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
