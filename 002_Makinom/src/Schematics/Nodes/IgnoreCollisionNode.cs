/*
 * Turns collisions off or on between each enabled collider of one object selection and each
 * enabled collider of a second selection, then always continues on the next path. Execute reads
 * the ignore flag once and gathers both collider lists with GetAllComponents, each with its own
 * scope. It then calls Physics2D.IgnoreCollision or Physics.IgnoreCollision, depending on is2D,
 * for every pair. Nothing is tested or returned, so the node has a single outgoing path.
 */
using Makinom.Schematics;
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("Ignore Collision", "Enables or disables ignoring collision between two colliders.\nIf collisions are ignored, collision and trigger events wont be received between the used colliders.\nPlease note that the ignore collision state isn't persistant and can be lost, e.g. when deactivating the game object or collider, or adding a rigidbody component.")]
    [NodeInfo("Game Object/Collider")]
    public class IgnoreCollisionNode : BaseSchematicNode
    {
        [EditorHelp("Use 2D", "Use 2D colliders.\nIf disabled, 3D colliders will be used.")]
        public bool is2D = false;

        /// <summary>
        /// Colliders gathered from this selection with scope form the outer loop in Execute.
        /// </summary>
        [EditorInfo(separator = true, titleLabel = "Collider Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        [EditorHelp("Scope", "Select the scope of colliders that will be used:\n- Single: A single collider attached to the game object.\n- In Children: A single collider attached to the game object or any child object.\n- In Parent: A single collider attached to the game object or any parent object.\n- From Root: A single collider attached to the game object's root or any child object (from the root).\n- All: All colliders attached to the game object.\n- All In Children: All colliders attached to the game object and child objects.\n- All In Parent: All colliders attached to the game object and parent objects.\n- All From Root: All colliders attached to the game object's root and child objects (from the root).")]
        public ComponentScope scope = ComponentScope.Single;
        /// <summary>
        /// Colliders gathered from this selection with scope2 form the inner loop in Execute.
        /// </summary>
        [EditorInfo(separator = true, titleLabel = "Collider Object 2")]
        public SchematicObjectSelection usedObject2 = new SchematicObjectSelection();
        [EditorHelp("Scope", "Select the scope of colliders that will be used:\n- Single: A single collider attached to the game object.\n- In Children: A single collider attached to the game object or any child object.\n- In Parent: A single collider attached to the game object or any parent object.\n- From Root: A single collider attached to the game object's root or any child object (from the root).\n- All: All colliders attached to the game object.\n- All In Children: All colliders attached to the game object and child objects.\n- All In Parent: All colliders attached to the game object and parent objects.\n- All From Root: All colliders attached to the game object's root and child objects (from the root).")]
        public ComponentScope scope2 = ComponentScope.Single;

        /// <summary>
        /// Resolved once per run, so every pair in that run gets the same setting.
        /// </summary>
        [EditorInfo(separator = true, titleLabel = "Ignore", label = "If 'true', collisions will be ignored.\nIf 'false', collisions will be received")]
        public SchematicBool ignore = new SchematicBool();

        /// <summary>
        /// Both selections have their own stored entry, 'colliderObject' and 'colliderObject2'.
        /// Each is applied only if present, after the base class has loaded its data.
        /// </summary>
        public override void SetData(DataObject data)
        {
            base.SetData(data);

            if (data.Contains<DataObject>("colliderObject"))
            {
                usedObject.SetData(data.GetFile("colliderObject"));
            }
            if (data.Contains<DataObject>("colliderObject2"))
            {
                usedObject2.SetData(data.GetFile("colliderObject2"));
            }
        }

        public override void Execute(Schematic schematic)
        {
            // This local hides the field of the same name and holds the resolved flag for the
            // loops below.
            bool ignore = this.ignore.GetValue(schematic);

            if (is2D)
            {
                // Both lists are flat across all selected objects, so one object with two
                // colliders adds two entries.
                List<Collider2D> colliders = usedObject.GetAllComponents<Collider2D>(schematic, scope);
                List<Collider2D> colliders2 = usedObject2.GetAllComponents<Collider2D>(schematic, scope2);
                for (int i = 0; i < colliders.Count; i++)
                {
                    if (colliders[i] != null && colliders[i].enabled)
                    {
                        for (int j = 0; j < colliders2.Count; j++)
                        {
                            if (colliders2[j] != null && colliders2[j].enabled)
                            {
                                // Called once for each pair of enabled colliders, so 2 colliders
                                // against 3 makes 6 calls. Passing false for ignore turns
                                // collisions between that pair back on. Null or disabled colliders
                                // on either side are skipped.
                                Physics2D.IgnoreCollision(colliders[i], colliders2[j], ignore);
                            }
                        }
                    }
                }
            }
            else
            {
                List<Collider> colliders = usedObject.GetAllComponents<Collider>(schematic, scope);
                List<Collider> colliders2 = usedObject2.GetAllComponents<Collider>(schematic, scope2);
                for (int i = 0; i < colliders.Count; i++)
                {
                    if (colliders[i] != null && colliders[i].enabled)
                    {
                        for (int j = 0; j < colliders2.Count; j++)
                        {
                            if (colliders2[j] != null && colliders2[j].enabled)
                            {
                                // The 3D branch makes the same pairwise calls through Physics,
                                // with Collider in place of Collider2D.
                                Physics.IgnoreCollision(colliders[i], colliders2[j], ignore);
                            }
                        }
                    }
                }
            }
            // The node always continues on next, even when either list is empty and no call was
            // made.
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            // Builds the node summary as both selections joined by ' - ', a ' (2D)' marker when
            // is2D is set, then the ignore setting.
            return usedObject.ToString() + " - " + usedObject2.ToString() + (is2D ? " (2D): " : ": ") + ignore.ToString();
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
