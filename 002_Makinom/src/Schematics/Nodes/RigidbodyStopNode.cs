/*
 * Stops the continued forces on each selected object by calling Stop on its
 * RigidbodyMoverComponent. The object only needs the body type that is_2D selects. Execute
 * resolves the object list into a field, and Continue handles one object per call, with an
 * optional delay that goes through the schematic's StartContinue. The next node starts either
 * after the first object or after the last one, depending on waitBetween.
 */
using UnityEngine;
using System.Collections.Generic;
using Makinom.Schematics;
using static Makinom.Maki;
using Makinom.Behaviours;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("Rigidbody Stop", "Stops adding continued forces or torques to a rigidbody.")]
    [NodeInfo("Game Object/Rigidbody")]
    public class RigidbodyStopNode : BaseSchematicNode
    {
        [EditorInfo(titleLabel = "Rigidbody Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection ();
        
        [EditorHelp("Time Between (s)", "The time in seconds between stopping on two objects.\nOnly used if greater than 0 and more than one object will be stopped.")]
        public SchematicFloat timeBetweenValue = new SchematicFloat ();
        
        [EditorHelp("Wait Between", "Wait for all objects to stop before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.")]
        public bool waitBetween = true;

        [EditorHelp("Use 2D", "Uses a Rigidbody2D component.\nIf disabled, a normal Rigidbody (3D) component will be used.")]
        [EditorInfo(separator = true, titleLabel = "Rigidbody Settings")]
        public bool is2D = false;

        /// <summary>
        /// Objects walked by index. This list is kept between delayed Continue calls and returned
        /// to the pool at the end.
        /// </summary>
        List<GameObject> list;
        int index = 0;
        /// <summary>
        /// Delay read once per Execute and used for every step of the walk.
        /// </summary>
        float tmpTimeBetween = 0;

        /// <summary>
        /// A plain float under "timeBetween" becomes a fixed SchematicFloat, and a
        /// "rigidbodyObject" entry fills the object selection.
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

        /// <summary>
        /// A list still held from an earlier run is returned to the pool and the cursor is reset
        /// before new objects are resolved.
        /// </summary>
        public override void Execute (Schematic schematic)
        {
            if (list != null) Maki.Pooling.GameObjectLists.Add(list);
            list = usedObject.GetObjects (schematic);
            index = 0;
            
            if (list.Count > 0)
            {
                tmpTimeBetween = timeBetweenValue.GetValue(schematic);
                
                Continue(schematic);
                
                // With waitBetween off, the next node starts after the first object is stopped,
                // while any delayed stops are still pending.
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
        /// Null entries and objects without the selected body type are skipped, but they still take
        /// a step and a delay.
        /// </summary>
        public override void Continue (Schematic schematic)
        {
            if (list[index] != null)
            {
                // is2D only decides which component must exist. In both cases the same mover's
                // Stop is called, fetched through ComponentHelper.Get.
                if (is2D)
                {
                    // Use rigidbody
                    Rigidbody2D rb = list[index].GetComponent<Rigidbody2D>();
                    if (rb != null)
                    {
                        RigidbodyMoverComponent mover = ComponentHelper.Get<RigidbodyMoverComponent>(list[index]);
                        mover.Stop ();
                    }
                }
                else
                {
                    // Use rigidbody
                    Rigidbody rb = list[index].GetComponent<Rigidbody>();
                    if (rb != null)
                    {
                        RigidbodyMoverComponent mover = ComponentHelper.Get<RigidbodyMoverComponent>(list[index]);
                        mover.Stop ();
                    }
                }
            }

            index++;
            if (index < list.Count)
            {
                // Example: 4 objects with a delay of 0.2 are stopped at 0, 0.2, 0.4 and 0.6
                // seconds. With a delay of 0 or less, recursion stops them all within the first
                // call.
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
                
                // When waitBetween is on, the node finishes only after the last object. With no
                // delay, that happens before Execute returns.
                if (waitBetween) schematic.NodeFinished(next);
            }
        }

        public override string GetNodeDetails()
        {
            // Adds the text "2D" only when is2D is on; otherwise nothing follows the colon.
            return usedObject + ": " + (is2D ? "2D" : "");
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
