/*
 * Defines the messages a networked game sends through Unity's MessageBase: variable and
 * variable-list updates and removals, reparenting and unparenting objects, immediate or delayed
 * destruction, activation, game state changes and syncs, client readiness, and requests that ask
 * the server for variables or game states. Every message writes its fields in Serialize and reads
 * them back in Deserialize in the same order. The variable messages append their own fields after
 * BaseVariableNetMsg's gameObject, key and callbackID. A received message applies itself through
 * Change, Mount, Unmount, Destroy, Activate or SetNotReady, and the request messages build their
 * replies. NetworkSyncVariable turns a configured key and type into request or update messages,
 * each paired with its NetMsgType ID.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;
using Makinom.Schematics;

namespace Makinom.Networking {
    /////////////////////
    // VARIABLE MANAGER
    /////////////////////

    public enum VariableBaseType { String, Int, Bool, Vector3, Float };

    /// <summary>
    /// Carries one bool variable. On the wire it is the base fields followed by one boolean, so
    /// Deserialize must call the base first to stay aligned with Serialize.
    /// </summary>
    [System.Serializable]
    public class BoolVariableNetMsg : BaseVariableNetMsg {

        public bool value;

        /// <summary>
        /// The parameterless constructor lets the networking layer create an empty message and fill
        /// it through Deserialize.
        /// </summary>
        public BoolVariableNetMsg() { }

        public BoolVariableNetMsg(string key, bool value) {
            this.key = key;
            this.value = value;
        }

        /// <summary>
        /// Writes value under key through SetWithoutNotify. A null handler, for example one
        /// GetHandler could not resolve, skips the update.
        /// </summary>
        public override void Change(VariableHandler handler) {
            if (handler != null) {
                handler.SetWithoutNotify(key, value);
            }
        }

        public override void Deserialize(NetworkReader reader) {
            base.Deserialize(reader);

            value = reader.ReadBoolean();
        }

        public override void Serialize(NetworkWriter writer) {
            base.Serialize(writer);

            writer.Write(value);
        }
    }

    /// <summary>
    /// Carries one string variable. StringVariableListNetMsg extends it, so this layout (base
    /// fields, then the string) is the leading part of the list message's layout.
    /// </summary>
    [System.Serializable]
    public class StringVariableNetMsg : BaseVariableNetMsg {

        public string value;

        public StringVariableNetMsg() { }

        public StringVariableNetMsg(string key, string value) {
            this.key = key;
            this.value = value;
        }

        public override void Change(VariableHandler handler) {
            if (handler != null) {
                handler.SetWithoutNotify(key, value);
            }
        }

        public override void Deserialize(NetworkReader reader) {
            base.Deserialize(reader);

            // Must read in Serialize's order: base fields first, then the string.
            value = reader.ReadString();
        }

        public override void Serialize(NetworkWriter writer) {
            base.Serialize(writer);

            writer.Write(value);
        }
    }

    /// <summary>
    /// Shared part of all variable messages: the target handler (the object in gameObject, or the
    /// game-wide variables when it is null), the key, and callbackID. Subclasses override Change to
    /// apply their payload, and they extend Serialize and Deserialize by calling the base first.
    /// </summary>
    [System.Serializable]
    public class BaseVariableNetMsg : MessageBase {
        /// <summary>
        /// When null, GetHandler falls back to Maki.Game.Variables. Otherwise the object's own
        /// VariableHandler is looked up.
        /// </summary>
        public GameObject gameObject;
        public string key = "";

        /// <summary>
        /// Defaults to -1 and is written and read with every variable message, directly after the
        /// key.
        /// </summary>
        public int callbackID = -1;

        public BaseVariableNetMsg() { }

        /// <summary>
        /// Resolves the target handler and passes it to the virtual overload, so each subclass only
        /// handles a handler that may be null.
        /// </summary>
        public void Change() {
            Change(GetHandler());
        }

        /// <summary>
        /// Empty in the base. Each concrete message overrides it to apply its own value or removal.
        /// </summary>
        public virtual void Change(VariableHandler handler) {

        }

        /// <summary>
        /// Chooses VariableHandler.GetHandler(gameObject) when an object was sent, else
        /// Maki.Game.Variables. Every Change override checks the result for null before using it.
        /// </summary>
        protected VariableHandler GetHandler() {
            if (gameObject != null) {
                return VariableHandler.GetHandler(gameObject);
            } else {
                return Maki.Game.Variables;
            }
        }


        /// <summary>
        /// Reads in the fixed order gameObject, key, callbackID. The object travels as a network
        /// reference that ReadGameObject resolves on the receiving side.
        /// </summary>
        public override void Deserialize(NetworkReader reader) {
            gameObject = reader.ReadGameObject();
            key = reader.ReadString();

            callbackID = reader.ReadInt32();
        }

        /// <summary>
        /// Subclasses write their fields after these three. For example, an IntVariableNetMsg for
        /// key "hp" with value 5 goes out as gameObject, "hp", -1, 5.
        /// </summary>
        public override void Serialize(NetworkWriter writer) {
            writer.Write(gameObject);
            writer.Write(key);

            writer.Write(callbackID);
        }
    }

    /// <summary>
    /// Carries one int variable. IntVariableListNetMsg builds on this layout.
    /// </summary>
    [System.Serializable]
    public class IntVariableNetMsg : BaseVariableNetMsg {

        public int value;

        public IntVariableNetMsg() { }

        /// <summary>
        /// Leaves gameObject null and callbackID at -1. Unless the caller sets gameObject
        /// afterwards, Change targets the game-wide variables.
        /// </summary>
        public IntVariableNetMsg(string key, int value) {
            this.key = key;
            this.value = value;
        }

        public override void Change(VariableHandler handler) {
            if (handler != null) {
                handler.SetWithoutNotify(key, value);
            }
        }

        public override void Deserialize(NetworkReader reader) {
            base.Deserialize(reader);

            // A 32-bit int, matching writer.Write(int) in Serialize.
            value = reader.ReadInt32();
        }

        public override void Serialize(NetworkWriter writer) {
            base.Serialize(writer);

            writer.Write(value);
        }
    }

    /// <summary>
    /// Carries one float variable. ReadSingle pairs with writer.Write(float), so the value arrives
    /// bit-for-bit as sent.
    /// </summary>
    [System.Serializable]
    public class FloatVariableNetMsg : BaseVariableNetMsg {

        public float value;

        public FloatVariableNetMsg() { }

        public FloatVariableNetMsg(string key, float value) {
            this.key = key;
            this.value = value;
        }

        public override void Change(VariableHandler handler) {
            if (handler != null) {
                handler.SetWithoutNotify(key, value);
            }
        }

        public override void Deserialize(NetworkReader reader) {
            base.Deserialize(reader);

            value = reader.ReadSingle();
        }

        public override void Serialize(NetworkWriter writer) {
            base.Serialize(writer);

            writer.Write(value);
        }
    }

    /// <summary>
    /// Carries one Vector3 variable, written as one Vector3 and read back with ReadVector3.
    /// Vector3VariableListNetMsg extends it.
    /// </summary>
    [System.Serializable]
    public class Vector3VariableNetMsg : BaseVariableNetMsg {

        public Vector3 value;

        public Vector3VariableNetMsg() { }

        public Vector3VariableNetMsg(string key, Vector3 value) {
            this.key = key;
            this.value = value;
        }

        public override void Change(VariableHandler handler) {
            if (handler != null) {
                handler.SetWithoutNotify(key, value);
            }
        }

        public override void Deserialize(NetworkReader reader) {
            base.Deserialize(reader);

            value = reader.ReadVector3();
        }

        public override void Serialize(NetworkWriter writer) {
            base.Serialize(writer);

            writer.Write(value);
        }
    }

    /////////////////////
    // VARIABLE LISTS
    /////////////////////

    [System.Serializable]
    public class StringVariableListNetMsg : StringVariableNetMsg {

        /// <summary>
        /// The list position passed, together with insert, to handler.Lists.SetWithoutNotify when
        /// the message is applied.
        /// </summary>
        public int index;
        public bool insert = false;

        public StringVariableListNetMsg() { }

        /// <summary>
        /// Sets the inherited key and value directly rather than chaining to the base constructor,
        /// then sets the list position and insert flag.
        /// </summary>
        public StringVariableListNetMsg(string key, int index, string value, bool insert) {
            this.key = key;
            this.value = value;

            this.index = index;
            this.insert = insert;
        }

        /// <summary>
        /// Replaces the single-variable behaviour. It targets handler.Lists instead of the handler
        /// itself and passes index and insert along with key and value.
        /// </summary>
        public override void Change(VariableHandler handler) {
            if (handler != null) {
                handler.Lists.SetWithoutNotify(key, index, value, insert);
            }
        }

        /// <summary>
        /// base.Deserialize already consumes gameObject, key, callbackID and the string, so index
        /// and insert come last, as in Serialize. For example, key "names", index 2, value "a",
        /// insert true travels as gameObject, "names", -1, "a", 2, true.
        /// </summary>
        public override void Deserialize(NetworkReader reader) {
            base.Deserialize(reader);

            index = reader.ReadInt32();
            insert = reader.ReadBoolean();
        }

        public override void Serialize(NetworkWriter writer) {
            base.Serialize(writer);

            writer.Write(index);
            writer.Write(insert);
        }
    }

    /// <summary>
    /// List element update with a bool value. Its layout is base fields, bool, index, insert.
    /// </summary>
    [System.Serializable]
    public class BoolVariableListNetMsg : BoolVariableNetMsg {

        public int index;
        public bool insert = false;

        public BoolVariableListNetMsg() { }

        public BoolVariableListNetMsg(string key, int index, bool value, bool insert) {
            this.key = key;
            this.value = value;

            this.index = index;
            this.insert = insert;
        }

        /// <summary>
        /// Goes to handler.Lists instead of the inherited single-variable setter. A null handler
        /// skips the update.
        /// </summary>
        public override void Change(VariableHandler handler) {
            if (handler != null) {
                handler.Lists.SetWithoutNotify(key, index, value, insert);
            }
        }

        public override void Deserialize(NetworkReader reader) {
            base.Deserialize(reader);

            index = reader.ReadInt32();
            insert = reader.ReadBoolean();
        }

        public override void Serialize(NetworkWriter writer) {
            base.Serialize(writer);

            writer.Write(index);
            writer.Write(insert);
        }
    }

    /// <summary>
    /// List element update with an int value. Its layout is base fields, int, index, insert.
    /// AddSetMessage and GetVariableListNetMsg.Response emit one of these per element.
    /// </summary>
    [System.Serializable]
    public class IntVariableListNetMsg : IntVariableNetMsg {

        public int index;
        public bool insert = false;

        public IntVariableListNetMsg() { }

        public IntVariableListNetMsg(string key, int index, int value, bool insert) {
            this.key = key;
            this.value = value;

            this.index = index;
            this.insert = insert;
        }

        /// <summary>
        /// Sends the element to handler.Lists with its index and insert flag. A null handler skips
        /// the update.
        /// </summary>
        public override void Change(VariableHandler handler) {
            if (handler != null) {
                handler.Lists.SetWithoutNotify(key, index, value, insert);
            }
        }

        public override void Deserialize(NetworkReader reader) {
            base.Deserialize(reader);

            index = reader.ReadInt32();
            insert = reader.ReadBoolean();
        }

        public override void Serialize(NetworkWriter writer) {
            base.Serialize(writer);

            writer.Write(index);
            writer.Write(insert);
        }
    }

    /// <summary>
    /// List element update with a float value. Its layout is base fields, float, index, insert.
    /// </summary>
    [System.Serializable]
    public class FloatVariableListNetMsg : FloatVariableNetMsg {

        public int index;
        public bool insert = false;

        public FloatVariableListNetMsg() { }

        public FloatVariableListNetMsg(string key, int index, float value, bool insert) {
            this.key = key;
            this.value = value;

            this.index = index;
            this.insert = insert;
        }

        public override void Change(VariableHandler handler) {
            if (handler != null) {
                handler.Lists.SetWithoutNotify(key, index, value, insert);
            }
        }

        public override void Deserialize(NetworkReader reader) {
            base.Deserialize(reader);

            index = reader.ReadInt32();
            insert = reader.ReadBoolean();
        }

        public override void Serialize(NetworkWriter writer) {
            base.Serialize(writer);

            writer.Write(index);
            writer.Write(insert);
        }
    }

    /// <summary>
    /// List element update with a Vector3 value. Its layout is base fields, Vector3, index, insert.
    /// </summary>
    [System.Serializable]
    public class Vector3VariableListNetMsg : Vector3VariableNetMsg {

        public int index;
        public bool insert = false;

        public Vector3VariableListNetMsg() { }

        public Vector3VariableListNetMsg(string key, int index, Vector3 value, bool insert) {
            this.key = key;
            this.value = value;

            this.index = index;
            this.insert = insert;
        }

        public override void Change(VariableHandler handler) {
            if (handler != null) {
                handler.Lists.SetWithoutNotify(key, index, value, insert);
            }
        }

        public override void Deserialize(NetworkReader reader) {
            base.Deserialize(reader);

            index = reader.ReadInt32();
            insert = reader.ReadBoolean();
        }

        public override void Serialize(NetworkWriter writer) {
            base.Serialize(writer);

            writer.Write(index);
            writer.Write(insert);
        }
    }

    /// <summary>
    /// Removes a variable by key. The VariableRemoveType travels as its int value, so reordering
    /// that enum changes what the receiver decodes.
    /// </summary>
    [System.Serializable]
    public class RemoveVariableNetMsg : BaseVariableNetMsg {

        public VariableRemoveType type;

        public RemoveVariableNetMsg() { }

        public RemoveVariableNetMsg(string key, VariableRemoveType type) {
            this.key = key;
            this.type = type;
        }

        public override void Change(VariableHandler handler) {
            if (handler != null) {
                // Removal goes through RemoveWithoutNotify on the resolved handler. A null handler
                // skips it.
                handler.RemoveWithoutNotify(key, type);
            }
        }

        public override void Deserialize(NetworkReader reader) {
            base.Deserialize(reader);

            // Casts the received int back to the enum. C# accepts an int with no matching member
            // without error.
            type = (VariableRemoveType)reader.ReadInt32();
        }

        public override void Serialize(NetworkWriter writer) {
            base.Serialize(writer);

            // Convert.ToInt32 on the enum yields its underlying int, which Deserialize reads with
            // ReadInt32.
            writer.Write(System.Convert.ToInt32(type));
        }
    }

    [System.Serializable]
    public class RemoveVariableListNetMsg : RemoveVariableNetMsg {

        /// <summary>
        /// Inherits type from RemoveVariableNetMsg, so the wire layout is base fields, type,
        /// changeType, index.
        /// </summary>
        public VariableListChangeType changeType;
        public int index;

        public RemoveVariableListNetMsg() { }

        public RemoveVariableListNetMsg(string key, VariableListChangeType changeType, int index, VariableRemoveType type) {
            this.key = key;
            this.changeType = changeType;
            this.index = index;
            this.type = type;
        }

        /// <summary>
        /// Routes to handler.Lists rather than the handler. It passes the list change type and
        /// index as well as the remove type.
        /// </summary>
        public override void Change(VariableHandler handler) {
            if (handler != null) {
                handler.Lists.RemoveWithoutNotify(key, changeType, index, type);
            }
        }

        public override void Deserialize(NetworkReader reader) {
            base.Deserialize(reader);

            changeType = (VariableListChangeType)reader.ReadInt32();
            index = reader.ReadInt32();
        }

        public override void Serialize(NetworkWriter writer) {
            base.Serialize(writer);

            writer.Write(System.Convert.ToInt32(changeType));
            writer.Write(index);
        }
    }

    /////////////////////
    // MOUNT MANAGER
    /////////////////////
    [System.Serializable]
    public class MountNetMsg : MessageBase {
        /// <summary>
        /// The object to reparent, sent as a network reference. It is placed under parent, or under
        /// the child of parent that childName resolves to.
        /// </summary>
        public GameObject gameObject;
        public string childName = "";

        public GameObject parent;

        public MountNetMsg() { }

        public MountNetMsg(GameObject gameObject, GameObject parent, string childName) {
            this.gameObject = gameObject;
            this.parent = parent;
            this.childName = childName;
        }

        /// <summary>
        /// Does nothing unless both references resolved. The new parent is the transform
        /// TransformHelper.GetChild returns for childName under parent's transform.
        /// </summary>
        public void Mount() {
            if (gameObject != null && parent != null) {
                gameObject.transform.SetParent(TransformHelper.GetChild(childName, parent.transform));
            }
        }

        /// <summary>
        /// Order gameObject, parent, childName, matching Serialize.
        /// </summary>
        public override void Deserialize(NetworkReader reader) {
            gameObject = reader.ReadGameObject();
            parent = reader.ReadGameObject();
            childName = reader.ReadString();
        }

        public override void Serialize(NetworkWriter writer) {
            writer.Write(gameObject);
            writer.Write(parent);
            writer.Write(childName);
        }
    }

    [System.Serializable]
    public class UnmountNetMsg : MessageBase {
        /// <summary>
        /// Only the object to detach is sent. No target parent is needed.
        /// </summary>
        public GameObject gameObject;

        public UnmountNetMsg() { }

        public UnmountNetMsg(GameObject gameObject) {
            this.gameObject = gameObject;
        }

        /// <summary>
        /// SetParent(null) moves the object to the scene root. With Unity's default it keeps its
        /// world position.
        /// </summary>
        public void Unmount() {
            if (gameObject != null) {
                gameObject.transform.SetParent(null);
            }
        }

        public override void Deserialize(NetworkReader reader) {
            gameObject = reader.ReadGameObject();
        }

        public override void Serialize(NetworkWriter writer) {
            writer.Write(gameObject);
        }
    }

    /////////////////////
    // SPAWN MANAGER
    /////////////////////
    [System.Serializable]
    public class DestroyGameObjectNetMsg : MessageBase {
        /// <summary>
        /// The object handed to NetworkServer.Destroy, sent as a network reference.
        /// </summary>
        public GameObject gameObject;
        public float time = -1f; // 0 seconds or less will destroy immediately, more than 0 seconds will delay the destruction

        public DestroyGameObjectNetMsg() { }

        public DestroyGameObjectNetMsg(GameObject gameObject, float time) {
            this.gameObject = gameObject;
            this.time = time;
        }

        /// <summary>
        /// A positive time schedules DestroyAfterTime on Maki's coroutine runner. The default -1,
        /// zero, or any negative time destroys at once. For example, time 2.5 waits 2.5 seconds
        /// before destroying.
        /// </summary>
        public void Destroy() {
            if (time > 0f) {
                Maki.StartCoroutine(DestroyAfterTime());
            } else {
                NetworkServer.Destroy(gameObject);
            }
        }

        /// <summary>
        /// WaitForSeconds counts scaled game time. gameObject is read when the wait ends, not when
        /// the coroutine starts.
        /// </summary>
        IEnumerator DestroyAfterTime() {
            yield return new WaitForSeconds(time);

            NetworkServer.Destroy(gameObject);
        }

        /// <summary>
        /// Order gameObject, time, matching Serialize.
        /// </summary>
        public override void Deserialize(NetworkReader reader) {
            gameObject = reader.ReadGameObject();
            time = reader.ReadSingle();
        }

        public override void Serialize(NetworkWriter writer) {
            writer.Write(gameObject);
            writer.Write(time);
        }
    }

    /////////////////////
    // GAMEOBJECT MANAGER
    /////////////////////
    [System.Serializable]
    public class GameObjectNetMsg : MessageBase {
        /// <summary>
        /// Pairs an object reference with callbackID. This class has no method that applies it,
        /// only these two fields, written in this order.
        /// </summary>
        public GameObject gameObject;
        /// <summary>
        /// Stays -1 unless set after construction, because the constructor does not assign it.
        /// </summary>
        public int callbackID = -1;

        public GameObjectNetMsg() { }

        public GameObjectNetMsg(GameObject gameObject) {
            this.gameObject = gameObject;
        }

        public override void Deserialize(NetworkReader reader) {
            gameObject = reader.ReadGameObject();
            callbackID = reader.ReadInt32();
        }

        public override void Serialize(NetworkWriter writer) {
            writer.Write(gameObject);
            writer.Write(callbackID);
        }
    }

    [System.Serializable]
    public class ActivateGameObjectNetMsg : MessageBase {
        /// <summary>
        /// The object whose active state Activate sets. With activate false, the default, the
        /// object is deactivated.
        /// </summary>
        public GameObject gameObject;

        public bool activate = false;

        public ActivateGameObjectNetMsg() { }

        public ActivateGameObjectNetMsg(GameObject gameObject, bool activate) {
            this.gameObject = gameObject;
            this.activate = activate;
        }

        /// <summary>
        /// Skips a reference that did not resolve to an object.
        /// </summary>
        public void Activate() {
            if (gameObject != null) {
                gameObject.SetActive(activate);
            }
        }

        public override void Deserialize(NetworkReader reader) {
            gameObject = reader.ReadGameObject();
            activate = reader.ReadBoolean();
        }

        public override void Serialize(NetworkWriter writer) {
            writer.Write(gameObject);
            writer.Write(activate);
        }
    }

    /////////////////////
    // GAME STATE MANAGER
    /////////////////////
    [System.Serializable]
    public class GameStateChangedNetMsg : MessageBase {
        /// <summary>
        /// The ID passed to Maki.GameStates.Get when the change is applied.
        /// </summary>
        public int gameStateID;

        public bool isActive = false;
        public int callbackID = -1;

        public GameStateChangedNetMsg() { }

        public GameStateChangedNetMsg(int gameStateID, bool isActive) {
            this.gameStateID = gameStateID;
            this.isActive = isActive;
        }

        /// <summary>
        /// Applies isActive to the state Maki.GameStates.Get returns for gameStateID, through
        /// SetStateNoNotify.
        /// </summary>
        public void Change() {
            Maki.GameStates.Get(gameStateID).SetStateNoNotify(isActive);
        }

        /// <summary>
        /// Order gameStateID, isActive, callbackID, matching Serialize.
        /// </summary>
        public override void Deserialize(NetworkReader reader) {
            gameStateID = reader.ReadInt32();
            isActive = reader.ReadBoolean();
            callbackID = reader.ReadInt32();
        }

        public override void Serialize(NetworkWriter writer) {
            writer.Write(gameStateID);
            writer.Write(isActive);
            writer.Write(callbackID);
        }
    }

    [System.Serializable]
    public class GameStateSyncNetMsg : MessageBase {
        /// <summary>
        /// Maps each game state's RealID to whether it is active. Only states with
        /// networkSynchronize set are collected.
        /// </summary>
        public Dictionary<int, bool> state;

        /// <summary>
        /// Fills state from every local synchronized state. This also runs when the networking
        /// layer creates the message before Deserialize, which then replaces the dictionary with
        /// the received one.
        /// </summary>
        public GameStateSyncNetMsg() {
            GetStates();
        }

        /// <summary>
        /// Collects only the listed states that have networkSynchronize set. A null list leaves
        /// state null, which Serialize sends as a count of 0. For example, states [1, 4] where only
        /// the second synchronizes gives one entry, keyed by that state's RealID.
        /// </summary>
        public GameStateSyncNetMsg(List<int> states) {
            if (states != null) {
                state = new Dictionary<int, bool>();

                for (int i = 0; i < states.Count; i++) {
                    GameState gameState = Maki.GameStates.Get(states[i]);

                    if (gameState.networkSynchronize) {
                        state.Add(gameState.RealID, gameState.IsActive);
                    }
                }
            }
        }

        /// <summary>
        /// Walks Maki.GameStates by index from 0 to Count - 1 and keys each synchronized entry by
        /// RealID. Dictionary.Add throws if two collected states share a RealID.
        /// </summary>
        public void GetStates() {
            state = new Dictionary<int, bool>();

            for (int i = 0; i < Maki.GameStates.Count; i++) {
                GameState gameState = Maki.GameStates.Get(i);

                if (gameState.networkSynchronize) {
                    state.Add(gameState.RealID, gameState.IsActive);
                }
            }
        }

        /// <summary>
        /// Applies each received pair through SetStateNoNotify, looking states up by the RealID
        /// keys. A null dictionary applies nothing.
        /// </summary>
        public void Change() {
            if (state != null) {
                foreach (KeyValuePair<int, bool> kvp in state) {
                    Maki.GameStates.Get(kvp.Key).SetStateNoNotify(kvp.Value);
                }
            }
        }

        /// <summary>
        /// The layout is a count followed by that many ID/bool pairs. Reading always produces a
        /// non-null dictionary, which is empty when the count is 0.
        /// </summary>
        public override void Deserialize(NetworkReader reader) {
            state = new Dictionary<int, bool>();

            int cout = reader.ReadInt32();

            for (int i = 0; i < cout; i++) {
                state.Add(reader.ReadInt32(), reader.ReadBoolean());
            }
        }

        /// <summary>
        /// The count goes first so Deserialize knows how many pairs follow, and a null dictionary
        /// is sent as count 0. For example, {3: true, 7: false} goes out as 2, 3, true, 7, false.
        /// </summary>
        public override void Serialize(NetworkWriter writer) {
            if (state != null) {
                writer.Write(state.Count);

                foreach (KeyValuePair<int, bool> kvp in state) {
                    writer.Write(kvp.Key);
                    writer.Write(kvp.Value);
                }
            } else {
                writer.Write(0);
            }
        }
    }


    ////////////////
    // PLAYER MANAGER
    ////////////////
    [System.Serializable]
    public class SetClientNotReadyNetMsg : MessageBase {
        /// <summary>
        /// True marks every client not ready. False affects only the connection passed to
        /// SetNotReady.
        /// </summary>
        public bool all = false;

        public SetClientNotReadyNetMsg() { }

        public SetClientNotReadyNetMsg(bool all) {
            this.all = all;
        }

        /// <summary>
        /// conn is used only when all is false.
        /// </summary>
        public void SetNotReady(NetworkConnection conn) {
            if (all) {
                NetworkServer.SetAllClientsNotReady();
            } else {
                NetworkServer.SetClientNotReady(conn);
            }
        }

        public override void Deserialize(NetworkReader reader) {
            all = reader.ReadBoolean();
        }

        public override void Serialize(NetworkWriter writer) {
            writer.Write(all);
        }
    }

    /////////////////
    // GET GAME STATE
    /////////////////
    [System.Serializable]
    public class GetGameStateNetMsg : MessageBase {

        /// <summary>
        /// The IDs of the requested states. GetResponse ignores them when all is true.
        /// </summary>
        public List<int> state;

        public bool all = false;
        public int callbackID = -1;

        public GetGameStateNetMsg() { }

        public GetGameStateNetMsg(List<int> state) {
            this.state = state;
        }

        /// <summary>
        /// Builds the GameStateSyncNetMsg reply. With all set, the parameterless constructor
        /// gathers every synchronized state; otherwise only the listed IDs that synchronize are
        /// included.
        /// </summary>
        public GameStateSyncNetMsg GetResponse() {
            if (all) {
                return new GameStateSyncNetMsg();
            } else {
                return new GameStateSyncNetMsg(state);
            }
        }

        /// <summary>
        /// Reads in the order all, callbackID, count, IDs. state is always recreated, so it is
        /// never null after reading.
        /// </summary>
        public override void Deserialize(NetworkReader reader) {
            all = reader.ReadBoolean();
            callbackID = reader.ReadInt32();

            state = new List<int>();

            int cout = reader.ReadInt32();

            for (int i = 0; i < cout; i++) {
                state.Add(reader.ReadInt32());
            }
        }

        /// <summary>
        /// A null list is written as count 0, and the receiver reads it back as an empty list
        /// rather than null. For example, all false, callbackID 9, state [2, 5] goes out as false,
        /// 9, 2, 2, 5.
        /// </summary>
        public override void Serialize(NetworkWriter writer) {
            writer.Write(all);
            writer.Write(callbackID);

            if (state != null) {
                writer.Write(state.Count);

                for (int i = 0; i < state.Count; i++) {
                    writer.Write(state[i]);
                }
            } else {
                writer.Write(0);
            }
        }
    }


    ////////////
    // SYNC VAR
    ////////////
    [System.Serializable]
    public class NetworkSyncVariable : BaseData {

        /// <summary>
        /// Resolved per schematic with GetValue before each message is built, then checked with
        /// Maki.Networking.CheckVariableKey.
        /// </summary>
        [EditorHelp("Variable Key", "Define the key of the variable that will be synchronized.", "")]
        public SchematicString key = new SchematicString();

        /// <summary>
        /// Chooses between the list messages, one per element, and the single-value messages.
        /// </summary>
        [EditorHelp("Is Variable List", "Synchronize a variable list instead of a variable.", "")]
        public bool isList = false;

        /// <summary>
        /// Selects which typed getter and message class AddSetMessage uses. The request messages
        /// also carry it as an int so the server's Response can pick the same type.
        /// </summary>
        [EditorHelp("Type", "Select the type of the variable:\n- String: A string variable.\n- Bool: A bool variable will.\n- Int: An int variable will.\n- Float: A float variable will.\n- Vector3: A Vector3 variable will.", "")]
        public VariableBaseType type = VariableBaseType.String;

        public NetworkSyncVariable() {

        }

        /// <summary>
        /// Appends one request keyed by NetMsgType.GetVariable or GetVariableList, and adds nothing
        /// for a key that CheckVariableKey rejects. The request's gameObject stays null, so
        /// GetHandler on the answering side resolves to Maki.Game.Variables.
        /// </summary>
        public void AddGetMessage(Schematic schematic, ref List<KeyValuePair<short, BaseVariableNetMsg>> list) {
            string key = this.key.GetValue(schematic);

            if (Maki.Networking.CheckVariableKey(key)) {
                if (isList) {
                    list.Add(new KeyValuePair<short, BaseVariableNetMsg>(NetMsgType.GetVariableList, new GetVariableListNetMsg(key, type)));
                } else {
                    list.Add(new KeyValuePair<short, BaseVariableNetMsg>(NetMsgType.GetVariable, new GetVariableNetMsg(key, type)));
                }
            }
        }

        /// <summary>
        /// Appends messages carrying the handler's current values. It adds nothing when the handler
        /// is null, or when isList is set and the handler has no lists. For lists, each element
        /// becomes its own message with its index and insert false: an int list [4, 7] under "hp"
        /// adds IntVariableListNetMsg("hp", 0, 4) and ("hp", 1, 7). The update messages leave
        /// gameObject null, so their parameterless Change targets the game-wide variables.
        /// </summary>
        public void AddSetMessage(VariableHandler handler, Schematic schematic, ref List<KeyValuePair<short, BaseVariableNetMsg>> list) {
            if (handler != null && (!isList || handler.HasLists)) {
                string key = this.key.GetValue(schematic);

                if (Maki.Networking.CheckVariableKey(key)) {
                    if (isList) {
                        if (type == VariableBaseType.String) {
                            List<string> vars = handler.Lists.GetString(key);

                            for (int i = 0; i < vars.Count; i++) {
                                list.Add(new KeyValuePair<short, BaseVariableNetMsg>(NetMsgType.StringVariableList, new StringVariableListNetMsg(key, i, vars[i], false)));
                            }
                        } else if (VariableBaseType.Bool == type) {
                            List<bool> vars = handler.Lists.GetBool(key);

                            for (int i = 0; i < vars.Count; i++) {
                                list.Add(new KeyValuePair<short, BaseVariableNetMsg>(NetMsgType.BoolVariableList, new BoolVariableListNetMsg(key, i, vars[i], false)));
                            }
                        } else if (VariableBaseType.Int == type) {
                            List<int> vars = handler.Lists.GetInt(key);

                            for (int i = 0; i < vars.Count; i++) {
                                list.Add(new KeyValuePair<short, BaseVariableNetMsg>(NetMsgType.IntVariableList, new IntVariableListNetMsg(key, i, vars[i], false)));
                            }
                        } else if (VariableBaseType.Float == type) {
                            List<float> vars = handler.Lists.GetFloat(key);

                            for (int i = 0; i < vars.Count; i++) {
                                list.Add(new KeyValuePair<short, BaseVariableNetMsg>(NetMsgType.FloatVariableList, new FloatVariableListNetMsg(key, i, vars[i], false)));
                            }
                        } else if (VariableBaseType.Vector3 == type) {
                            List<Vector3> vars = handler.Lists.GetVector3(key);

                            for (int i = 0; i < vars.Count; i++) {
                                list.Add(new KeyValuePair<short, BaseVariableNetMsg>(NetMsgType.Vector3VariableList, new Vector3VariableListNetMsg(key, i, vars[i], false)));
                            }
                        }
                    } else {
                        // A single value is read through the handler's getter for the chosen type
                        // and sent as one message.
                        if (type == VariableBaseType.String) {
                            list.Add(new KeyValuePair<short, BaseVariableNetMsg>(NetMsgType.StringVariable, new StringVariableNetMsg(key, handler.GetString(key))));
                        } else if (VariableBaseType.Bool == type) {
                            list.Add(new KeyValuePair<short, BaseVariableNetMsg>(NetMsgType.BoolVariable, new BoolVariableNetMsg(key, handler.GetBool(key))));
                        } else if (VariableBaseType.Int == type) {
                            list.Add(new KeyValuePair<short, BaseVariableNetMsg>(NetMsgType.IntVariable, new IntVariableNetMsg(key, handler.GetInt(key))));
                        } else if (VariableBaseType.Float == type) {
                            list.Add(new KeyValuePair<short, BaseVariableNetMsg>(NetMsgType.FloatVariable, new FloatVariableNetMsg(key, handler.GetFloat(key))));
                        } else if (VariableBaseType.Vector3 == type) {
                            list.Add(new KeyValuePair<short, BaseVariableNetMsg>(NetMsgType.Vector3Variable, new Vector3VariableNetMsg(key, handler.GetVector3(key))));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gives the type name, then " List " or a single space, then the key's text, so an int
        /// list reads as "Int List " followed by the key.
        /// </summary>
        public override string ToString() {
            return type.ToString() + (isList ? " List " : " ") + key.ToString();
        }
    }


    ////////////
    // GET VARIABLE
    ////////////
    [System.Serializable]
    public class GetVariableNetMsg : BaseVariableNetMsg {
        /// <summary>
        /// Decides which getter and reply message Response uses. It is sent as an int after the
        /// base fields.
        /// </summary>
        public VariableBaseType type;

        public GetVariableNetMsg() {

        }
        public GetVariableNetMsg(string key, VariableBaseType type) {
            this.key = key;
            this.type = type;
        }

        /// <summary>
        /// Answers a request on the server. It resolves the handler from the request's gameObject,
        /// reads the current value for the chosen type, and sends one typed message back to conn
        /// only. Copying gameObject into the reply makes the receiver's Change target the same
        /// handler. Nothing is sent when the handler is null.
        /// </summary>
        public void Response(NetworkConnection conn) {
            VariableHandler handler = GetHandler();

            if (handler != null) {
                if (type == VariableBaseType.String) {
                    StringVariableNetMsg msg = new StringVariableNetMsg(key, handler.GetString(key));
                    msg.gameObject = gameObject;

                    NetworkServer.SendToClient(conn.connectionId, NetMsgType.StringVariable, msg);
                } else if (VariableBaseType.Bool == type) {
                    BoolVariableNetMsg msg = new BoolVariableNetMsg(key, handler.GetBool(key));
                    msg.gameObject = gameObject;

                    NetworkServer.SendToClient(conn.connectionId, NetMsgType.BoolVariable, msg);
                } else if (VariableBaseType.Int == type) {
                    IntVariableNetMsg msg = new IntVariableNetMsg(key, handler.GetInt(key));
                    msg.gameObject = gameObject;

                    NetworkServer.SendToClient(conn.connectionId, NetMsgType.IntVariable, msg);
                } else if (VariableBaseType.Float == type) {
                    FloatVariableNetMsg msg = new FloatVariableNetMsg(key, handler.GetFloat(key));
                    msg.gameObject = gameObject;

                    NetworkServer.SendToClient(conn.connectionId, NetMsgType.FloatVariable, msg);
                } else if (VariableBaseType.Vector3 == type) {
                    Vector3VariableNetMsg msg = new Vector3VariableNetMsg(key, handler.GetVector3(key));
                    msg.gameObject = gameObject;

                    NetworkServer.SendToClient(conn.connectionId, NetMsgType.Vector3Variable, msg);
                }
            }
        }

        public override void Deserialize(NetworkReader reader) {
            base.Deserialize(reader);

            // Serialize writes the type through Convert.ToInt32. Because the enum declares Float
            // fifth, VariableBaseType.Float travels as 4.
            type = (VariableBaseType)reader.ReadInt32();
        }

        public override void Serialize(NetworkWriter writer) {
            base.Serialize(writer);

            writer.Write(System.Convert.ToInt32(type));
        }
    }

    ////////////
    // GET VARIABLE LIST
    ////////////
    [System.Serializable]
    public class GetVariableListNetMsg : BaseVariableNetMsg {
        /// <summary>
        /// Decides which typed list getter and element message Response uses. It is sent as an int
        /// after the base fields.
        /// </summary>
        public VariableBaseType type;

        public GetVariableListNetMsg() {

        }
        public GetVariableListNetMsg(string key, VariableBaseType type) {
            this.key = key;
            this.type = type;
        }

        /// <summary>
        /// Requires a handler that has lists. It sends one element message per entry to conn, each
        /// with its index and insert false, so the client gets the list as a series of element
        /// updates. An empty list sends nothing.
        /// </summary>
        public void Response(NetworkConnection conn) {
            VariableHandler handler = GetHandler();

            if (handler != null && handler.HasLists) {
                if (type == VariableBaseType.String) {
                    List<string> vars = handler.Lists.GetString(key);

                    for (int i = 0; i < vars.Count; i++) {
                        StringVariableListNetMsg msg = new StringVariableListNetMsg(key, i, vars[i], false);
                        msg.gameObject = gameObject;

                        NetworkServer.SendToClient(conn.connectionId, NetMsgType.StringVariableList, msg);
                    }
                } else if (VariableBaseType.Bool == type) {
                    List<bool> vars = handler.Lists.GetBool(key);

                    for (int i = 0; i < vars.Count; i++) {
                        BoolVariableListNetMsg msg = new BoolVariableListNetMsg(key, i, vars[i], false);
                        msg.gameObject = gameObject;

                        NetworkServer.SendToClient(conn.connectionId, NetMsgType.BoolVariableList, msg);
                    }
                } else if (VariableBaseType.Int == type) {
                    List<int> vars = handler.Lists.GetInt(key);

                    for (int i = 0; i < vars.Count; i++) {
                        IntVariableListNetMsg msg = new IntVariableListNetMsg(key, i, vars[i], false);
                        msg.gameObject = gameObject;

                        NetworkServer.SendToClient(conn.connectionId, NetMsgType.IntVariableList, msg);
                    }
                } else if (VariableBaseType.Float == type) {
                    List<float> vars = handler.Lists.GetFloat(key);

                    for (int i = 0; i < vars.Count; i++) {
                        FloatVariableListNetMsg msg = new FloatVariableListNetMsg(key, i, vars[i], false);
                        msg.gameObject = gameObject;

                        NetworkServer.SendToClient(conn.connectionId, NetMsgType.FloatVariableList, msg);
                    }
                } else if (VariableBaseType.Vector3 == type) {
                    List<Vector3> vars = handler.Lists.GetVector3(key);

                    for (int i = 0; i < vars.Count; i++) {
                        Vector3VariableListNetMsg msg = new Vector3VariableListNetMsg(key, i, vars[i], false);
                        msg.gameObject = gameObject;

                        NetworkServer.SendToClient(conn.connectionId, NetMsgType.Vector3VariableList, msg);
                    }
                }
            }
        }

        public override void Deserialize(NetworkReader reader) {
            base.Deserialize(reader);

            // Read after the base fields, mirroring Serialize. The cast accepts any int, including
            // one with no matching VariableBaseType member.
            type = (VariableBaseType)reader.ReadInt32();
        }

        public override void Serialize(NetworkWriter writer) {
            base.Serialize(writer);

            writer.Write(System.Convert.ToInt32(type));
        }
    }
}
