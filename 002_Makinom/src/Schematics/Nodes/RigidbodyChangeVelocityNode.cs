/*
 * Sets the velocity of each selected object's Rigidbody, or of its Rigidbody2D when it has no
 * Rigidbody. Execute resolves the object list once and stores it with a cursor and a delay in
 * instance fields. Continue handles one object per call: it recurses when the delay is 0 or less,
 * and otherwise passes the delay and this node to the schematic's StartContinue. The next node is
 * started either at the very end or right after Execute's first Continue call, depending on
 * waitBetween.
 */
using UnityEngine;
using System.Collections.Generic;
using Makinom.Schematics;
using static Makinom.Maki;
using Makinom.Behaviours;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("Rigidbody Change Velocity", "Changes the velocity of a 'Rigidbody' (or 'Rigidbody2D').")]
    [NodeInfo("Game Object/Rigidbody")]
    public class RigidbodyChangeVelocityNode : BaseSchematicNode
    {
        [EditorInfo(titleLabel = "Rigidbody Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection ();

        [EditorHelp("Time Between (s)", "The time in seconds between adding explosion force to two objects.\nOnly used if greater than 0 and more than one object will be forced.")]
        public SchematicFloat timeBetweenValue = new SchematicFloat ();
        
        [EditorHelp("Wait Between", "Wait for all objects to start adding force before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.")]
        public bool waitBetween = true;
        
        [EditorInfo(separator = true, titleLabel = "Velocity")]
        public SchematicVector3 velocity = new SchematicVector3 ();
        
        /// <summary>
        /// Object list resolved by Execute and walked by Continue through index; it stays set
        /// between delayed Continue calls and is handed back to the pool once the walk ends.
        /// </summary>
        List<GameObject> list;
        int index = 0;
        /// <summary>
        /// Delay read once per Execute, so a value that changes while the walk runs does not affect
        /// the remaining objects.
        /// </summary>
        float tmpTimeBetween = 0;

        /// <summary>
        /// A plain float stored under "timeBetween" becomes a fixed SchematicFloat, and a
        /// "rigidbodyObject" entry is loaded into the object selection.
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
        }

        public override void Execute (Schematic schematic)
        {
            // If an earlier run still holds a list, for example because it was waiting between
            // objects, that list is returned to the pool before it is replaced and index is reset.
            if (list != null) Maki.Pooling.GameObjectLists.Add(list);
            list = usedObject.GetObjects (schematic);
            index = 0;
            
            if (list.Count > 0)
            {
                tmpTimeBetween = timeBetweenValue.GetValue(schematic);
                
                Continue(schematic);
                
                // With waitBetween off, the next node starts after the first object is handled,
                // while any delayed objects are still pending.
                if (!waitBetween) schematic.NodeFinished(next);
            }
            else
            {
                Maki.Pooling.GameObjectLists.Add(list);
                list = null;
                schematic.NodeFinished(next);
            }
        }

        /// <summary>
        /// Handles list[index], then advances. Null entries and objects with neither body type are
        /// skipped, but they still take a step and a delay.
        /// </summary>
        public override void Continue (Schematic schematic)
        {
            if (list[index] != null)
            {
                // Use rigidbody
                Rigidbody rb = list[index].GetComponent<Rigidbody>();
                if (rb != null)
                {
                    // The velocity is evaluated again for every object, so each step can read a
                    // different value.
                    rb.velocity = velocity.GetValue (schematic);
                }
                else
                {
                    // Use 2D rigidbody
                    Rigidbody2D rb2d = list[index].GetComponent<Rigidbody2D>();
                    if (rb2d != null)
                    {
                        // Unity's Vector3-to-Vector2 conversion drops z, so only x and y reach the
                        // 2D body.
                        rb2d.velocity = velocity.GetValue (schematic);
                    }
                }
            }
            
            index++;
            if (index < list.Count)
            {
                // Example: 3 objects with a delay of 0.5 are set at 0, 0.5 and 1.0 seconds. With a
                // delay of 0, all three are set inside the first Continue call.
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
                index = 0;
                
                // When waitBetween is on, the node finishes only here. With no delay, that happens
                // before Execute returns.
                if (waitBetween) schematic.NodeFinished(next);
            }
        }

        public override string GetNodeDetails()
        {
            return usedObject + ": " + velocity;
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
