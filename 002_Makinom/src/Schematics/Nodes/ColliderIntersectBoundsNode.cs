/*
 * Checks whether the axis-aligned bounds of colliders from one object selection overlap the bounds
 * of colliders from a second selection, then continues on the success or fail path. Check gathers
 * both collider lists with GetAllComponents, each with its own scope. It then compares every
 * enabled collider in the first list against every enabled collider in the second. The needed
 * setting decides whether one overlapping pair is enough or whether every compared pair must
 * overlap.
 */
using Makinom.Schematics;
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("Collider Intersect Bounds", "Check's if a collider's bounds intersect another collider's bounds.\nIf the bounds intersect other bounds, 'Success' will be executed, otherwise 'Failed'.")]
    [NodeInfo("Game Object/Collider", "Check/Game Object")]
    public class ColliderIntersectBoundsNode : BaseSchematicCheckNode
    {
        [EditorHelp("Use 2D", "The collider is a 2D collider.\nIf disabled, a 3D collider will be checked.")]
        [EditorInfo(titleLabel = "Collider Object")]
        public bool is2D = false;
        /// <summary>
        /// The first side of the comparison; its colliders are gathered with scope.
        /// </summary>
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        [EditorHelp("Scope", "Select the scope of colliders that will be used:\n- Single: A single collider attached to the game object.\n- In Children: A single collider attached to the game object or any child object.\n- In Parent: A single collider attached to the game object or any parent object.\n- From Root: A single collider attached to the game object's root or any child object (from the root).\n- All: All colliders attached to the game object.\n- All In Children: All colliders attached to the game object and child objects.\n- All In Parent: All colliders attached to the game object and parent objects.\n- All From Root: All colliders attached to the game object's root and child objects (from the root).")]
        public ComponentScope scope = ComponentScope.Single;

        [EditorHelp("Needed", "Either all or only one of the colliders must intersetct the ray.")]
        [EditorInfo(separator = true)]
        public Needed needed = Needed.OneOfThem;
        /// <summary>
        /// The second side of the comparison; its colliders are gathered with boundsScope. Each
        /// enabled collider here is compared against every enabled collider of usedObject.
        /// </summary>
        [EditorInfo(separator = true, titleLabel = "Bounds Object")]
        public SchematicObjectSelection boundsObject = new SchematicObjectSelection();
        [EditorHelp("Scope", "Select the scope of colliders that will be used:\n- Single: A single collider attached to the game object.\n- In Children: A single collider attached to the game object or any child object.\n- In Parent: A single collider attached to the game object or any parent object.\n- From Root: A single collider attached to the game object's root or any child object (from the root).\n- All: All colliders attached to the game object.\n- All In Children: All colliders attached to the game object and child objects.\n- All In Parent: All colliders attached to the game object and parent objects.\n- All From Root: All colliders attached to the game object's root and child objects (from the root).")]
        public ComponentScope boundsScope = ComponentScope.Single;

        /// <summary>
        /// Only the 'colliderObject' entry is applied here, and it goes into usedObject after the
        /// base class has loaded its data. boundsObject gets no such step in this method.
        /// </summary>
        public override void SetData(DataObject data)
        {
            base.SetData(data);

            if (data.Contains<DataObject>("colliderObject"))
            {
                usedObject.SetData(data.GetFile("colliderObject"));
            }
        }

        /// <summary>
        /// Routes to next when Check passes and to nextFail otherwise.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            if (Check(schematic))
            {
                schematic.NodeFinished(next);
            }
            else
            {
                schematic.NodeFinished(nextFail);
            }
        }
        /// <summary>
        /// Pairs are tested in nested order: first-selection colliders in the outer loop,
        /// second-selection colliders in the inner loop. With AllOfThem and 2 colliders against 3,
        /// all 6 pairs must overlap, and the first pair that does not overlap returns false. With
        /// OneOfThem, the first overlapping pair returns true. Null or disabled colliders on either
        /// side are skipped, so if either list has no enabled collider the result is false.
        /// </summary>
        bool Check(Schematic schematic)
        {
            bool foundOne = false;

            if (is2D)
            {
                // Both lists are flat across all selected objects, so the scope decides how many
                // colliders each object adds to the comparison.
                List<Collider2D> colliders = usedObject.GetAllComponents<Collider2D>(schematic, scope);
                List<Collider2D> boundsColliders = boundsObject.GetAllComponents<Collider2D>(schematic, boundsScope);

                for (int i = 0; i < colliders.Count; i++)
                {
                    if (colliders[i] != null && colliders[i].enabled)
                    {
                        for (int j = 0; j < boundsColliders.Count; j++)
                        {
                            if (boundsColliders[j] != null && boundsColliders[j].enabled)
                            {
                                // Overlap is tested on the enclosing boxes, not the exact shapes,
                                // and boxes that merely touch count as intersecting.
                                if (colliders[i].bounds.Intersects(boundsColliders[j].bounds))
                                {
                                    foundOne = true;
                                    if (Needed.OneOfThem == needed)
                                    {
                                        return true;
                                    }
                                }
                                else
                                {
                                    if (needed == Needed.AllOfThem)
                                    {
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                }
                // foundOne keeps AllOfThem from passing when no pair was compared at all.
                if (foundOne && needed == Needed.AllOfThem)
                {
                    return true;
                }
            }
            else
            {
                // The 3D branch uses the same pairing as the 2D branch, with Collider in place of
                // Collider2D.
                List<Collider> colliders = usedObject.GetAllComponents<Collider>(schematic, scope);
                List<Collider> boundsColliders = boundsObject.GetAllComponents<Collider>(schematic, boundsScope);

                for (int i = 0; i < colliders.Count; i++)
                {
                    if (colliders[i] != null && colliders[i].enabled)
                    {
                        for (int j = 0; j < boundsColliders.Count; j++)
                        {
                            if (boundsColliders[j] != null && boundsColliders[j].enabled)
                            {
                                if (colliders[i].bounds.Intersects(boundsColliders[j].bounds))
                                {
                                    foundOne = true;
                                    if (Needed.OneOfThem == needed)
                                    {
                                        return true;
                                    }
                                }
                                else
                                {
                                    if (needed == Needed.AllOfThem)
                                    {
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                }
                if (foundOne && needed == Needed.AllOfThem)
                {
                    return true;
                }
            }

            // Reached with OneOfThem when no pair overlapped, or with AllOfThem when no pair was
            // compared.
            return false;
        }

        public override string GetNodeDetails()
        {
            // Builds the node summary as the first selection, a ' (2D)' marker when is2D is set,
            // then the second selection.
            return usedObject.ToString() + (is2D ? " (2D): " : ": ") + boundsObject.ToString();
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
