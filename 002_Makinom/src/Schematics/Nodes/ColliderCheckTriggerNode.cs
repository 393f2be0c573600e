/*
 * Checks whether colliders on the selected game objects are set as triggers, then continues on the
 * success or fail path. Execute calls Check, which fetches the objects from usedObject and walks
 * their enabled colliders. It takes one of four branches, chosen by is2D and by whether the scope
 * yields a single collider. The needed setting decides whether the first trigger or the first
 * non-trigger ends the walk early. Every exit from Check returns the fetched object list to
 * Maki.Pooling.GameObjectLists.
 */
using Makinom.Schematics;
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("Collider Check Trigger", "Check's if a collider is a trigger.\nIf the collider is a trigger, 'Success' will be executed, otherwise 'Failed'.")]
    [NodeInfo("Game Object/Collider", "Check/Game Object")]
    public class ColliderCheckTriggerNode : BaseSchematicCheckNode
    {
        [EditorHelp("Use 2D", "The collider is a 2D collider.\nIf disabled, a 3D collider will be checked.")]
        [EditorInfo(titleLabel = "Collider Object")]
        public bool is2D = false;
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        /// <summary>
        /// Passed to ComponentHelper.IsSingleScope in Check to choose between GetSingle, which
        /// returns one collider per object, and GetAll, which returns an array per object.
        /// </summary>
        [EditorHelp("Scope", "Select the scope of colliders that will be used:\n- Single: A single collider attached to the game object.\n- In Children: A single collider attached to the game object or any child object.\n- In Parent: A single collider attached to the game object or any parent object.\n- From Root: A single collider attached to the game object's root or any child object (from the root).\n- All: All colliders attached to the game object.\n- All In Children: All colliders attached to the game object and child objects.\n- All In Parent: All colliders attached to the game object and parent objects.\n- All From Root: All colliders attached to the game object's root and child objects (from the root).")]
        public ComponentScope scope = ComponentScope.Single;

        /// <summary>
        /// Check compares this only against OneOfThem and AllOfThem.
        /// </summary>
        [EditorHelp("Needed", "Either all or only one of the colliders must be a trigger.")]
        [EditorInfo(separator = true)]
        public Needed needed = Needed.OneOfThem;

        /// <summary>
        /// Settings stored under the key 'colliderObject' are loaded into usedObject after the base
        /// class has applied its data.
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
        /// Disabled or missing colliders are skipped and count as neither a trigger nor a
        /// non-trigger. With OneOfThem, the first trigger returns true. With AllOfThem, the first
        /// non-trigger returns false, and reaching the end returns true only if at least one
        /// trigger was seen. Example with AllOfThem: A is a trigger, B is disabled and not a
        /// trigger, and C is a trigger. B is skipped, so the result is true. If B were enabled, the
        /// walk would stop at B with false. With no enabled colliders, both modes return false.
        /// </summary>
        bool Check(Schematic schematic)
        {
            bool foundOne = false;

            // This list goes back to Maki.Pooling.GameObjectLists on every exit path, which is why
            // each early return adds it back first.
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
                            if (collider.isTrigger)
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
                        // When GetAll yields null, that object contributes nothing to the result.
                        if (colliders != null)
                        {
                            for (int j = 0; j < colliders.Length; j++)
                            {
                                if (colliders[j].enabled)
                                {
                                    if (colliders[j].isTrigger)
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
                            if (collider.isTrigger)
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
                                    if (colliders[j].isTrigger)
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
            // Reached only when no early return fired. With OneOfThem, no trigger was found, so
            // the result is false. With AllOfThem, no non-trigger was found, and foundOne
            // separates 'all were triggers' from 'nothing was checked'.
            Maki.Pooling.GameObjectLists.Add(gameObjects);
            if (foundOne && needed == Needed.AllOfThem)
            {
                return true;
            }
            return false;
        }

        public override string GetNodeDetails()
        {
            // The summary holds only the object selection and a ' (2D)' marker, because this node
            // has no value setting to show.
            return usedObject.ToString() + (is2D ? " (2D)" : "");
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
