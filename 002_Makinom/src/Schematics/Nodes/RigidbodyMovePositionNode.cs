/*
 * Schematic node that calls MovePosition on the Rigidbody or Rigidbody2D of each selected object,
 * handling one object per Continue call. Execute fills a pooled list, reads the delay once and
 * handles the first object. Continue then advances index and either schedules itself again through
 * StartContinue or recurses at once. The list, index and tmpTimeBetween carry state across these
 * calls, and the list goes back to the pool after the last object. waitBetween decides whether the
 * next node starts after the first object or after the last.
 */
using System.Collections.Generic;

namespace Makinom.Schematics.Nodes
{
    /// <summary>
    /// Uses Rigidbody.MovePosition to move a rigidbody.
    /// </summary>
    [EditorHelp("Rigidbody Move Position", "Moves a rigidbody to a position using Rigidbody.MovePosition.", "")]
    [NodeInfo(new string[] { "Game Object/Rigidbody", "Movement/Movement" })]
    public class RigidbodyMovePositionNode : BaseSchematicNode
    {
        /// <summary>
        /// This variable is used as a buffer for storing the objects returned by <see cref="SchematicObjectSelection.GetObjects"/>
        /// </summary>
        List<UnityEngine.GameObject> list;

        /// <summary>
        /// The object this node moves.
        /// </summary>
        [EditorInfo(titleLabel = "Rigidbody Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        /// <summary>
        /// The time (in seconds) between moving two objects.
        /// </summary>
        [EditorHelp("Time Between (s)", "The time in seconds between adding force to two objects.\nOnly used if greater than 0 and more than one object will add force.", "")]
        public SchematicFloat timeBetweenValue = new SchematicFloat();

        /// <summary>
        /// Wait for all the objects to be moved before continuing schematic execution.
        /// </summary>
        [EditorHelp("Wait Between", "Wait for all objects to start adding force before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
        public bool waitBetween = true;

        /// <summary>
        /// Use 2D physics component, ignore Z axis.
        /// </summary>
        [EditorHelp("Use 2D", "Uses a Rigidbody2D component - only X and Y axis of the position vector will be used.\nIf disabled, a normal Rigidbody (3D) component will be used.", "")]
        [EditorInfo(separator = true)]
        public bool is2D = false;

        /// <summary>
        /// The position.
        /// </summary>
        [EditorInfo(separator = true, titleLabel = "Position")]
        public SchematicVector3 position = new SchematicVector3();

        // Position in list of the object that the next Continue call handles; it goes back to 0
        // after the last object.
        int index = 0;
        // The delay is read once per Execute, so every gap in one run uses the same value.
        float tmpTimeBetween = 0;

        public override void SetData(DataObject data)
        {
            base.SetData(data);

            // This runs after base.SetData, so a legacy float replaces what the base loaded and
            // becomes a fixed SchematicFloat.
            if (data.Contains<float>("timeBetween"))
            {
                // Compatibility with previous versions
                float t = 0.0f;
                data.Get<float>("timeBetween", ref t);
                timeBetweenValue = new SchematicFloat(t);
            }

            if (data.Contains<DataObject>("rigidbodyObject"))
            {
                // Compatibility with previous versions
                usedObject.SetData(data.GetFile("rigidbodyObject"));
            }
        }

        public override void Execute(Schematic schematic)
        {
            // A list still held from an earlier run goes back to the pool before a new one
            // replaces it.
            if (list != null)
            {
                Maki.Pooling.GameObjectLists.Add(list);
            }

            list = usedObject.GetObjects(schematic);
            index = 0;

            if (list.Count > 0)
            {
                tmpTimeBetween = timeBetweenValue.GetValue(schematic);
                Continue(schematic);

                // With waitBetween off, the next node starts here after the first object. If the
                // delay is 0 or less, Continue has already moved every object by this point.
                if (!waitBetween)
                    schematic.NodeFinished(next);
            }
            else
            {
                // When nothing is selected, the empty list goes straight back to the pool and the
                // schematic moves on without delay.
                Maki.Pooling.GameObjectLists.Add(list);
                list = null;

                schematic.NodeFinished(next);
            }
        }

        public override void Continue(Schematic schematic)
        {
            // Null entries and objects without the matching rigidbody are skipped, but they still
            // advance index.
            if (list[index] != null)
            {
                if (is2D)
                {
                    UnityEngine.Rigidbody2D rb = list[index].GetComponent<UnityEngine.Rigidbody2D>();

                    if (rb != null)
                    {
                        // The position is evaluated again for each object, so a value that changes
                        // between delayed steps can give each object a different target.
                        rb.MovePosition(position.GetValue(schematic));
                    }
                }
                else
                {
                    UnityEngine.Rigidbody rb = list[index].GetComponent<UnityEngine.Rigidbody>();

                    if (rb != null)
                    {
                        rb.MovePosition(position.GetValue(schematic));
                    }
                }
            }

            ++index;

            // For example, three objects with a 0.5 s delay are moved at 0 s, 0.5 s and 1.0 s;
            // with a delay of 0, recursion moves all three inside the first Execute call.
            if (index < list.Count)
            {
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

                // This mirrors the check in Execute, so the next node is signalled exactly once
                // per run.
                if (waitBetween)
                    schematic.NodeFinished(next);
            }
        }

        public override string GetNodeDetails()
        {
            return usedObject + ": " + position + (is2D ? " 2D" : "");
        }

        public override UnityEngine.Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.gameObjectNodeColor;
            }
        }
    }
}
