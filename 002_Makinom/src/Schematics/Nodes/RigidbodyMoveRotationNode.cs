/*
 * Schematic node that calls MoveRotation on the Rigidbody or Rigidbody2D of each selected object,
 * one object per Continue call. Execute gathers the objects into a pooled list, reads the delay
 * once and rotates the first object. Continue advances index and either schedules itself again
 * through StartContinue after the delay or recurses immediately. The list, index and
 * tmpTimeBetween are shared across these calls and are reset once the last object is done. In 2D
 * mode a single angle from rotation2D is used; in 3D mode the rotation vector is turned into a
 * quaternion.
 */
using System.Collections.Generic;

namespace Makinom.Schematics.Nodes
{
    /// <summary>
    /// Uses Rigidbody.MoveRotation to rotate a rigidbody.
    /// </summary>
    [EditorHelp("Rigidbody Move Rotation", "Rotates a rigidbody using Rigidbody.MoveRotation.", "")]
    [NodeInfo(new string[] { "Game Object/Rigidbody", "Movement/Rotation" })]
    public class RigidbodyMoveRotationNode : BaseSchematicNode
    {
        /// <summary>
        /// This variable is used as a buffer for storing the objects returned by <see cref="SchematicObjectSelection.GetObjects"/>
        /// </summary>
        List<UnityEngine.GameObject> list;

        /// <summary>
        /// The object this nodes working on.
        /// </summary>
        [EditorInfo(titleLabel = "Rigidbody Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        /// <summary>
        /// The time (in seconds) between rotating two objects.
        /// </summary>
        [EditorHelp("Time Between (s)", "The time in seconds between adding force to two objects.\nOnly used if greater than 0 and more than one object will add force.", "")]
        public SchematicFloat timeBetweenValue = new SchematicFloat();

        /// <summary>
        /// Wait for all the objects to be rotated before continuing schematic execution.
        /// </summary>
        [EditorHelp("Wait Between", "Wait for all objects to start adding force before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
        public bool waitBetween = true;

        /// <summary>
        /// Use 2D physics component. The value must be the desired rotation on the Z axis.
        /// </summary>
        [EditorHelp("Use 2D", "Uses a Rigidbody2D component.\nIf disabled, a normal Rigidbody (3D) component will be used.", "")]
        [EditorInfo(separator = true)]
        public bool is2D = false;

        /// <summary>
        /// The rotation for 2D.
        /// </summary>
        [EditorHelp("Rotation", "The value used for the rotation.", "")]
        [EditorInfo(separator = true)]
        [EditorLayout("is2D", true, autoInit = true)]
        public SchematicFloat rotation2D;

        /// <summary>
        /// The rotation for 3D.
        /// </summary>
        [EditorInfo(separator = true, titleLabel = "Rotation")]
        [EditorLayout(elseCheckGroup = true, endCheckGroup = true, autoInit = true)]
        public SchematicVector3 rotation = new SchematicVector3();

        // Index into list of the next object to rotate; it is reset to 0 when the run ends.
        int index = 0;
        // Evaluated once in Execute and reused for every gap of the run.
        float tmpTimeBetween = 0;

        public override void SetData(DataObject data)
        {
            base.SetData(data);

            // Placed after base.SetData so that a stored legacy float overrides the loaded value
            // and becomes a constant SchematicFloat.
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
            // If a list from a previous run is still held, it is returned to the pool before being
            // replaced.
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

                // When waitBetween is off, the schematic continues after the first rotation. With
                // a delay of 0 or less, all objects have already been rotated here.
                if (!waitBetween)
                    schematic.NodeFinished(next);
            }
            else
            {
                // An empty selection is pooled again at once, and the next node runs without any
                // rotation taking place.
                Maki.Pooling.GameObjectLists.Add(list);
                list = null;

                schematic.NodeFinished(next);
            }
        }

        public override void Continue(Schematic schematic)
        {
            // Missing objects and objects without the matching rigidbody are passed over, but each
            // still uses one step and one delay.
            if (list[index] != null)
            {
                if (is2D)
                {
                    UnityEngine.Rigidbody2D rb = list[index].GetComponent<UnityEngine.Rigidbody2D>();

                    if (rb != null)
                    {
                        // The 2D body takes one angle, which rotation2D evaluates again for every
                        // object.
                        rb.MoveRotation(rotation2D.GetValue(schematic));
                    }
                }
                else
                {
                    UnityEngine.Rigidbody rb = list[index].GetComponent<UnityEngine.Rigidbody>();

                    if (rb != null)
                    {
                        // The three values are Euler angles in degrees; for example, (0, 90, 0)
                        // becomes a quarter turn around the Y axis.
                        rb.MoveRotation(UnityEngine.Quaternion.Euler(rotation.GetValue(schematic)));
                    }
                }
            }

            ++index;

            // For example, with four objects and a 0.25 s delay, rotations happen at 0, 0.25, 0.5
            // and 0.75 s; with no delay, all four happen in one synchronous chain.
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

                // This is paired with the check in Execute, so the next node is signalled exactly
                // once whichever setting is used.
                if (waitBetween)
                    schematic.NodeFinished(next);
            }
        }

        public override string GetNodeDetails()
        {
            // The editor summary shows the 2D angle with a " 2D" suffix, or otherwise the 3D
            // rotation vector.
            return usedObject + ": " + (is2D ? rotation2D + " 2D" : rotation.ToString());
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
