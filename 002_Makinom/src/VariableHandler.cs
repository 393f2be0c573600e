/*
 * Keeps a game's named values in one dictionary per type (string, bool, int, float, Vector3), plus
 * running and paused timers and an optional sub handler for list variables. Writes go through Set,
 * the Change methods or TickFloat. These create the needed dictionary on first use, store the
 * value, then raise the typed change event followed by the general Changed event. Reads fall back
 * to the type's default when a dictionary or key is missing. The same dictionaries feed
 * GetNetworkSync, which builds typed messages for keys the networking check accepts, and
 * SaveGame/LoadGame, which write key/value data objects filtered by the save game menu's variable
 * selector and read both that layout and an older per-type layout. A timer is unregistered
 * whenever it leaves the running set and registered when it is resumed or loaded.
 */
using UnityEngine;
using System.Collections.Generic;
using Makinom.Behaviours;

namespace Makinom
{
    /// <summary>
    /// All dictionaries and the list sub handler start out null, and every reader tests for null
    /// first. A handler built by either constructor therefore holds nothing until a write, Transfer
    /// or LoadGame fills it.
    /// </summary>
    public class VariableHandler : ISaveData
    {
        // Key/Value collections
        Dictionary<string, string>  stringVars;
        /// <summary>
        /// Each type has its own dictionary, so one key can hold a string, a bool, an int, a float
        /// and a vector at the same time. That is why Remove and KeyExists take a type, and why
        /// VariableRemoveType.All clears the key from every dictionary.
        /// </summary>
        Dictionary<string, bool>    boolVars;
        Dictionary<string, int>     intVars;
        Dictionary<string, float>   floatVars;
        Dictionary<string, Vector3> vector3Vars;
        /// <summary>
        /// Running timers. An entry leaves this dictionary only after Unregister is called on it
        /// (StopTimer, PauseTimer, StopAllTimers, Clear), and the resume and load paths call
        /// Register after adding one.
        /// </summary>
        Dictionary<string, Timer>   timers;
        /// <summary>
        /// Paused timers. PauseTimer unregisters a timer before moving it here, which is why Clear
        /// only empties this dictionary and does not call Unregister on its entries.
        /// </summary>
        Dictionary<string, Timer>   pausedTimers;
        // Sub handler
        VariableListHandler listVars;
        // Value changed events
        NotifyChanged changedHandler;
        /// <summary>
        /// Backing delegates for the public events below. The events use explicit add/remove
        /// accessors so the Fire methods can test these fields for null and invoke them directly.
        /// </summary>
        StringVariableChanged stringChangedHandler;
        BoolVariableChanged   boolChangedHandler;
        IntVariableChanged    intChangedHandler;
        FloatVariableChanged  floatChangedHandler;
        Vector3VariableChanged vector3ChangedHandler;
        VariableRemoved   removedHandler;
        // List changed events
        StringVariableListChanged stringListChangedHandler;
        /// <summary>
        /// List delegates receive the key, an entry index, the value and an insert flag;
        /// FireListRemoved also passes a change type.
        /// </summary>
        BoolVariableListChanged   boolListChangedHandler;
        IntVariableListChanged    intListChangedHandler;
        FloatVariableListChanged  floatListChangedHandler;
        Vector3VariableListChanged vector3ListChangedHandler;
        VariableListRemoved       listRemovedHandler;
        // Value changed events
        public event NotifyChanged Changed { add { changedHandler += value; } remove { changedHandler -= value; } }
        /// <summary>
        /// Subscribers receive the key and the value just stored. Set, the Change methods,
        /// TickFloat and Transfer raise these events; SetWithoutNotify and LoadGame do not.
        /// </summary>
        public event StringVariableChanged StringChanged { add { stringChangedHandler += value; } remove { stringChangedHandler -= value; } }
        public event BoolVariableChanged   BoolChanged   { add { boolChangedHandler   += value; } remove { boolChangedHandler   -= value; } }
        public event IntVariableChanged    IntChanged    { add { intChangedHandler    += value; } remove { intChangedHandler    -= value; } }
        public event FloatVariableChanged  FloatChanged  { add { floatChangedHandler  += value; } remove { floatChangedHandler  -= value; } }
        public event Vector3VariableChanged Vector3Changed { add { vector3ChangedHandler += value; } remove { vector3ChangedHandler -= value; } }
        /// <summary>
        /// Removed receives the key and the removal type given to Remove, whether or not anything
        /// was actually removed.
        /// </summary>
        public event VariableRemoved   Removed        { add { removedHandler        += value; } remove { removedHandler        -= value; } }
        // List changed events
        public event StringVariableListChanged StringListChanged { add { stringListChangedHandler += value; } remove { stringListChangedHandler -= value; } }
        /// <summary>
        /// The whole-list Fire overloads raise these once per entry, always with insert false.
        /// </summary>
        public event BoolVariableListChanged   BoolListChanged   { add { boolListChangedHandler   += value; } remove { boolListChangedHandler   -= value; } }
        public event IntVariableListChanged    IntListChanged    { add { intListChangedHandler    += value; } remove { intListChangedHandler    -= value; } }
        public event FloatVariableListChanged  FloatListChanged  { add { floatListChangedHandler  += value; } remove { floatListChangedHandler  -= value; } }
        public event Vector3VariableListChanged Vector3ListChanged { add { vector3ListChangedHandler += value; } remove { vector3ListChangedHandler -= value; } }
        public event VariableListRemoved       ListRemoved       { add { listRemovedHandler        += value; } remove { listRemovedHandler        -= value; } }

        // Constructor
        public VariableHandler()
        {
            // On a fresh instance every field is null, so Clear only passes its null checks and
            // allocates nothing.
            Clear();
        }
        public VariableHandler(VariableHandler copy)
        {
            // Copies into a handler whose dictionaries are all null. Transfer allocates each
            // dictionary the source uses and raises a typed event per copied value. A null copy
            // throws NullReferenceException on the first field access.
            Transfer(copy);
        }

        /// <summary>
        /// Removes all variables
        /// </summary>
        public void Clear()
        {
            // Clear lists
            if (listVars != null) { listVars.Clear(); }
            // Clear all dictionaries
            if (stringVars != null)   { stringVars.Clear(); }
            // Dictionaries are emptied, not set to null, so later writes and LoadGame reuse the
            // same instances. listVars likewise stays allocated, so HasLists remains true after
            // Clear once lists were used. Clear raises no change or removed events.
            if (boolVars != null)     { boolVars.Clear(); }
            if (intVars != null)      { intVars.Clear(); }
            if (floatVars != null)    { floatVars.Clear(); }
            if (vector3Vars != null)  { vector3Vars.Clear(); }
            // Each running timer is unregistered before the dictionary is emptied, so none stays
            // registered after Clear.
            if (timers != null) {
                foreach (KeyValuePair<string, Timer> variable in timers)
                {   // Release all timers
                    variable.Value.Unregister();
                }
                timers.Clear();
            }
            // Paused timers were already unregistered by PauseTimer, so emptying the dictionary is
            // enough.
            if (pausedTimers != null) { pausedTimers.Clear(); }
        }

        /// <summary>
        /// Copy the variables from another variable handler
        /// </summary>
        public void Transfer(VariableHandler handler)
        {
            // Transfer variables to the new handler
            if (handler.stringVars != null && handler.stringVars.Count > 0)
            {   // Create a new string dictionary if there isn't one already
                // Transfer merges rather than replaces. Keys only in this handler are kept, and
                // keys in both take the source value: an int set {a:1, b:2} merged with a source
                // {b:5, c:7} gives {a:1, b:5, c:7}. Timers are not copied, and the general Changed
                // event is never raised.
                if (stringVars == null) { stringVars = new Dictionary<string, string>(); }
                // Go trough the variables of the other handler
                foreach (KeyValuePair<string, string> variable in handler.stringVars)
                {
                    // Add alone would throw ArgumentException for a key that is already present,
                    // hence the ContainsKey test.
                    if (stringVars.ContainsKey(variable.Key)) { stringVars[variable.Key] = variable.Value; }
                    else { stringVars.Add(variable.Key, variable.Value); }
                    // Raised for every copied key, even when the value did not change, e.g. b:5
                    // over b:5 still fires.
                    FireStringChanged(variable.Key, variable.Value);
                }
            }
            if (handler.boolVars != null && handler.boolVars.Count > 0)
            {   // Create a new bool dictionary if there isn't one already
                if (boolVars == null) { boolVars = new Dictionary<string, bool>(); }
                // Go trough the variables of the other handler
                foreach (KeyValuePair<string, bool> variable in handler.boolVars)
                {
                    if (boolVars.ContainsKey(variable.Key)) { boolVars[variable.Key] = variable.Value; }
                    else { boolVars.Add(variable.Key, variable.Value); }
                    FireBoolChanged(variable.Key, variable.Value);
                }
            }
            if (handler.intVars != null && handler.intVars.Count > 0)
            {   // Create a new int dictionary if there isn't one already
                if (intVars == null) { intVars = new Dictionary<string, int>(); }
                // Go trough the variables of the other handler
                foreach (KeyValuePair<string, int> variable in handler.intVars)
                {
                    if (intVars.ContainsKey(variable.Key)) { intVars[variable.Key] = variable.Value; }
                    else { intVars.Add(variable.Key, variable.Value); }
                    FireIntChanged(variable.Key, variable.Value);
                }
            }
            if (handler.floatVars != null && handler.floatVars.Count > 0)
            {   // Create a new float dictionary if there isn't one already
                if (floatVars == null) { floatVars = new Dictionary<string, float>(); }
                // Go trough the variables of the other handler
                foreach (KeyValuePair<string, float> variable in handler.floatVars)
                {
                    if (floatVars.ContainsKey(variable.Key)) { floatVars[variable.Key] = variable.Value; }
                    else { floatVars.Add(variable.Key, variable.Value); }
                    FireFloatChanged(variable.Key, variable.Value);
                }
            }
            if (handler.vector3Vars != null && handler.vector3Vars.Count > 0)
            {   // Create a new vector3 dictionary if there isn't one already
                if (vector3Vars == null) { vector3Vars = new Dictionary<string, Vector3>(); }
                // Go trough the variables of the other handler
                foreach (KeyValuePair<string, Vector3> variable in handler.vector3Vars)
                {
                    if (vector3Vars.ContainsKey(variable.Key)) { vector3Vars[variable.Key] = variable.Value; }
                    else { vector3Vars.Add(variable.Key, variable.Value); }
                    FireVector3Changed(variable.Key, variable.Value);
                }
            }
            // HasLists is tested first so a source without lists does not make either handler
            // create an empty sub handler. Lists on this side is created on demand before the
            // source lists are handed to it.
            if (handler.HasLists) { Lists.Transfer(handler.Lists); }
        }

        /// <summary>
        /// Returns a list of network variable messages from the current variables
        /// </summary>
        public List<KeyValuePair<short, Networking.BaseVariableNetMsg>> GetNetworkSync()
        {
            // Each message is paired with its NetMsgType code. Order is strings, bools, ints,
            // floats, vectors, then list entries. An empty handler yields an empty list, never
            // null.
            List<KeyValuePair<short, Networking.BaseVariableNetMsg>> messages = new List<KeyValuePair<short, Networking.BaseVariableNetMsg>>();
            if (stringVars != null && stringVars.Count > 0)
            {
                foreach (KeyValuePair<string, string> pair in stringVars)
                {
                    // Only keys accepted by Maki.Networking.CheckVariableKey produce a message, so
                    // the result can be shorter than the number of stored variables.
                    if (Maki.Networking.CheckVariableKey(pair.Key))
                        messages.Add(new KeyValuePair<short, Networking.BaseVariableNetMsg>(Networking.NetMsgType.StringVariable, new Networking.StringVariableNetMsg(pair.Key, pair.Value)));
                }
            }
            if (boolVars != null && boolVars.Count > 0)
            {
                foreach (KeyValuePair<string, bool> pair in boolVars)
                {
                    if (Maki.Networking.CheckVariableKey(pair.Key))
                        messages.Add(new KeyValuePair<short, Networking.BaseVariableNetMsg>(Networking.NetMsgType.BoolVariable, new Networking.BoolVariableNetMsg(pair.Key, pair.Value)));
                }
            }
            if (intVars != null && intVars.Count > 0)
            {
                foreach (KeyValuePair<string, int> pair in intVars)
                {
                    if (Maki.Networking.CheckVariableKey(pair.Key))
                        messages.Add(new KeyValuePair<short, Networking.BaseVariableNetMsg>(Networking.NetMsgType.IntVariable, new Networking.IntVariableNetMsg(pair.Key, pair.Value)));
                }
            }
            if (floatVars != null && floatVars.Count > 0)
            {
                foreach (KeyValuePair<string, float> pair in floatVars)
                {
                    if (Maki.Networking.CheckVariableKey(pair.Key))
                        messages.Add(new KeyValuePair<short, Networking.BaseVariableNetMsg>(Networking.NetMsgType.FloatVariable, new Networking.FloatVariableNetMsg(pair.Key, pair.Value)));
                }
            }
            if (vector3Vars != null && vector3Vars.Count > 0)
            {
                foreach (KeyValuePair<string, Vector3> keyValuePair in vector3Vars)
                {
                    if (Maki.Networking.CheckVariableKey(keyValuePair.Key))
                        messages.Add(new KeyValuePair<short, Networking.BaseVariableNetMsg>(Networking.NetMsgType.Vector3Variable, new Networking.Vector3VariableNetMsg(keyValuePair.Key, keyValuePair.Value)));
                }
            }
            // The list sub handler appends its own messages to the same list through ref. HasLists
            // keeps this from creating a sub handler just to sync nothing.
            if (HasLists) { Lists.GetNetworkSync(ref messages); }
            return messages;
        }

        /// <summary>
        /// Runs the changed event of this variable handler
        /// </summary>
        public void FireChanged()
        {
            // Invoking a delegate with no subscribers would throw NullReferenceException, so every
            // Fire method tests its field first.
            if (changedHandler != null) { changedHandler(); }
        }
        /// <summary>
        /// Runs the changed event of this variable handler with a string
        /// </summary>
        public void FireStringChanged(string key, string value)
        {
            // Only notifies subscribers; the stored value is not touched, so callers must have
            // written it already.
            if (stringChangedHandler != null) { stringChangedHandler(key, value); }
        }
        /// <summary>
        /// Runs the changed event of this variable handler with a bool
        /// </summary>
        public void FireBoolChanged(string key, bool value)
        {
            if (boolChangedHandler != null) { boolChangedHandler(key, value); }
        }
        /// <summary>
        /// Runs the changed event of this variable handler with an int
        /// </summary>
        public void FireIntChanged(string key, int value)
        {
            if (intChangedHandler != null) { intChangedHandler(key, value); }
        }
        /// <summary>
        /// Runs the changed event of this variable handler with a float
        /// </summary>
        public void FireFloatChanged(string key, float value)
        {
            if (floatChangedHandler != null) { floatChangedHandler(key, value); }
        }
        /// <summary>
        /// Runs the changed event of this variable handler with a vector3
        /// </summary>
        public void FireVector3Changed(string key, Vector3 value)
        {
            if (vector3ChangedHandler != null) { vector3ChangedHandler(key, value); }
        }
        /// <summary>
        /// Runs the removed event of this variable handler
        /// </summary>
        public void FireRemoved(string key, VariableRemoveType type)
        {
            // Called by Remove after the dictionaries were updated, so a handler reading the key
            // back gets the type default.
            if (removedHandler != null) { removedHandler(key, type); }
        }

        /// <summary>
        /// Runs the changed event of this variable handler with a string
        /// </summary>
        public void FireStringListChanged(string key, int index, string value, bool insert)
        {
            if (stringListChangedHandler != null) { stringListChangedHandler(key, index, value, insert); }
        }
        public void FireStringListChanged(string key, List<string> value)
        {   // Fires the changed event for each entry of the list
            // Raises one event per entry with its index and insert false: a list of three values
            // gives calls for index 0, 1 and 2. An empty list raises nothing, and a null list
            // throws only when a subscriber exists.
            if (stringListChangedHandler != null)
            {
                for (int i = 0; i < value.Count; i++) { stringListChangedHandler(key, i, value[i], false); }
            }
        }
        /// <summary>
        /// Runs the changed event of this variable handler with a bool
        /// </summary>
        public void FireBoolListChanged(string key, int index, bool value, bool insert)
        {
            if (boolListChangedHandler != null) { boolListChangedHandler(key, index, value, insert); }
        }
        public void FireBoolListChanged(string key, List<bool> value)
        {   // Fires the changed event for each entry of the list
            // Same per-entry pattern as the string overload: index runs from 0 to Count - 1 and
            // insert is always false.
            if (boolListChangedHandler != null)
            {
                for (int i = 0; i < value.Count; i++) { boolListChangedHandler(key, i, value[i], false); }
            }
        }
        /// <summary>
        /// Runs the changed event of this variable handler with an int
        /// </summary>
        public void FireIntListChanged(string key, int index, int value, bool insert)
        {
            if (intListChangedHandler != null) { intListChangedHandler(key, index, value, insert); }
        }
        public void FireIntListChanged(string key, List<int> value)
        {   // Fires the changed event for each entry of the list
            // Same per-entry pattern; value is read only when someone is subscribed.
            if (intListChangedHandler != null)
            {
                for (int i = 0; i < value.Count; i++) { intListChangedHandler(key, i, value[i], false); }
            }
        }
        /// <summary>
        /// Runs the changed event of this variable handler with a float
        /// </summary>
        public void FireFloatListChanged(string key, int index, float value, bool insert)
        {
            if (floatListChangedHandler != null) { floatListChangedHandler(key, index, value, insert); }
        }
        public void FireFloatListChanged(string key, List<float> value)
        {   // Fires the changed event for each entry of the list
            if (floatListChangedHandler != null)
            {
                for (int i = 0; i < value.Count; i++) { floatListChangedHandler(key, i, value[i], false); }
            }
        }
        /// <summary>
        /// Runs the changed event of this variable handler with a vector3
        /// </summary>
        public void FireVector3ListChanged(string key, int index, Vector3 value, bool insert)
        {
            if (vector3ListChangedHandler != null) { vector3ListChangedHandler(key, index, value, insert); }
        }
        public void FireVector3ListChanged(string key, List<Vector3> value)
        {   // Fires the changed event for each entry of the list
            if (vector3ListChangedHandler != null)
            {
                for (int i = 0; i < value.Count; i++) { vector3ListChangedHandler(key, i, value[i], false); }
            }
        }
        /// <summary>
        /// Runs the removed event of this variable list handler
        /// </summary>
        public void FireListRemoved(string key, VariableListChangeType changeType, int index, VariableRemoveType type)
        {
            // changeType and index are passed through unchanged to subscribers; nothing in this
            // handler changes.
            if (listRemovedHandler != null) { listRemovedHandler(key, changeType, index, type); }
        }

        /// <summary>
        /// Unity's GetComponentInChildren checks the object itself first, then its children, and by
        /// default skips inactive ones. The first ObjectVariablesComponent found supplies its
        /// Handler. A null object or no component returns null, so callers must check the result.
        /// </summary>
        public static VariableHandler GetHandler(GameObject gameObject)
        {
            if (gameObject != null)
            {
                ObjectVariablesComponent component = gameObject.GetComponentInChildren<ObjectVariablesComponent>();
                if (component != null)
                {
                    return component.Handler;
                }
            }
            return null;
        }


        /// <summary>
        /// Returns true if the variable handler contains variable lists
        /// </summary>
        public bool HasLists { get { return listVars != null; } }
        /// <summary>
        /// Returns a reference to the variable list sub handler, created
        /// if it doesn't already exist
        /// </summary>
        public VariableListHandler Lists
        {
            get
            {
                // Created lazily with this handler as parent, so reading Lists never returns null.
                // Use HasLists to test without creating one.
                if (listVars == null) { listVars = new VariableListHandler(this); }
                return listVars;
            }
        }

        /// <summary>
        /// Removes a variable from this handler
        /// </summary>
        public void Remove(string key, VariableRemoveType type)
        {
            // All removes the key from all five typed dictionaries; a typed value removes it from
            // one only. Timers and list variables with the same key are never touched. A missing
            // key or dictionary is skipped without error.
            if (type == VariableRemoveType.All)
            {
                if (stringVars != null)   { stringVars.Remove(key); }
                if (boolVars != null)     { boolVars.Remove(key); }
                if (intVars != null)      { intVars.Remove(key); }
                if (floatVars != null)    { floatVars.Remove(key); }
                if (vector3Vars != null)  { vector3Vars.Remove(key); }
            }
            else if (VariableRemoveType.String == type)
            {
                if (stringVars != null)   { stringVars.Remove(key); }
            }
            else if (VariableRemoveType.Bool == type)
            {
                if (boolVars != null)     { boolVars.Remove(key); }
            }
            else if (VariableRemoveType.Int == type)
            {
                if (intVars != null)      { intVars.Remove(key); }
            }
            else if (VariableRemoveType.Float == type)
            {
                if (floatVars != null)    { floatVars.Remove(key); }
            }
            else if (VariableRemoveType.Vector3 == type)
            {
                if (vector3Vars != null)  { vector3Vars.Remove(key); }
            }
            // Run the removed event
            FireRemoved(key, type);
            // Removed fires first, then Changed, and both fire even when the key did not exist.
            FireChanged();
        }
        /// <summary>
        /// Removes a variable from this handler without running the removed event
        /// </summary>
        public void RemoveWithoutNotify(string key, VariableRemoveType type)
        {
            // Same removal rules as Remove, but Removed subscribers are not told; only the general
            // Changed event runs.
            if (type == VariableRemoveType.All)
            {
                if (stringVars != null)   { stringVars.Remove(key); }
                if (boolVars != null)     { boolVars.Remove(key); }
                if (intVars != null)      { intVars.Remove(key); }
                if (floatVars != null)    { floatVars.Remove(key); }
                if (vector3Vars != null)  { vector3Vars.Remove(key); }
            }
            else if (VariableRemoveType.String == type)
            {
                if (stringVars != null)   { stringVars.Remove(key); }
            }
            else if (VariableRemoveType.Bool == type)
            {
                if (boolVars != null)     { boolVars.Remove(key); }
            }
            else if (VariableRemoveType.Int == type)
            {
                if (intVars != null)      { intVars.Remove(key); }
            }
            else if (VariableRemoveType.Float == type)
            {
                if (floatVars != null)    { floatVars.Remove(key); }
            }
            else if (VariableRemoveType.Vector3 == type)
            {
                if (vector3Vars != null)  { vector3Vars.Remove(key); }
            }
            FireChanged();
        }

        /// <summary>
        /// Returns a specific string
        /// </summary>
        public string GetString(string key)
        {
            string tmp;
            // A missing key and a missing dictionary both give "", so GetString cannot tell a
            // stored empty string from an absent one; KeyExistsString can.
            if (stringVars != null && stringVars.TryGetValue(key, out tmp)) { return tmp; }
            else return "";
        }
        /// <summary>
        /// Returns a specific bool
        /// </summary>
        public bool GetBool(string key)
        {
            bool tmp;
            // An absent bool reads as false, the same as a stored false.
            if (boolVars != null && boolVars.TryGetValue(key, out tmp)) { return tmp; }
            else return false;
        }
        /// <summary>
        /// Returns a specific int
        /// </summary>
        public int GetInt(string key)
        {
            int tmp;
            // An absent int reads as 0, which is also the starting value ChangeInt uses for a new
            // key.
            if (intVars != null && intVars.TryGetValue(key, out tmp)) { return tmp; }
            else return 0;
        }
        /// <summary>
        /// Returns a specific float
        /// </summary>
        public float GetFloat(string key)
        {
            float tmp;
            // An absent float reads as 0f; ChangeFloat and TickFloat build on this default.
            if (floatVars != null && floatVars.TryGetValue(key, out tmp)) { return tmp; }
            else return 0f;
        }
        /// <summary>
        /// Returns a specific vector3
        /// </summary>
        public Vector3 GetVector3(string key)
        {
            Vector3 tmp;
            // An absent vector reads as Vector3.zero, which ChangeVector3, ChangeAxisVector3 and
            // CheckVector3 then work from.
            if (vector3Vars != null && vector3Vars.TryGetValue(key, out tmp)) { return tmp; }
            else return Vector3.zero;
        }

        /// <summary>
        /// Sets a specific string
        /// </summary>
        public void Set(string key, string value)
        {
            // An empty key is ignored: no dictionary is created and no event is raised. A null key
            // passes this test, and the dictionary lookup then throws ArgumentNullException.
            if (key != "")
            {   // Create a new string dictionary if there isn't one already
                if (stringVars == null) { stringVars = new Dictionary<string, string>(); }
                if (stringVars.ContainsKey(key)) { stringVars[key] = value; }
                else { stringVars.Add(key, value); }
                // The value is stored before either event runs, so subscribers reading the handler
                // see the new value. The typed event runs before the general one.
                FireStringChanged(key, value);
                FireChanged();
            }
        }
        /// <summary>
        /// Sets a specific bool
        /// </summary>
        public void Set(string key, bool value)
        {
            if (key != "")
            {   // Create a new bool dictionary if there isn't one already
                if (boolVars == null) { boolVars = new Dictionary<string, bool>(); }
                // Overwrites an existing bool or adds a new one; either way both events follow.
                if (boolVars.ContainsKey(key)) { boolVars[key] = value; }
                else { boolVars.Add(key, value); }
                FireBoolChanged(key, value);
                FireChanged();
            }
        }
        /// <summary>
        /// Sets a specific int
        /// </summary>
        public void Set(string key, int value)
        {
            if (key != "")
            {   // Create a new int dictionary if there isn't one already
                if (intVars == null) { intVars = new Dictionary<string, int>(); }
                if (intVars.ContainsKey(key)) { intVars[key] = value; }
                else { intVars.Add(key, value); }
                // Raised with the value as given, even when it equals the previous one, e.g.
                // setting 3 over 3 still notifies.
                FireIntChanged(key, value);
                FireChanged();
            }
        }
        /// <summary>
        /// Sets a specific float
        /// </summary>
        public void Set(string key, float value)
        {
            if (key != "")
            {   // Create a new float dictionary if there isn't one already
                if (floatVars == null) { floatVars = new Dictionary<string, float>(); }
                if (floatVars.ContainsKey(key)) { floatVars[key] = value; }
                else { floatVars.Add(key, value); }
                FireFloatChanged(key, value);
                FireChanged();
            }
        }
        /// <summary>
        /// Sets a specific vector3
        /// </summary>
        public void Set(string key, Vector3 value)
        {
            if (key != "")
            {   // Create a new vector3 dictionary if there isn't one already
                if (vector3Vars == null) { vector3Vars = new Dictionary<string, Vector3>(); }
                if (vector3Vars.ContainsKey(key)) { vector3Vars[key] = value; }
                else { vector3Vars.Add(key, value); }
                // Vectors are stored by value, so later changes to the caller's Vector3 do not
                // reach the handler.
                FireVector3Changed(key, value);
                FireChanged();
            }
        }

        /// <summary>
        /// Sets a specific string without running the typed changed event
        /// </summary>
        public void SetWithoutNotify(string key, string value)
        {
            // Stores exactly as Set does but skips the typed event, so only Changed subscribers
            // hear of the write.
            if (key != "")
            {   // Create a new string dictionary if there isn't one already
                if (stringVars == null) { stringVars = new Dictionary<string, string>(); }
                if (stringVars.ContainsKey(key)) { stringVars[key] = value; }
                else { stringVars.Add(key, value); }
                FireChanged();
            }
        }
        /// <summary>
        /// Sets a specific bool without running the typed changed event
        /// </summary>
        public void SetWithoutNotify(string key, bool value)
        {
            if (key != "")
            {   // Create a new bool dictionary if there isn't one already
                if (boolVars == null) { boolVars = new Dictionary<string, bool>(); }
                if (boolVars.ContainsKey(key)) { boolVars[key] = value; }
                else { boolVars.Add(key, value); }
                // Changed runs, but BoolChanged does not, so typed listeners miss this value.
                FireChanged();
            }
        }
        /// <summary>
        /// Sets a specific int without running the typed changed event
        /// </summary>
        public void SetWithoutNotify(string key, int value)
        {
            if (key != "")
            {   // Create a new int dictionary if there isn't one already
                if (intVars == null) { intVars = new Dictionary<string, int>(); }
                if (intVars.ContainsKey(key)) { intVars[key] = value; }
                else { intVars.Add(key, value); }
                FireChanged();
            }
        }
        /// <summary>
        /// Sets a specific float without running the typed changed event
        /// </summary>
        public void SetWithoutNotify(string key, float value)
        {
            if (key != "")
            {   // Create a new float dictionary if there isn't one already
                if (floatVars == null) { floatVars = new Dictionary<string, float>(); }
                if (floatVars.ContainsKey(key)) { floatVars[key] = value; }
                else { floatVars.Add(key, value); }
                // Only the general event runs; FloatChanged subscribers are not told the new
                // value.
                FireChanged();
            }
        }
        /// <summary>
        /// Sets a specific vector3 without running the typed changed event
        /// </summary>
        public void SetWithoutNotify(string key, Vector3 value)
        {
            if (key != "")
            {   // Create a new vector3 dictionary if there isn't one already
                if (vector3Vars == null) { vector3Vars = new Dictionary<string, Vector3>(); }
                if (vector3Vars.ContainsKey(key)) { vector3Vars[key] = value; }
                else { vector3Vars.Add(key, value); }
                FireChanged();
            }
        }
        /// <summary>
        /// Returns true if a specific string equals the value
        /// </summary>
        public bool Check(string key, string value)
        {
            // A missing key always gives false, even when value equals the default: with no string
            // stored, GetString returns "" but Check(key, "") is false.
            string tmp;
            if (stringVars != null && stringVars.TryGetValue(key, out tmp)) { return tmp == value; }
            else return false;
        }
        /// <summary>
        /// Returns true if a specific bool equals the value
        /// </summary>
        public bool Check(string key, bool value)
        {
            bool tmp;
            // Returns false for a missing key whatever value is passed, so Check(key, false) is
            // not the same as !GetBool(key).
            if (boolVars != null && boolVars.TryGetValue(key, out tmp)) { return tmp == value; }
            else return false;
        }
        /// <summary>
        /// Returns true if a specific int equals the value
        /// </summary>
        public bool Check(string key, int value)
        {
            int tmp;
            // Exact equality, and false when the key is absent, including Check(key, 0) on a
            // missing int.
            if (intVars != null && intVars.TryGetValue(key, out tmp)) { return tmp == value; }
            else return false;
        }
        /// <summary>
        /// Returns true if a specific float equals the value
        /// </summary>
        public bool Check(string key, float value)
        {
            float tmp;
            // Exact float comparison with no tolerance.
            if (floatVars != null && floatVars.TryGetValue(key, out tmp)) { return tmp == value; }
            else return false;
        }
        /// <summary>
        /// Returns true if a specific vector3 equals the value
        /// </summary>
        public bool Check(string key, Vector3 value)
        {
            Vector3 tmp;
            // Unity's Vector3 == treats vectors whose difference is shorter than about 1e-5 as
            // equal, unlike the exact float comparison above.
            if (vector3Vars != null && vector3Vars.TryGetValue(key, out tmp)) { return tmp == value; }
            else return false;
        }

        /// <summary>
        /// Returns true if a variable with the specific key and type exists
        /// </summary>
        public bool KeyExists(string key, VariableType type)
        {
            // AxisVector3 uses the Vector3 dictionary, because axis operations read and write
            // whole vectors. Any other type returns false.
            if (type == VariableType.String) { return stringVars != null && stringVars.ContainsKey(key); }
            else if (VariableType.Bool == type) { return boolVars != null && boolVars.ContainsKey(key); }
            else if (VariableType.Int == type) { return intVars != null && intVars.ContainsKey(key); }
            else if (VariableType.Float == type) { return floatVars != null && floatVars.ContainsKey(key); }
            else if (VariableType.Vector3 == type || VariableType.AxisVector3 == type) { return vector3Vars != null && vector3Vars.ContainsKey(key); }
            else return false;
        }
        /// <summary>
        /// Returns true if a string variable with the specific key exists
        /// </summary>
        public bool KeyExistsString(string key) { return stringVars != null && stringVars.ContainsKey(key); }
        /// <summary>
        /// Returns true if a bool variable with the specific key exists
        /// </summary>
        public bool KeyExistsBool(string key) { return boolVars != null && boolVars.ContainsKey(key); }
        /// <summary>
        /// Returns true if an int variable with the specific key exists
        /// </summary>
        public bool KeyExistsInt(string key) { return intVars != null && intVars.ContainsKey(key); }
        /// <summary>
        /// Returns true if a float variable with the specific key exists
        /// </summary>
        public bool KeyExistsFloat(string key) { return floatVars != null && floatVars.ContainsKey(key); }
        /// <summary>
        /// Returns true if a vector3 variable with the specific key exists
        /// </summary>
        public bool KeyExistsVector3(string key) { return vector3Vars != null && vector3Vars.ContainsKey(key); }

        /// <summary>
        /// Use a specific operation on a string variable
        /// </summary>
        public void ChangeString(string key, string value, StringOperator op, string value2)
        {
            // Reads the current value ("" if missing), lets ValueHelper apply the operator with
            // value and value2 by ref, and writes back through Set. A missing key is therefore
            // created and both events fire. With an empty key the read gives "" and Set drops the
            // write.
            string tmp = GetString(key);
            ValueHelper.UseOperator(ref tmp, value, op, value2);
            Set(key, tmp);
        }
        /// <summary>
        /// Returns whether a string key passes a string value check or not
        /// </summary>
        public bool CheckString(string key, string value, StringValueCheck type)
        {
            // A missing key is checked as "".
            return ValueHelper.CheckValue(GetString(key), value, type);
        }
        /// <summary>
        /// Use a specific operation on a int variable
        /// </summary>
        public void ChangeInt(string key, int value, FloatOperator op)
        {
            // A missing key starts from 0: ChangeInt on an absent key with value 5 operates on 0
            // and 5, then stores the result under the key.
            int tmp = GetInt(key);
            ValueHelper.UseOperator(ref tmp, value, op);
            Set(key, tmp);
        }
        /// <summary>
        /// Returns whether a int key passes a numeric value check or not
        /// </summary>
        public bool CheckInt(string key, int value, int value2, ValueCheckType type)
        {
            // A missing key is checked as 0; value and value2 go to ValueHelper unchanged.
            return ValueHelper.CheckValue(GetInt(key), value, value2, type);
        }
        /// <summary>
        /// Use a specific operation on a float variable
        /// </summary>
        public void ChangeFloat(string key, float value, FloatOperator op)
        {
            // Same read-modify-write as ChangeInt, starting from 0f for a missing key.
            float tmp = GetFloat(key);
            ValueHelper.UseOperator(ref tmp, value, op);
            Set(key, tmp);
        }
        /// <summary>
        /// Returns whether a float key passes a numeric value check or not
        /// </summary>
        public bool CheckFloat(string key, float value, float value2, ValueCheckType type)
        {
            // A missing key is checked as 0f.
            return ValueHelper.CheckValue(GetFloat(key), value, value2, type);
        }

        // Timer methods
        /// <summary>
        /// Start a timer with a specific ID and an end type
        /// </summary>
        public void StartTimer(TimerType type, string key, TimerEndType endType, float endTime)
        {
            // Stopping first unregisters and removes any running timer with this key, so the Add
            // below cannot throw on a duplicate. A paused timer with the key is dropped as well,
            // so afterwards the key exists only among running timers, holding the new Timer.
            StopTimer(key);
            // Remove paused timer
            if (pausedTimers != null && pausedTimers.ContainsKey(key)) { pausedTimers.Remove(key); }
            // Create a new timer dictionary if there isn't one already
            if (timers == null) { timers = new Dictionary<string, Timer>(); }
            // The new Timer gets this handler, its type, key, end type and end time.
            timers.Add(key, new Timer(this, type, key, endType, endTime));
        }
        /// <summary>
        /// Completely stop the timer with a specific ID
        /// </summary>
        public void StopTimer(string key)
        {
            Timer timer;
            // Unregister runs before removal. An unknown key or no dictionary does nothing, and
            // paused timers are not affected.
            if (timers != null && timers.TryGetValue(key, out timer))
            {
                timer.Unregister();
                timers.Remove(key);
            }
        }
        /// <summary>
        /// Pause (true) or resume (false) a timer with a specific key
        /// </summary>
        public void PauseTimer(string key, bool pause)
        {
            Timer timer;
            // Pausing moves a running timer out of timers after Unregister. Resuming moves a
            // paused one back and calls Register. Pausing an already paused key or resuming a
            // running one matches neither branch and does nothing.
            if (pause && timers != null && timers.TryGetValue(key, out timer))
            {
                timer.Unregister();
                timers.Remove(key);
                // Create a new timer dictionary if there isn't one already
                if (pausedTimers == null) { pausedTimers = new Dictionary<string, Timer>(); }
                // The same Timer object is moved, so its state is kept while paused.
                pausedTimers.Add(key, timer);
            }
            else if (!pause && pausedTimers != null && pausedTimers.TryGetValue(key, out timer))
            {   // Resume
                pausedTimers.Remove(key);
                if (timers == null) { timers = new Dictionary<string, Timer>(); }
                timers.Add(key, timer);
                // Register runs only after the timer is back in timers, so IsTimerRunning is
                // already true at that point.
                timer.Register();
            }
        }
        /// <summary>
        /// Stop all active (not paused) timers
        /// </summary>
        public void StopAllTimers()
        {
            // Only running timers are stopped. Paused timers stay in pausedTimers and can still be
            // resumed with PauseTimer(key, false).
            if (timers != null)
            {
                foreach (KeyValuePair<string, Timer> timer in timers)
                {
                    timer.Value.Unregister();
                }
                timers.Clear();
            }
        }
        /// <summary>
        /// Returns true if a timer with the specific ID exists and hasn't been paused
        /// </summary>
        public bool IsTimerRunning(string key)
        {
            // A paused timer counts as not running, since it sits in pausedTimers.
            return timers != null && timers.ContainsKey(key);
        }
        /// <summary>
        /// Returns true if a timer with the specific ID is paused
        /// </summary>
        public bool IsTimerPaused(string key)
        {
            // True only between PauseTimer(key, true) and a resume, StartTimer or Clear.
            return pausedTimers != null && pausedTimers.ContainsKey(key);
        }
        /// <summary>
        /// A convenience method that just ticks any floating point variable
        /// </summary>
        public void TickFloat(string key, float delta)
        {   // Create a new float dictionary if there isn't one already
            // Adds delta to the stored float, or stores delta itself if the key is absent: 2.5
            // ticked by 0.5 becomes 3.0, and a missing key ticked by 1 becomes 1.
            if (floatVars == null) { floatVars = new Dictionary<string, float>(); }
            // Add or set the float value
            if (floatVars.ContainsKey(key)) { floatVars[key] += delta; }
            else { floatVars.Add(key, delta); }
            // Run events
            FireFloatChanged(key, floatVars[key]);
            // FloatChanged gets the new total, not the delta, then Changed runs.
            FireChanged();
        }

        /// <summary>
        /// Use a specific operation on a vector variable
        /// </summary>
        public void ChangeVector3(string key, Vector3 value, Vector3Operator op, bool normalize)
        {
            // Starts from Vector3.zero if the key is missing, applies the operator through
            // VectorHelper, then optionally normalizes. Unity's Normalize sets a vector too short
            // to normalize to zero, so (3,4,0) becomes (0.6,0.8,0) while (0,0,0) stays zero.
            Vector3 tmp = GetVector3(key);
            VectorHelper.UseOperator(ref tmp, value, op);
            if (normalize) tmp.Normalize();
            Set(key, tmp);
        }
        /// <summary>
        /// Returns whether a vector key distance passes a numeric value check or not
        /// </summary>
        public bool CheckVector3(string key, Vector3 value, float distance, float distance2, ValueCheckType type)
        {
            // Checks the distance, not the vector. Stored (0,0,0) and value (3,4,0) give 5, which
            // ValueHelper tests against distance and distance2 using the given type. A missing key
            // is measured from zero.
            return ValueHelper.CheckValue(Vector3.Distance(GetVector3(key), value), distance, distance2, type);
        }
        /// <summary>
        /// Use a specific operation on a vector variable's axis
        /// </summary>
        public void ChangeAxisVector3(AxisType axis, string key, float value, FloatOperator op)
        {
            // tmp is a copy of the stored struct, so changing one axis by ref has no effect until
            // Set stores the whole vector. An axis other than X, Y or Z leaves the vector
            // unchanged, but Set still runs and raises both events.
            Vector3 tmp = GetVector3(key);
            if (axis == AxisType.X) { ValueHelper.UseOperator(ref tmp.x, value, op); }
            else if (AxisType.Y == axis) { ValueHelper.UseOperator(ref tmp.y, value, op); }
            else if (AxisType.Z == axis) { ValueHelper.UseOperator(ref tmp.z, value, op); }
            Set(key, tmp);
        }
        /// <summary>
        /// Returns whether a vector's key value on a specific axis passes a numeric value check or not
        /// </summary>
        public bool CheckAxisVector3(AxisType axis, string key, float value, float value2, ValueCheckType type)
        {
            // Reads the vector once per branch; a missing key gives 0 on every axis. An axis other
            // than X, Y or Z returns false without a check.
            if (axis == AxisType.X) { return ValueHelper.CheckValue(GetVector3(key).x, value, value2, type); }
            else if (AxisType.Y == axis) { return ValueHelper.CheckValue(GetVector3(key).y, value, value2, type); }
            else if (AxisType.Z == axis) { return ValueHelper.CheckValue(GetVector3(key).z, value, value2, type); }
            else return false;
        }

        /// <summary>
        /// Returns the keys of all string variables
        /// </summary>
        public List<string> GetStringKeys()
        {
            // Returns a new list copied from the keys, so callers can set or remove variables
            // while iterating it. Order follows the dictionary and is not guaranteed.
            return stringVars != null ? new List<string>(stringVars.Keys) : new List<string>();
        }
        /// <summary>
        /// Returns the keys of all bool variables
        /// </summary>
        public List<string> GetBoolKeys()
        {
            // Never null; an unused bool dictionary gives an empty list.
            return boolVars != null ? new List<string>(boolVars.Keys) : new List<string>();
        }
        /// <summary>
        /// Returns the keys of all int variables
        /// </summary>
        public List<string> GetIntKeys()
        {
            return intVars != null ? new List<string>(intVars.Keys) : new List<string>();
        }
        /// <summary>
        /// Returns the keys of all float variables
        /// </summary>
        public List<string> GetFloatKeys()
        {
            return floatVars != null ? new List<string>(floatVars.Keys) : new List<string>();
        }
        /// <summary>
        /// Returns the keys of all vector3 variables
        /// </summary>
        public List<string> GetVector3Keys()
        {
            return vector3Vars != null ? new List<string>(vector3Vars.Keys) : new List<string>();
        }


        // Converts the specific dictionary to data objects
        static DataObject[] ToDataObject<T>(Dictionary<string, T> vars)
        {
            // Each entry becomes a DataObject with "key" and "value" fields, the layout
            // FromDataObject reads back. The array length equals the dictionary count.
            DataObject[] data = new DataObject[vars.Count];
            int count = 0;
            foreach (KeyValuePair<string, T> pair in vars)
            {
                data[count] = new DataObject();
                data[count].Set<string>("key", pair.Key);
                data[count].Set<T>("value", pair.Value);
                count++;
            }
            return data;
        }
        // Converts the specific dictionary to data objects
        // Checks if the key is allowed first
        static DataObject[] ToDataObjectCheckKey<T>(Dictionary<string, T> vars)
        {
            // Keys are kept only if Maki.SaveGameMenu.CanSaveVariable accepts them. The list is
            // turned into an array, so its length is the saved count and may be zero.
            List<DataObject> list = new List<DataObject>();
            foreach (KeyValuePair<string, T> pair in vars)
            {
                if (Maki.SaveGameMenu.CanSaveVariable(pair.Key))
                {
                    DataObject obj = new DataObject();
                    obj.Set<string>("key", pair.Key);
                    obj.Set<T>("value", pair.Value);
                    list.Add(obj);
                }
            }
            return list.ToArray();
        }
        // Save game data
        public DataObject SaveGame()
        {
            DataObject data = new DataObject();
            // With the selector at None, no typed variables or timers are saved, only the lists
            // written at the end.
            if (Selector.None != Maki.SaveGameMenu.variableSelector)
            {   // If it should save every variable
                // The unfiltered path is taken only when the selector is All and variableList is
                // empty. Any other selector, or All with entries in the list, runs every key
                // through CanSaveVariable.
                if (Selector.All == Maki.SaveGameMenu.variableSelector && Maki.SaveGameMenu.variableList.Length == 0)
                {   // Save each variable as they come
                    // Dictionaries that are null or empty are skipped and leave no field in the
                    // data.
                    if (stringVars != null && stringVars.Count > 0)   data.Set<DataObject>("stringVars", ToDataObject(stringVars));
                    if (boolVars != null && boolVars.Count > 0)       data.Set<DataObject>("boolVars", ToDataObject(boolVars));
                    if (intVars != null && intVars.Count > 0)         data.Set<DataObject>("intVars", ToDataObject(intVars));
                    if (floatVars != null && floatVars.Count > 0)     data.Set<DataObject>("floatVars", ToDataObject(floatVars));
                    if (vector3Vars != null && vector3Vars.Count > 0)
                    {
                        // Each vector is stored as a float array from ArrayHelper.ToArray, and
                        // LoadGame rebuilds it with ArrayHelper.GetVector3.
                        DataObject[] objects = new DataObject[vector3Vars.Count];
                        int count = 0;
                        foreach (KeyValuePair<string, Vector3> pair in vector3Vars)
                        {   // Creates a data object with an array as the value
                            objects[count] = new DataObject();
                            objects[count].Set<string>("key", pair.Key);
                            objects[count].Set<float>("value", ArrayHelper.ToArray(pair.Value));
                            count++;
                        }
                        data.Set<DataObject>("vector3Vars", objects);
                    }
                    // Running and paused timers are stored under separate names, each with the
                    // Timer's own SaveGame data nested as the value, so LoadGame can register only
                    // the running ones again.
                    if (timers != null && timers.Count > 0)
                    {
                        DataObject[] timerData = new DataObject[timers.Count];
                        int count = 0;
                        foreach (KeyValuePair<string, Timer> pair in timers)
                        {
                            timerData[count] = new DataObject();
                            timerData[count].Set<string>("key", pair.Key);
                            timerData[count].Set<DataObject>("value", pair.Value.SaveGame());
                            count++;
                        }
                        data.Set<DataObject>("timers", timerData);
                    }
                    if (pausedTimers != null && pausedTimers.Count > 0)
                    {
                        // Paused timers are written in the same key/value form as running ones;
                        // only the field name tells them apart.
                        DataObject[] timerData = new DataObject[pausedTimers.Count];
                        int count = 0;
                        foreach (KeyValuePair<string, Timer> pair in pausedTimers)
                        {
                            timerData[count] = new DataObject();
                            timerData[count].Set<string>("key", pair.Key);
                            timerData[count].Set<DataObject>("value", pair.Value.SaveGame());
                            count++;
                        }
                        data.Set<DataObject>("pausedTimers", timerData);
                    }
                }
                else
                {   // Save variables according the whitelist/blacklist
                    // Here a dictionary with entries is written even if filtering leaves an empty
                    // array; LoadGame's length check then loads nothing from it.
                    if (stringVars != null && stringVars.Count > 0)   data.Set<DataObject>("stringVars", ToDataObjectCheckKey(stringVars));
                    if (boolVars != null && boolVars.Count > 0)       data.Set<DataObject>("boolVars", ToDataObjectCheckKey(boolVars));
                    if (intVars != null && intVars.Count > 0)         data.Set<DataObject>("intVars", ToDataObjectCheckKey(intVars));
                    if (floatVars != null && floatVars.Count > 0)     data.Set<DataObject>("floatVars", ToDataObjectCheckKey(floatVars));
                    if (vector3Vars != null && vector3Vars.Count > 0)
                    {
                        var list = new List<DataObject>();
                        foreach (KeyValuePair<string, Vector3> pair in vector3Vars)
                        {   // Creates a data object with an array as the value
                            // Same CanSaveVariable test as ToDataObjectCheckKey, done inline
                            // because each vector is turned into a float array.
                            if (Maki.SaveGameMenu.CanSaveVariable(pair.Key))
                            {
                                DataObject obj = new DataObject();
                                obj.Set<string>("key", pair.Key);
                                obj.Set<float>("value", ArrayHelper.ToArray(pair.Value));
                                list.Add(obj);
                            }
                        }
                        data.Set<List<DataObject>>("vector3Vars", list);
                    }
                    if (timers != null && timers.Count > 0)
                    {
                        var list = new List<DataObject>();
                        foreach (KeyValuePair<string, Timer> pair in timers)
                        {   // Creates a data object with the timer's data as the value
                            // Timer keys go through the same CanSaveVariable test as variable
                            // keys.
                            if (Maki.SaveGameMenu.CanSaveVariable(pair.Key))
                            {
                                DataObject obj = new DataObject();
                                obj.Set<string>("key", pair.Key);
                                obj.Set<DataObject>("value", pair.Value.SaveGame());
                                list.Add(obj);
                            }
                        }
                        // Unlike the typed dictionaries, running timers are written only if at
                        // least one key passed the filter.
                        if (list.Count > 0)
                            data.Set<DataObject>("timers", list.ToArray());
                    }
                    if (pausedTimers != null && pausedTimers.Count > 0)
                    {
                        var list = new List<DataObject>();
                        foreach (KeyValuePair<string, Timer> pair in pausedTimers)
                        {   // Creates a data object with the timer's data as the value
                            if (Maki.SaveGameMenu.CanSaveVariable(pair.Key))
                            {
                                DataObject obj = new DataObject();
                                obj.Set<string>("key", pair.Key);
                                obj.Set<DataObject>("value", pair.Value.SaveGame());
                                list.Add(obj);
                            }
                        }
                        // Paused timers follow the same rule: no field unless at least one key
                        // passed.
                        if (list.Count > 0)
                            data.Set<DataObject>("pausedTimers", list.ToArray());
                    }
                }
            }
            // Save lists regardless
            if (listVars != null) data.Set<DataObject>("listVars", listVars.SaveGame());
            // Just before this, the list sub handler's own data was written under "listVars"
            // whenever it exists, whatever the selector.
            return data;
        }
        // Converts the specific data objects to a dictionary
        static void FromDataObject<T>(Dictionary<string, T> vars, DataObject[] data)
        {
            // A missing field leaves key as "" and value as default(T). Add throws
            // ArgumentException on a duplicate key. Clear in LoadGame removes earlier entries, but
            // two entries with the same key in the data still collide.
            for (int i = 0; i < data.Length; i++)
            {
                string key = "";
                T      value = default(T);
                data[i].Get<string>("key", ref key);
                data[i].Get<T>("value", ref value);
                // Values go straight into the dictionary, so no change events are raised while
                // loading.
                vars.Add(key, value);
            }
        }
        // Load game data
        public void LoadGame(DataObject data)
        {
            // Clear runs first: stale values go away, running timers are unregistered, and the
            // later Add calls do not meet keys already present. The dictionaries and timers are
            // then filled without raising change events.
            Clear();
            if (data != null)
            {
                // The whole restore, list variables included, sits inside this check. With the
                // selector at None, the handler stays empty after Clear.
                if (Selector.None != Maki.SaveGameMenu.variableSelector)
                {
                    // NEW STYLE DATA
                    DataObject[] objects = data.GetFileArray("stringVars");
                    // When GetFileArray gives null, the older per-type layout is read instead. A
                    // zero-length array loads nothing and leaves the dictionary as Clear left it.
                    if (objects != null)
                    {
                        if (objects.Length > 0)
                        {
                            if (stringVars == null) { stringVars = new Dictionary<string, string>(); }
                            FromDataObject(stringVars, objects);
                        }
                    }
                    else{   // OLD STYLE DATA
                        // The old layout returns a whole dictionary that replaces the field,
                        // possibly with null; every reader copes with a null dictionary.
                        stringVars = data.GetData<string>(typeof(string));
                    }
                    objects = data.GetFileArray("boolVars");
                    if (objects != null)
                    {
                        if (objects.Length > 0)
                        {
                            if (boolVars == null) { boolVars = new Dictionary<string, bool>(); }
                            // Filled into the dictionary Clear emptied, or a new one if the
                            // handler never had bools.
                            FromDataObject(boolVars, objects);
                        }
                    }
                    else{    // OLD STYLE DATA
                        // Old layout: the returned dictionary, or null, becomes the bool store
                        // directly.
                        boolVars   = data.GetData<bool>(typeof(bool));
                    }
                    objects = data.GetFileArray("intVars");
                    if (objects != null)
                    {
                        if (objects.Length > 0)
                        {
                            if (intVars == null) { intVars = new Dictionary<string, int>(); }
                            FromDataObject(intVars, objects);
                        }
                    }
                    else{     // OLD STYLE DATA
                        // Same old-layout replacement for ints; any instance Clear emptied is
                        // dropped.
                        intVars    = data.GetData<int>(typeof(int));
                    }
                    objects = data.GetFileArray("floatVars");
                    if (objects != null)
                    {
                        if (objects.Length > 0)
                        {
                            if (floatVars == null) { floatVars = new Dictionary<string, float>(); }
                            FromDataObject(floatVars, objects);
                        }
                    }
                    else{     // OLD STYLE DATA
                        // Same old-layout replacement for floats.
                        floatVars  = data.GetData<float>(typeof(float));
                    }
                    // NEW STYLE DATA
                    DataObject[] vectors = data.GetFileArray("vector3Vars");
                    // In the new layout each vector is a float array under "value", rebuilt by
                    // ArrayHelper.GetVector3.
                    if (vectors != null)
                    {
                        if (vectors.Length > 0)
                        {
                            if (vector3Vars == null) { vector3Vars = new Dictionary<string, Vector3>(); }
                            for (int i = 0; i < vectors.Length; i++)
                            {
                                string   key   = "";
                                float[] value = null;
                                vectors[i].Get<string>("key", ref key);
                                // The float array comes back through an out parameter; an entry
                                // without "value" leaves it null and is still passed to
                                // GetVector3.
                                vectors[i].Get<float>("value", out value);
                                vector3Vars.Add(key, ArrayHelper.GetVector3(value));
                            }
                        }
                    }
                    else{   // OLD STYLE DATA
                        // Old layout vectors are float arrays keyed by name. They are added one by
                        // one into the existing dictionary rather than replacing it.
                        Dictionary<string, float[]> vector3Data = data.GetArrayData<float>(typeof(float));
                        if (vector3Data != null && vector3Data.Count > 0)
                        {
                            if (vector3Vars == null) { vector3Vars = new Dictionary<string, Vector3>(); }
                            foreach (KeyValuePair<string, float[]> pair in vector3Data)
                            {
                                vector3Vars.Add(pair.Key, ArrayHelper.GetVector3(pair.Value));
                            }
                        }
                    }
                    // Running timers are rebuilt from their nested data and registered again.
                    // Entries without a "value" object are skipped, and a missing "key" gives the
                    // empty key.
                    DataObject[] timerObjects = data.GetFileArray("timers");
                    if (timerObjects != null)
                    {
                        if (timerObjects.Length > 0)
                        {
                            if (timers == null) { timers = new Dictionary<string, Timer>(); }
                            for (int i = 0; i < timerObjects.Length; i++)
                            {
                                DataObject timerData = timerObjects[i].GetFile("value");
                                if (timerData != null)
                                {
                                    // The Timer is rebuilt from its saved data with this handler
                                    // as owner, the counterpart of Timer.SaveGame used when
                                    // writing.
                                    Timer timer = new Timer(timerData, this);
                                    string timerKey = "";
                                    timerObjects[i].Get<string>("key", ref timerKey);
                                    timers.Add(timerKey, timer);
                                    // Register runs after the timer is stored, the same order as
                                    // resuming in PauseTimer.
                                    timer.Register();
                                }
                            }
                        }
                    }
                    else{    // OLD STYLE DATA
                        // The old layout keeps all timers in one "timers" object mapping each key
                        // to its timer data, instead of an array of key/value objects.
                        DataObject timerObject = data.GetFile("timers");
                        if (timerObject != null)
                        {
                            Dictionary<string, DataObject> timerData = timerObject.GetData<DataObject>(typeof(DataObject));
                            if (timerData != null && timerData.Count > 0)
                            {
                                if (timers == null) { timers = new Dictionary<string, Timer>(); }
                                foreach (KeyValuePair<string, DataObject> pair in timerData)
                                {
                                    // Built the same way as in the new layout, with the map key
                                    // used directly as the timer key.
                                    Timer timer = new Timer(pair.Value, this);
                                    timers.Add(pair.Key, timer);
                                    timer.Register();
                                }
                            }
                        }
                    }
                    // Paused timers are rebuilt the same way but not registered, matching the
                    // state PauseTimer leaves them in.
                    timerObjects = data.GetFileArray("pausedTimers");
                    if (timerObjects != null)
                    {
                        if (timerObjects.Length > 0)
                        {
                            if (pausedTimers == null) { pausedTimers = new Dictionary<string, Timer>(); }
                            for (int i = 0; i < timerObjects.Length; i++)
                            {
                                DataObject timerData = timerObjects[i].GetFile("value");
                                if (timerData != null)
                                {
                                    Timer timer = new Timer(timerData, this);
                                    string timerKey = "";
                                    timerObjects[i].Get<string>("key", ref timerKey);
                                    // Not registered, so the timer stays paused until
                                    // PauseTimer(key, false) resumes it.
                                    pausedTimers.Add(timerKey, timer);
                                }
                            }
                        }
                    }
                    else{    // OLD STYLE DATA
                        DataObject timerObject = data.GetFile("pausedTimers");
                        if (timerObject != null)
                        {
                            Dictionary<string, DataObject> timerData = timerObject.GetData<DataObject>(typeof(DataObject));
                            if (timerData != null && timerData.Count > 0)
                            {
                                if (pausedTimers == null) { pausedTimers = new Dictionary<string, Timer>(); }
                                foreach (KeyValuePair<string, DataObject> pair in timerData)
                                {
                                    // Old-layout paused timers are also stored without Register.
                                    pausedTimers.Add(pair.Key, new Timer(pair.Value, this));
                                }
                            }
                        }
                    }
                    // A new sub handler replaces any existing one before its data is loaded.
                    // Without "listVars", the old sub handler is kept as Clear left it.
                    DataObject listObject = data.GetFile("listVars");
                    if (listObject != null)
                    {
                        listVars = new VariableListHandler(this);
                        // The fresh sub handler gets this handler as parent, as the Lists property
                        // would give it.
                        listVars.LoadGame(listObject);
                    }
                }
            }
        }
    }
}
