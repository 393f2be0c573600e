/*
 * Sets the isTrigger flag on the colliders of the selected game objects to a value read from the
 * schematic, then always continues on the next path. Execute reads the flag once and fetches the
 * objects from usedObject. It then writes the flag either on one collider per object or on every
 * collider the scope yields, using Collider2D or Collider depending on is2D. The fetched object
 * list goes back to Maki.Pooling.GameObjectLists before the node finishes.
 */
using Makinom.Schematics;
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
    [EditorHelp("Collider Change Trigger", "Changes if a collider's is a trigger or not.")]
    [NodeInfo("Game Object/Collider")]
    public class ColliderChangeTriggerNode : BaseSchematicNode
    {
        [EditorHelp("Use 2D", "The collider is a 2D collider.\nIf disabled, a 3D collider will be checked.")]
        [EditorInfo(titleLabel = "Collider Object")]
        public bool is2D = false;
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        /// <summary>
        /// Passed to ComponentHelper.IsSingleScope in Execute to choose between GetSingle, which
        /// returns one collider per object, and GetAll, which returns an array per object.
        /// </summary>
        [EditorHelp("Scope", "Select the scope of colliders that will be used:\n- Single: A single collider attached to the game object.\n- In Children: A single collider attached to the game object or any child object.\n- In Parent: A single collider attached to the game object or any parent object.\n- From Root: A single collider attached to the game object's root or any child object (from the root).\n- All: All colliders attached to the game object.\n- All In Children: All colliders attached to the game object and child objects.\n- All In Parent: All colliders attached to the game object and parent objects.\n- All From Root: All colliders attached to the game object's root and child objects (from the root).")]
        public ComponentScope scope = ComponentScope.Single;

        /// <summary>
        /// Read once per run in Execute, so every collider changed in that run gets the same value.
        /// </summary>
        [EditorInfo(separator = true, titleLabel = "Is Trigger")]
        public SchematicBool isTrigger = new SchematicBool();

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

        public override void Execute(Schematic schematic)
        {
            // This local hides the field of the same name: this.isTrigger is the schematic
            // setting, and the local isTrigger holds its resolved value.
            bool isTrigger = this.isTrigger.GetValue(schematic);
            List<GameObject> gameObjects = usedObject.GetObjects(schematic);

            if (is2D)
            {
                if (ComponentHelper.IsSingleScope(scope))
                {
                    for (int i = 0; i < gameObjects.Count; i++)
                    {
                        Collider2D collider = ComponentHelper.GetSingle<Collider2D>(gameObjects[i], scope);
                        // Disabled colliders are left unchanged, so a collider that is enabled
                        // later keeps its previous trigger state.
                        if (collider != null && collider.enabled)
                        {
                            collider.isTrigger = isTrigger;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < gameObjects.Count; i++)
                    {
                        Collider2D[] colliders = ComponentHelper.GetAll<Collider2D>(gameObjects[i], scope);
                        // When GetAll yields null, nothing is changed for that object.
                        if (colliders != null)
                        {
                            for (int j = 0; j < colliders.Length; j++)
                            {
                                if (colliders[j].enabled)
                                {
                                    colliders[j].isTrigger = isTrigger;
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
                            collider.isTrigger = isTrigger;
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
                                    colliders[j].isTrigger = isTrigger;
                                }
                            }
                        }
                    }
                }
            }

            // The list is returned to the pool only after all writes, because the loops above read
            // from it.
            Maki.Pooling.GameObjectLists.Add(gameObjects);
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            // Builds the node summary as the object selection, a ' (2D)' marker when is2D is set,
            // then the trigger setting.
            return usedObject.ToString() + (is2D ? " (2D): " : ": ") + isTrigger.ToString();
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
