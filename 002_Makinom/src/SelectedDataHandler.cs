/*
 * Holds lists of objects under string keys, where each key names one selection. Change is the
 * single entry point for edits. It creates the dictionary on first use, takes each key's list from
 * Maki.Pooling.ObjectLists.Get and passes it to Maki.Pooling.ObjectLists.Add when the key is
 * emptied or cleared. It fires DataChanged after each edit that touches a stored key. The Get
 * methods only look a key up and hand its raw list to SelectedDataHelper, which picks out game
 * objects, components or variable handlers. Transfer merges another handler's lists without firing
 * any event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Makinom
{
    public class SelectedDataHandler
    {
        /// <summary>
        /// Null until the first Set, Add or Transfer; every reader checks for null, so a fresh
        /// handler behaves as empty.
        /// </summary>
        private Dictionary<string, List<object>> selectedData;

        #region Notify & Fire

        /// <summary>
        /// Backing delegate for DataChanged; only this class can invoke it, through FireChanged.
        /// </summary>
        private NotifyChanged dataChangedHandler;

        public event NotifyChanged DataChanged
        {
            add
            {
                dataChangedHandler += value;
            }
            remove
            {
                dataChangedHandler -= value;
            }
        }

        #endregion

        #region Constructor

        public SelectedDataHandler()
        {
        }

        public SelectedDataHandler(string key, object data)
        {
            // No listener can be subscribed before the constructor returns, so this first Set is
            // never observed.
            Change(key, data, ListChangeType.Set);
        }

        public SelectedDataHandler(SelectedDataHandler copy)
        {
            // The new handler gets its own lists that hold the same object references as the copy,
            // and no change event is raised.
            Transfer(copy);
        }

        public void FireChanged()
        {
            // Public so callers can notify listeners after a bulk step such as Transfer, which
            // does not fire on its own; with no subscriber it does nothing.
            if(dataChangedHandler != null)
            {
                dataChangedHandler();
            }
        }

        #endregion

        #region Queries

        /// <summary>
        /// Number of keys, not of stored objects: a key holding two game objects counts once. Use
        /// GetCount for the entries of one key.
        /// </summary>
        public int Count
        {
            get
            {
                return selectedData != null ?
                    selectedData.Count : 0;
            }
        }
    
        /// <summary>
        /// Returns 0 both for a missing key and when nothing has been stored yet.
        /// </summary>
        public int GetCount(string key)
        {
            List<object> list;
            if(selectedData != null && selectedData.TryGetValue(key, out list))
            {
                return list.Count;
            }
            return 0;
        }

        #endregion

        #region Change & Get
    
        /// <summary>
        /// Clear fires once if anything was stored, then Set fires again, so listeners may see two
        /// events for one Init.
        /// </summary>
        public void Init(string key, object data)
        {
            if(selectedData != null)
            {
                Clear();
            }
            Change(key, data, ListChangeType.Set);
        }

        public void Clear()
        {
            // Fires only if at least one key existed; clearing an empty handler raises no event.
            // The emptied dictionary is kept for reuse.
            if(selectedData != null && selectedData.Count > 0)
            {
                foreach (List<object> list in selectedData.Values)
                {
                    Maki.Pooling.ObjectLists.Add(list);
                }
                selectedData.Clear();
                FireChanged();
            }
        }

        /// <summary>
        /// Appends rather than replaces: a key present in both handlers ends with this handler's
        /// entries followed by the other's, duplicates kept. The source handler is not changed and
        /// DataChanged is not fired.
        /// </summary>
        public void Transfer(SelectedDataHandler handler)
        {
            if (handler.selectedData != null)
            {
                if(selectedData == null)
                {
                    selectedData = new Dictionary<string, List<object>>();
                }
                foreach (KeyValuePair<string, List<object>> pair in handler.selectedData)
                {
                    List<object> list;
                    if(!selectedData.TryGetValue(pair.Key, out list))
                    {
                        list = Maki.Pooling.ObjectLists.Get();
                        selectedData.Add(pair.Key, list);
                    }
                    list.AddRange(pair.Value);
                }
            }
        }

        /// <summary>
        /// Returns the stored list itself, so edits made to it bypass Change and raise no event;
        /// null when the key is absent.
        /// </summary>
        public List<object> Get(string key)
        {
            List<object> list;
            if(selectedData != null && selectedData.TryGetValue(key, out list))
            {
                return list;
            }
            return null;
        }

        /// <summary>
        /// Dispatches on changeType; a value other than Clear, Set, Add or Remove leaves everything
        /// unchanged and fires nothing.
        /// </summary>
        public void Change(string key, object data, ListChangeType changeType)
        {
            //Clears the list data from a key
            if (ListChangeType.Clear == changeType)
            {
                List<object> list;
                // Clearing a missing key raises no event.
                if (selectedData != null && selectedData.TryGetValue(key, out list))
                {
                    Maki.Pooling.ObjectLists.Add(list);
                    selectedData.Remove(key);
                    FireChanged();
                }
            }
            //Sets the data to a list
            else if (ListChangeType.Set == changeType)
            {
                if (selectedData == null)
                {
                    selectedData = new Dictionary<string, List<object>>();
                }
                List<object> list;
                // An existing list is emptied in place, so the same list stays in the dictionary.
                if (selectedData.TryGetValue(key, out list))
                {
                    list.Clear();
                }
                else
                {
                    list = Maki.Pooling.ObjectLists.Get();
                    selectedData.Add(key, list);
                }
                // An IList is unpacked element by element, so Set(key, new[] {a, b}) stores two
                // entries, a and b, not one array; any other value, null included, is stored as a
                // single entry.
                if (data is IList)
                {
                    IList dataList = (IList)data;
                    for (int i = 0; i < dataList.Count; i++)
                    {
                        list.Add(dataList[i]);
                    }
                }
                else
                {
                    list.Add(data);
                }
                FireChanged();
            }
            //Appends the list data
            else if (changeType == ListChangeType.Add)
            {
                if (selectedData == null)
                {
                    selectedData = new Dictionary<string, List<object>>();
                }
                List<object> list;
                // Unlike Set, Add keeps what the key held: adding b and then c to a key holding a
                // gives a, b, c.
                if (!selectedData.TryGetValue(key, out list))
                {
                    list = Maki.Pooling.ObjectLists.Get();
                    selectedData.Add(key, list);
                }
                if (data is IList)
                {
                    IList dataList = (IList)data;
                    for (int i = 0; i < dataList.Count; i++)
                    {
                        list.Add(dataList[i]);
                    }
                }
                else
                {
                    list.Add(data);
                }
                FireChanged();
            }
            //Remove From List
            else if (ListChangeType.Remove == changeType)
            {
                List<object> list;
                if (selectedData != null && selectedData.TryGetValue(key, out list))
                {
                    // List.Remove drops only the first equal entry, so if a is stored twice,
                    // removing a once leaves one a.
                    if (data is IList)
                    {
                        IList dataList = (IList)data;
                        for (int i = 0; i < dataList.Count; i++)
                        {
                            list.Remove(dataList[i]);
                        }
                    }
                    else
                    {
                        list.Remove(data);
                    }

                    // A key whose list runs empty is dropped, so GetCount and Get then give 0 and
                    // null instead of an empty list.
                    if (list.Count == 0)
                    {
                        Maki.Pooling.ObjectLists.Add(list);
                        selectedData.Remove(key);
                    }
                    // Fires whenever the key exists, even if none of the given objects were in its
                    // list.
                    FireChanged();
                }
            }
        }

        //VariableHandler
        public VariableHandler GetVariableHandler(string key, ComponentScope scope)
        {
            List<object> list;
            // A missing key gives null without calling SelectedDataHelper.
            if (selectedData != null && selectedData.TryGetValue(key, out list))
            {
                return SelectedDataHelper.GetVariableHandler(list, scope);
            }
            return null;
        }

        public List<VariableHandler> GetVariableHandlers(string key, ComponentScope scope)
        {
            // The result list comes from Maki.Pooling.VariableHandlerLists and is returned even
            // when the key is missing, in which case it is left as Get returned it.
            List<VariableHandler> list = Maki.Pooling.VariableHandlerLists.Get();
            GetVariableHandlers(key, ref list, scope);
            return list;
        }

        /// <summary>
        /// Appends into the caller's list without clearing it, so repeated calls gather several
        /// keys into one list; a missing key leaves the list unchanged.
        /// </summary>
        public void GetVariableHandlers(string key, ref List<VariableHandler> list, ComponentScope scope)
        {
            List<object> selObjetList;
            if (selectedData != null && selectedData.TryGetValue(key, out selObjetList))
            {
                SelectedDataHelper.GetVariableHandlers(selObjetList, ref list, scope);
            }
        }

        public List<VariableHandler> GetOnlyVariableHandlers(string key)
        {
            // Same pattern as GetVariableHandlers, with no scope, filled by
            // SelectedDataHelper.GetOnlyVariableHandlers.
            List<VariableHandler> list = Maki.Pooling.VariableHandlerLists.Get();
            GetOnlyVariableHandlers(key, ref list);
            return list;
        }

        public void GetOnlyVariableHandlers(string key, ref List<VariableHandler> list)
        {
            List<object> selObjetList;
            if (selectedData != null && selectedData.TryGetValue(key, out selObjetList))
            {
                SelectedDataHelper.GetOnlyVariableHandlers(selObjetList, ref list);
            }
        }
        //GameObject
        public GameObject GetGameObject(string key)
        {
            List<object> list;
            if (selectedData != null && selectedData.TryGetValue(key, out list))
            {
                return SelectedDataHelper.GetGameObject(list);
            }
            return null;
        }

        public GameObject GetOnlyGameObject(string key)
        {
            List<object> list;
            if (selectedData != null && selectedData.TryGetValue(key, out list))
            {
                return SelectedDataHelper.GetOnlyGameObject(list);
            }
            return null;
        }

        public List<GameObject> GetGameObjects(string key)
        {
            // The result list comes from Maki.Pooling.GameObjectLists and is returned even when
            // the key is missing.
            List<GameObject> list = Maki.Pooling.GameObjectLists.Get();
            GetGameObjects(key, ref list);
            return list;
        }
    
        /// <summary>
        /// Appends into the caller's list; a missing key leaves it unchanged.
        /// </summary>
        public void GetGameObjects(string key, ref List<GameObject> list)
        {
            List<object> selObjList;
            if (selectedData != null && selectedData.TryGetValue(key, out selObjList))
            {
                SelectedDataHelper.GetGameObjects(selObjList, ref list);
            }
        }

        public List<GameObject> GetOnlyGameObjects(string key)
        {
            List<GameObject> list = Maki.Pooling.GameObjectLists.Get();
            GetOnlyGameObjects(key, ref list);
            return list;
        }

        public void GetOnlyGameObjects(string key, ref List<GameObject> list)
        {
            List<object> selObjetList;
            if (selectedData != null && selectedData.TryGetValue(key, out selObjetList))
            {
                SelectedDataHelper.GetOnlyGameObjects(selObjetList, ref list);
            }
        }

        //GetComponent
        public Component GetComponent(string key, ComponentScope scope, string componentName)
        {
            List<object> list;
            if (selectedData != null && selectedData.TryGetValue(key, out list))
            {
                // componentName and scope are passed on unchanged to SelectedDataHelper; a missing
                // key gives null.
                return SelectedDataHelper.GetComponent(list, scope, componentName);
            }
            return null;
        }

        public T GetComponent<T>(string key, ComponentScope scope) where T : Component
        {
            List<object> list;
            if (selectedData != null && selectedData.TryGetValue(key, out list))
            {
                return SelectedDataHelper.GetComponent<T>(list, scope);
            }
            return null;
        }

        //GetComponents
        public List<Component> GetComponents(string key, ComponentScope scope, string componentName)
        {
            // Unlike the game object and variable handler lists, component result lists are
            // created with new rather than taken from Maki.Pooling.
            List<Component> list = new List<Component>();
            GetComponents(key, ref list, scope, componentName);
            return list;
        }

        /// <summary>
        /// Appends matches into the caller's list; a missing key leaves it unchanged.
        /// </summary>
        public void GetComponents(string key, ref List<Component> list, ComponentScope scope, string componentName)
        {
            List<object> selObjList;
            if (selectedData != null && selectedData.TryGetValue(key, out selObjList))
            {
                SelectedDataHelper.GetComponents(selObjList, ref list, scope, componentName);
            }
        }

        public List<T> GetComponents<T>(string key, ComponentScope scope) where T : Component
        {
            List<T> list = new List<T>();
            GetComponents(key, ref list, scope);
            return list;
        }

        public void GetComponents<T>(string key, ref List<T> list, ComponentScope scope) where T : Component
        {
            List<object> selObjList;
            if (selectedData != null && selectedData.TryGetValue(key, out selObjList))
            {
                SelectedDataHelper.GetComponents<T>(selObjList, ref list, scope);
            }
        }

        public List<Component> GetOnlyComponents(string key)
        {
            List<Component> list = new List<Component>();
            GetOnlyComponents(key, ref list);
            return list;
        }

        public void GetOnlyComponents(string key, ref List<Component> list)
        {
            List<object> selObjetList;
            if (selectedData != null && selectedData.TryGetValue(key, out selObjetList))
            {
                SelectedDataHelper.GetOnlyComponents(selObjetList, ref list);
            }
        }

        #endregion
    }
}
