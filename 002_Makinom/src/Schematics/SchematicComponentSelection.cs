/*
 * Collects Unity components for a schematic into a list the caller passes in, from one of two
 * sources. When useSelectedData is set, it reads the components stored under a key in the selected
 * data handlers. Otherwise it resolves game objects through usedObject and looks up components
 * with the given name on each of them, following scope. In both cases the temporary list it
 * obtained is handed to Maki.Pooling after use. The caller's list is only ever appended to, never
 * cleared.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics
{
    [Serializable]
    public class SchematicComponentSelection : BaseData
    {
        /// <summary>
        /// Read only when useSelectedData is true.
        /// </summary>
        [EditorLayout("useSelectedData", true, autoInit = true)]
        public SchematicSelectedData selectedData;

        [EditorHelp("Use Selected Data", "Use components stored in selected data.", "")]
        [EditorInfo(separator = true)]
        public bool useSelectedData = false;

        /// <summary>
        /// Used only on the object path; when it is empty, GetComponents adds nothing.
        /// </summary>
        [EditorHelp("Component Name", "The name of the component that will be used.", "")]
        [EditorInfo(expandWidth = true,
            isClassField = true,
            reflectionBaseType = typeof(Component))]
        [EditorLayout(elseCheckGroup = true)]
        public string componentName = "";

        /// <summary>
        /// Single scopes add at most one component per object, while the All scopes can add
        /// several.
        /// </summary>
        [EditorHelp("Scope", "Select the scope of components that will be used:\n" +
            "- Single: A single component attached to the game object.\n" +
            "- In Children: A single component attached to the game object or any child object.\n" +
            "- In Parent: A single component attached to the game object or any parent object.\n" +
            "- From Root: A single component attached to the game object's root or any child object (from the root).\n" +
            "- All: All components attached to the game object.\n" + 
            "- All In Children: All components attached to the game object and child objects.\n" +
            "- All In Parent: All components attached to the game object and parent objects.\n" + 
            "- All From Root: All components attached to the game object's root and child objects (from the root).", "")]
        public ComponentScope scope = ComponentScope.Single;
        
        [EditorInfo(separator = true, titleLabel = "Game Object")]
        [EditorLayout(endCheckGroup = true, autoInit = true)]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        public SchematicComponentSelection() { }
        /// <summary>
        /// Appends to list without clearing it, so several selections can be gathered into one
        /// list; on the object path, entries already in the list are skipped. Example: two child
        /// objects that resolve with In Parent to the same parent component add that component only
        /// once.
        /// </summary>
        public void GetComponents(Schematic schematic, ref List<Component> list)
        {
            if (useSelectedData)
            {
                List<SelectedDataHandler> handlers = selectedData.GetHandlers(schematic);
                if (handlers.Count > 0)
                {
                    // The key is resolved once, before the loop, so every handler is queried with
                    // the same key value.
                    string key = selectedData.key.GetValue(schematic);
                    for (int i = 0; i < handlers.Count; i++)
                    {
                        // Null entries in the handler list are skipped instead of being
                        // dereferenced.
                        if (handlers[i] != null)
                        {
                            handlers[i].GetOnlyComponents(key, ref list);
                        }
                    }
                }

                // Handed to Maki.Pooling only after all handlers have been read, and also when the
                // list was empty.
                Maki.Pooling.SelectedDataHandlerLists.Add(handlers);
            }
            else if (componentName != "")
            {
                List<GameObject> objects = usedObject.GetObjects(schematic);
                if (objects.Count > 0)
                {
                    for (int i = 0; i < objects.Count; i++)
                    {
                        if (objects[i] != null)
                        {
                            // Single scopes give one component or null; the other scopes give an
                            // array, which can itself be null.
                            if (ComponentHelper.IsSingleScope(scope))
                            {
                                Component component = ComponentHelper.GetSingle(objects[i], scope, componentName);
                                // The Contains check stops a component that several objects reach
                                // from being added twice.
                                if (component != null && !list.Contains(component))
                                {
                                    list.Add(component);
                                }
                            }
                            else
                            {
                                Component[] components = ComponentHelper.GetAll(objects[i], scope, componentName);
                                if (components != null)
                                {
                                    for (int ii = 0; ii < components.Length; ii++)
                                    {
                                        if (components[ii] != null && !list.Contains(components[ii]))
                                        {
                                            list.Add(components[ii]);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // The object list from usedObject is handed to Maki.Pooling once every object has
                // been processed.
                Maki.Pooling.GameObjectLists.Add(objects);
            }
        }

        public override string ToString()
        {
            // Describes the source: either the selected data, or the component name followed by
            // the object selection in parentheses.
            return useSelectedData ? selectedData.ToString() : componentName + "(" + usedObject.ToString() + ")";
        }
    }
}
