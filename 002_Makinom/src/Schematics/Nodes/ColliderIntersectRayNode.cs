/*
 * Checks whether a ray crosses the axis-aligned bounds of colliders on the selected game objects,
 * then continues on the success or fail path. The ray starts at one vector and follows a second
 * vector, read as a direction or as an end position. Execute calls Check, which builds the ray,
 * fetches the objects from usedObject and walks their enabled colliders. It takes one of four
 * branches, chosen by is2D and by whether the scope yields a single collider. The needed setting
 * decides whether the first hit or the first miss ends the walk early. Every exit from Check hands
 * the fetched object list back to Maki.Pooling.GameObjectLists.
 */
using Makinom.Schematics;
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("Collider Intersect Ray", "Check's if a collider's bounds intersect a ray (line).\nIf the bounds intersect the line, 'Success' will be executed, otherwise 'Failed'.")]
    [NodeInfo("Game Object/Collider", "Check/Game Object")]
    public class ColliderIntersectRayNode : BaseSchematicCheckNode
    {
        /// <summary>
        /// Chooses between the Collider2D and Collider branches in Check. Both are tested through
        /// their bounds, and Collider2D.bounds is still a 3D Bounds, so a 2D collider's box is
        /// treated as a box in 3D space here.
        /// </summary>
        [EditorHelp("Use 2D", "The collider is a 2D collider.\nIf disabled, a 3D collider will be checked.")]
        [EditorInfo(titleLabel = "Collider Object")]
        public bool is2D = false;
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        /// <summary>
        /// Check passes this to ComponentHelper.IsSingleScope. A single scope fetches one collider
        /// per object with GetSingle; any other scope fetches an array per object with GetAll.
        /// </summary>
        [EditorHelp("Scope", "Select the scope of colliders that will be used:\n- Single: A single collider attached to the game object.\n- In Children: A single collider attached to the game object or any child object.\n- In Parent: A single collider attached to the game object or any parent object.\n- From Root: A single collider attached to the game object's root or any child object (from the root).\n- All: All colliders attached to the game object.\n- All In Children: All colliders attached to the game object and child objects.\n- All In Parent: All colliders attached to the game object and parent objects.\n- All From Root: All colliders attached to the game object's root and child objects (from the root).")]
        public ComponentScope scope = ComponentScope.Single;

        [EditorHelp("Needed", "Either all or only one of the colliders must intersetct the ray.")]
        [EditorInfo(separator = true)]
        public Needed needed = Needed.OneOfThem;
        [EditorInfo(separator = true, titleLabel = "Ray Start Position")]
        public SchematicVector3 start = new SchematicVector3();
        /// <summary>
        /// When true, direction holds an end point and the ray points from start towards it. When
        /// false, the value in direction is used as the ray's direction as it is.
        /// </summary>
        [EditorHelp("Use as Position", "The Vector3 value will be used as a position in space.\nIf disabled, the value will be used as direction.")]
        [EditorInfo(separator = true, titleLabel = "Ray Direction/End Position")]
        public bool useAsPosition = false;
        public SchematicVector3 direction = new SchematicVector3();

        /// <summary>
        /// Settings stored under the key 'colliderObject' are loaded into usedObject after the base
        /// class has applied its data, so this entry is applied last.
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
        /// Routes to next when Check passes and to nextFail otherwise, so the node always finishes
        /// within this call.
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
        /// Disabled or missing colliders are skipped and count as neither a hit nor a miss. With
        /// OneOfThem, the first hit returns true. With AllOfThem, the first miss returns false, and
        /// reaching the end returns true only if at least one hit was seen. Example with AllOfThem:
        /// A hits, B is disabled and C hits, so B is skipped and the result is true. If C missed,
        /// the walk would stop there with false. With no objects or no enabled colliders, the
        /// result is false in both modes.
        /// </summary>
        bool Check(Schematic schematic)
        {
            bool foundOne = false;

            Vector3 checkStart = start.GetValue(schematic);
            // start is read once and reused, so in end-position mode the direction is measured
            // from the same point that becomes the ray's origin. Unity's Ray normalizes its
            // direction, so only the vector's direction matters, not its length.
            Ray ray = new Ray(checkStart, useAsPosition ? VectorHelper.GetDirection(checkStart, direction.GetValue(schematic)) : direction.GetValue(schematic));

            // This list is handed back to Maki.Pooling.GameObjectLists on every exit path, which
            // is why each early return below adds it back first.
            List<GameObject> gameObjects = usedObject.GetObjects(schematic);

            if (is2D)
            {
                // A single scope yields at most one collider per object, so a null check takes the
                // place of the array walk in the else branch.
                if (ComponentHelper.IsSingleScope(scope))
                {
                    for (int i = 0; i < gameObjects.Count; i++)
                    {
                        Collider2D collider = ComponentHelper.GetSingle<Collider2D>(gameObjects[i], scope);
                        if (collider != null && collider.enabled)
                        {
                            // Bounds.IntersectRay tests the enclosing axis-aligned box, not the
                            // collider's exact shape. A ray that only crosses the box around a
                            // round or rotated collider still counts as a hit.
                            if (collider.bounds.IntersectRay(ray))
                            {
                                foundOne = true;
                                if (Needed.OneOfThem == needed)
                                {
                                    Maki.Pooling.GameObjectLists.Add(gameObjects);
                                    return true;
                                }
                            }
                            else
                            {
                                if (needed == Needed.AllOfThem)
                                {
                                    Maki.Pooling.GameObjectLists.Add(gameObjects);
                                    return false;
                                }
                            }
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < gameObjects.Count; i++)
                    {
                        Collider2D[] colliders = ComponentHelper.GetAll<Collider2D>(gameObjects[i], scope);
                        // When GetAll yields null, that object contributes neither hits nor
                        // misses.
                        if (colliders != null)
                        {
                            for (int j = 0; j < colliders.Length; j++)
                            {
                                if (colliders[j].enabled)
                                {
                                    if (colliders[j].bounds.IntersectRay(ray))
                                    {
                                        foundOne = true;
                                        if (Needed.OneOfThem == needed)
                                        {
                                            Maki.Pooling.GameObjectLists.Add(gameObjects);
                                            return true;
                                        }
                                    }
                                    else
                                    {
                                        if (needed == Needed.AllOfThem)
                                        {
                                            Maki.Pooling.GameObjectLists.Add(gameObjects);
                                            return false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // The 3D branch follows the same steps as the 2D branch, using Collider in place
                // of Collider2D.
                if (ComponentHelper.IsSingleScope(scope))
                {
                    for (int i = 0; i < gameObjects.Count; i++)
                    {
                        Collider collider = ComponentHelper.GetSingle<Collider>(gameObjects[i], scope);
                        if (collider != null && collider.enabled)
                        {
                            if (collider.bounds.IntersectRay(ray))
                            {
                                foundOne = true;
                                if (Needed.OneOfThem == needed)
                                {
                                    Maki.Pooling.GameObjectLists.Add(gameObjects);
                                    return true;
                                }
                            }
                            else
                            {
                                if (needed == Needed.AllOfThem)
                                {
                                    Maki.Pooling.GameObjectLists.Add(gameObjects);
                                    return false;
                                }
                            }
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < gameObjects.Count; i++)
                    {
                        Collider[] colliders = ComponentHelper.GetAll<Collider>(gameObjects[i], scope);
                        if (colliders != null)
                        {
                            for (int j = 0; j < colliders.Length; j++)
                            {
                                if (colliders[j].enabled)
                                {
                                    if (colliders[j].bounds.IntersectRay(ray))
                                    {
                                        foundOne = true;
                                        if (Needed.OneOfThem == needed)
                                        {
                                            Maki.Pooling.GameObjectLists.Add(gameObjects);
                                            return true;
                                        }
                                    }
                                    else
                                    {
                                        if (needed == Needed.AllOfThem)
                                        {
                                            Maki.Pooling.GameObjectLists.Add(gameObjects);
                                            return false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Reached only when no early return fired. With OneOfThem, that means no hit was
            // found, so the result is false. With AllOfThem, it means no miss was found, and
            // foundOne separates 'every enabled collider hit' from 'nothing was checked'.
            Maki.Pooling.GameObjectLists.Add(gameObjects);
            if (foundOne && needed == Needed.AllOfThem)
            {
                return true;
            }
            return false;
        }

        public override string GetNodeDetails()
        {
            // Builds the node summary as the object selection, a ' (2D)' marker when is2D is set,
            // then start and direction joined by ' - '.
            return usedObject.ToString() + (is2D ? " (2D): " : ": ") + start.ToString() + " - " + direction.ToString();
        }

        /// <summary>
        /// Takes the color from Maki.EditorSettings.gameObjectNodeColor, the same source the other
        /// collider nodes here use.
        /// </summary>
        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.gameObjectNodeColor;
            }
        }
    }
}
