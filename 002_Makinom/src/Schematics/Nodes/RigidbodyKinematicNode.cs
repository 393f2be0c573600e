/*
 * Sets or clears the kinematic flag of the Rigidbody on each selected object, or of its
 * Rigidbody2D when it has no Rigidbody. All objects are handled in one Execute call, with no
 * delay.
 */
using UnityEngine;
using System.Collections.Generic;
using Makinom.Schematics;
using static Makinom.Maki;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("Rigidbody Kinematic", "Enables or disables the 'Is Kinematic' setting of a 'Rigidbody' (or 'Rigidbody2D').")]
    [NodeInfo("Game Object/Rigidbody")]
    public class RigidbodyKinematicNode : BaseSchematicNode
    {
        [EditorInfo(titleLabel = "Rigidbody Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection ();
        
        [EditorInfo(separator = true, titleLabel = "Enable/Disable Kinematic")]
        public SchematicBool kinematic = new SchematicBool ();

        public override void SetData (DataObject data)
        {
            base.SetData (data);
            
            if (data.Contains<DataObject>("rigidbodyObject"))
            {
                usedObject.SetData(data.GetFile("rigidbodyObject"));
            }
        }

        public override void Execute (Schematic schematic)
        {
            // The flag is read once, so every object gets the same value.
            bool kin = kinematic.GetValue (schematic);

            List<GameObject> list = usedObject.GetObjects (schematic);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    Rigidbody rb = list[i].GetComponent<Rigidbody>();
                    // The 3D component takes precedence: an object with both kinds only has its
                    // Rigidbody changed. Objects with neither are skipped without error.
                    if (rb != null)
                    {
                        rb.isKinematic = kin;
                    }
                    else
                    {
                        Rigidbody2D rb2d = list[i].GetComponent<Rigidbody2D>();
                        if (rb2d != null)
                        {
                            rb2d.isKinematic = kin;
                        }
                    }
                }
            }
            // The list is returned to the pool before the next node is started.
            Maki.Pooling.GameObjectLists.Add(list);

            schematic.NodeFinished(next);
        }
        public override string GetNodeDetails()
        {
            return usedObject + ": " + kinematic;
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
