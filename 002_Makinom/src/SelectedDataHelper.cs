/*
 * Pulls variable handlers, game objects and components out of a list of mixed selected objects.
 * Single-result methods return the first entry that yields a match, or null if none does. List
 * methods append every match to a caller-supplied list in data order, without clearing it or
 * removing duplicates. Game objects are resolved to components through ComponentHelper with the
 * given scope, entries that already are the wanted type are taken directly, and the Only variants
 * accept just entries of the exact kind without looking inside game objects.
 */
using System.Collections.Generic;
using UnityEngine;
using Makinom.Behaviours;

namespace Makinom
{
    public static class SelectedDataHelper
    {
        // VariableHandler

        public static VariableHandler GetVariableHandler(List<object> data, ComponentScope scope)
        {
            // Scans in order and stops at the first entry that gives a handler. A game object
            // without an ObjectVariablesComponent in scope does not end the scan, so later entries
            // are still tried; entries of other types are skipped, and a null list gives null.
            if (data != null)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    if (data[i] is VariableHandler)
                    {
                        return (VariableHandler)data[i];
                    }
                    else if (data[i] is GameObject)
                    {
                        // A single scope asks for one component; other scopes fetch all components
                        // in scope and use the first non-null one.
                        if (ComponentHelper.IsSingleScope(scope))
                        {
                            ObjectVariablesComponent c = ComponentHelper.GetSingle<ObjectVariablesComponent>((GameObject)data[i], scope);
                            if (c != null)
                            {
                                return c.Handler;
                            }
                        }
                        else
                        {
                            ObjectVariablesComponent[] comps = ComponentHelper.GetAll<ObjectVariablesComponent>((GameObject)data[i], scope);
                            if (comps != null)
                            {
                                for (int j = 0; j < comps.Length; j++)
                                {
                                    if (comps[j] != null)
                                    {
                                        return comps[j].Handler;
                                    }
                                }
                            }
                        }
                    }
                    else if (data[i] is ObjectVariablesComponent)
                    {
                        return ((ObjectVariablesComponent)data[i]).Handler;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Appends to handlers, which must already exist; the list is neither cleared nor checked
        /// for entries already present, so calling twice adds the same handlers twice.
        /// </summary>
        public static void GetVariableHandlers(List<object> data, ref List<VariableHandler> handlers, ComponentScope scope)
        {
            if (data != null)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    if (data[i] is VariableHandler)
                    {
                        handlers.Add((VariableHandler)data[i]);
                    }
                    else if (data[i] is GameObject)
                    {
                        if (ComponentHelper.IsSingleScope(scope))
                        {
                            ObjectVariablesComponent c = ComponentHelper.GetSingle<ObjectVariablesComponent>((GameObject)data[i], scope);
                            if (c != null)
                            {
                                handlers.Add(c.Handler);
                            }
                        }
                        else
                        {
                            // Every component found in scope is added, so one game object can add
                            // several handlers.
                            ObjectVariablesComponent[] comps = ComponentHelper.GetAll<ObjectVariablesComponent>((GameObject)data[i], scope);
                            if (comps != null)
                            {
                                for (int j = 0; j < comps.Length; j++)
                                {
                                    handlers.Add(comps[j].Handler);
                                }
                            }
                        }
                    }
                    else if (data[i] is ObjectVariablesComponent)
                    {
                        handlers.Add(((ObjectVariablesComponent)data[i]).Handler);
                    }
                }
            }
        }

        /// <summary>
        /// Adds only entries that are handlers themselves; game objects and components are ignored.
        /// </summary>
        public static void GetOnlyVariableHandlers(List<object> data, ref List<VariableHandler> handlers)
        {
            if (data != null)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    if (data[i] is VariableHandler)
                    {
                        handlers.Add((VariableHandler)data[i]);
                    }
                }
            }
        }

        // GameObject

        public static GameObject GetGameObject(List<object> data)
        {
            // A component entry stands for the game object it is attached to, so whichever of the
            // two kinds comes first decides the result.
            if (data != null)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    if (data[i] is GameObject)
                    {
                        return (GameObject)data[i];
                    }
                    else if (data[i] is Component)
                    {
                        return ((Component)data[i]).gameObject;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Unlike GetGameObject, component entries are skipped and only direct game objects count.
        /// </summary>
        public static GameObject GetOnlyGameObject(List<object> data)
        {
            if (data != null)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    if (data[i] is GameObject)
                    {
                        return (GameObject)data[i];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Appends in data order, so a game object listed together with one of its components is
        /// added twice.
        /// </summary>
        public static void GetGameObjects(List<object> data, ref List<GameObject> gameObjects)
        {
            if (data != null)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    if (data[i] is GameObject)
                    {
                        gameObjects.Add((GameObject)data[i]);
                    }
                    else if (data[i] is Component)
                    {
                        gameObjects.Add(((Component)data[i]).gameObject);
                    }
                }
            }
        }

        /// <summary>
        /// Appends only direct game object entries.
        /// </summary>
        public static void GetOnlyGameObjects(List<object> data, ref List<GameObject> gameObjects)
        {
            if (data != null)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    if (data[i] is GameObject)
                    {
                        gameObjects.Add((GameObject)data[i]);
                    }
                }
            }
        }

        // Component

        public static Component GetComponent(List<object> data, ComponentScope scope, string componentName)
        {
            // The first game object ends the search with whatever GetSingle finds on it, even
            // null, so entries after it are never checked. A component entry before that is
            // returned only if its runtime type is assignable to the type named by componentName;
            // otherwise the scan goes on.
            if (data != null)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    if (data[i] is GameObject)
                    {
                        return ComponentHelper.GetSingle((GameObject)data[i], scope, componentName);
                    }
                    else if (data[i] is Component)
                    {
                        // The name is resolved through TypeHandler again for every component entry
                        // reached.
                        System.Type t = TypeHandler.GetType(componentName, typeof(Component));
                        if (t.IsAssignableFrom(data[i].GetType()))
                        {
                            return (Component)data[i];
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Typed form of the name lookup: the first game object again ends the search with
        /// GetSingle's result, and a T entry before it is returned as it is. Returns null when
        /// nothing matches.
        /// </summary>
        public static T GetComponent<T>(List<object> data, ComponentScope scope) where T : Component
        {
            if (data != null)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    if (data[i] is GameObject)
                    {
                        return ComponentHelper.GetSingle<T>((GameObject)data[i], scope);
                    }
                    else if (data[i] is T)
                    {
                        return (T)data[i];
                    }
                }
            }

            return default(T);
        }

        /// <summary>
        /// Adds all components in scope from each game object, skipping null slots, plus any
        /// component entry whose type is assignable to the named type.
        /// </summary>
        public static void GetComponents(List<object> data, ref List<Component> components, ComponentScope scope, string componentName)
        {
            if (data != null)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    if (data[i] is GameObject)
                    {
                        // a single scope gives each object's one component, as for a machine's own object
                        Component[] c = ComponentHelper.IsSingleScope(scope) ? new Component[] { ComponentHelper.GetSingle((GameObject)data[i], scope, componentName) } : ComponentHelper.GetAll((GameObject)data[i], scope, componentName);
                        if (c != null)
                        {
                            for (int j = 0; j < c.Length; j++)
                            {
                                // Unity's bool conversion of an Object is false for null and
                                // destroyed components, so those are not added.
                                if (c[j])
                                {
                                    components.Add(c[j]);
                                }
                            }
                        }
                    }
                    else if (data[i] is Component)
                    {
                        System.Type t = TypeHandler.GetType(componentName, typeof(Component));
                        if (t.IsAssignableFrom(data[i].GetType()))
                        {
                            components.Add((Component)data[i]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Typed form of GetComponents: game objects contribute every non-null T in scope, and
        /// direct T entries are added as they are.
        /// </summary>
        public static void GetComponents<T>(List<object> data, ref List<T> components, ComponentScope scope) where T : Component
        {
            if (data != null)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    if (data[i] is GameObject)
                    {
                        T[] c = ComponentHelper.IsSingleScope(scope) ? new T[] { ComponentHelper.GetSingle<T>((GameObject)data[i], scope) } : ComponentHelper.GetAll<T>((GameObject)data[i], scope);
                        if (c != null)
                        {
                            for (int j = 0; j < c.Length; j++)
                            {
                                if (c[j] != null)
                                {
                                    components.Add(c[j]);
                                }
                            }
                        }
                    }
                    else if (data[i] is T)
                    {
                        components.Add((T)data[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Adds every direct component entry of any type, with no scope lookup and no type filter.
        /// </summary>
        public static void GetOnlyComponents(List<object> data, ref List<Component> components)
        {
            if (data != null)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    if (data[i] is Component)
                    {
                        components.Add((Component)data[i]);
                    }
                }
            }
        }
    }
}
