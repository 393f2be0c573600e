/*
 * Schematic node that spawns the player at a position, a spawn point or one or more target
 * objects. Without networking, the player handler spawns or instantiates the player right away and
 * the node finishes immediately. In network mode, the node works out position, rotation and scale
 * from the player prefab and the target, then sends a spawn request. It finishes only when the
 * registered callback reports back, or at once if no prefab or target is found. The schematic
 * field carries the running schematic from Execute to that callback.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;

using Makinom.Schematics;
using Makinom.Behaviours;

namespace Makinom.Schematics.Nodes
{
    [NodeInfo("Game/Player")]
    [EditorHelp("Spawn Player", "Spawns the player.", "")]
    public class SpawnPlayerNode : BaseSchematicNode
    {
        /// <summary>
        /// This position is used only when targetType is Position.
        /// </summary>
        [EditorInfo(titleLabel = "Position", separator = true)]
        [EditorLayout("targetType", SpawnTarget.Position, autoInit = true)]
        public SchematicVector3 position;

        /// <summary>
        /// Rotation is read only when setRotation is on, both when spawning at a position and in
        /// GetNodeDetails.
        /// </summary>
        [EditorInfo(titleLabel = "Rotation", separator = true)]
        [EditorLayout("setRotation", true, autoInit = true, endCheckGroup = true)]
        public SchematicVector3 rotation;

        /// <summary>
        /// Scale is read only when setScale is on. Otherwise the prefab's local scale is used in
        /// network mode and Vector3.one locally.
        /// </summary>
        [EditorInfo(titleLabel = "Scale", separator = true)]
        [EditorLayout("setScale", true, autoInit = true, endGroups = 2, endCheckGroup = true)]
        public SchematicVector3 scale;

        /// <summary>
        /// Holds the schematic waiting on a network spawn. It is set in Execute and cleared by
        /// SpawnNotificationCallback once that finishes the node.
        /// </summary>
        private Schematic schematic = null;

        [EditorHelp("Network Spawn", "Spawn the player on the server and all clients.\nWhen spawning in the network, the prefab must be registered and have a 'NetworkIdentity' component attached at its root.", "")]
        public bool networkSpawn = false;

        [EditorHelp("Target Type", "Select the target used to spawn the player:\n- Object: A game object (e.g. an actor) is used.\n- Spawn Point: A spawn point is used.\n.- Position: A defined position is used.", "")]
        public SpawnTarget targetType = SpawnTarget.Object;

        /// <summary>
        /// In network mode the ID is looked up with SpawnPoint.GetSpawnPoint. Locally it is passed
        /// to the player's Spawn.
        /// </summary>
        [EditorHelp("Spawn Point ID", "The ID of the spawn point the player will be spawned at.\nThere must be a game object with a 'Spawn Point' component with the defined ID in the scene when the schematic is executed.", "")]
        [EditorLayout("targetType", SpawnTarget.SpawnPoint, endCheckGroup = true)]
        public int spawnID = 0;

        [EditorHelp("Set Rotation", "Set the rotation of the player.", "")]
        [EditorInfo(separator = true)]
        public bool setRotation = false;
        [EditorHelp("Set Scale", "Set the scale of the player.", "")]
        [EditorInfo(separator = true)]
        public bool setScale = false;

        [EditorInfo( titleLabel = "Target Object", separator = true, label = "When using all spawned instances of a prefab (ID: -1), the player will be spawned at the first found prefab.")]
        [EditorLayout("targetType", SpawnTarget.Object)]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        /// <summary>
        /// In network mode the center supplies both position and rotation. Locally only the new
        /// instance's position is set, and the mount and place settings are skipped.
        /// </summary>
        [EditorHelp("Use Center", "The player will spawn at the center of all target objects.\nIf disabled, the player will be spawned at the first target object.", "")]
        public bool useCenter = false;
        
        [EditorLayout("useCenter", false, autoInit = true)]
        public MountSettings place = new MountSettings();
        /// <summary>
        /// Decides whether the mount or the place method of place is used for the first non-null
        /// target.
        /// </summary>
        [EditorHelp("Mount", "The player will be mounted on the object it spawns at.\nIf disabled, the player will only be set to the object's position.", "")]
        [EditorLayout(endGroups = 2, endCheckGroup = true)]
        public bool mount = false;

        //*****

        public override void SetData(DataObject data)
        {
            // After base data loads, a stored useObject entry replaces the selection, but only if
            // the loaded targetType is Object. This is why base.SetData must run first.
            base.SetData(data);
            if (data.Contains<DataObject>("useObject") && targetType == SpawnTarget.Object)
            {
                usedObject = new SchematicObjectSelection();
                usedObject.SetData(data.GetFile("useObject"));
            }
        }

        public override void Execute(Schematic schematic)
        {
            if (networkSpawn && Maki.Networking.CanClientSend)
            {
                // Without a player prefab nothing can be spawned, so the node finishes at once.
                GameObject toClone = Maki.Game.Player.GetPrefab();

                if (toClone != null)
                {
                    // Stored before sending, because the callback registered in SendNetworkMessage
                    // needs it to finish the node later.
                    this.schematic = schematic;

                    if (SpawnTarget.Position == targetType)
                    {
                        // Rotation and scale fall back to the prefab's own euler angles and local
                        // scale when not set. The setScale flag is forwarded as is.
                        SendNetworkMessage(toClone, position.GetValue(schematic),
                            (setRotation ? rotation.GetValue(schematic) : toClone.transform.eulerAngles),
                            setScale, (setScale ? scale.GetValue(schematic) : toClone.transform.localScale));
                    }
                    else if (SpawnTarget.SpawnPoint == targetType)
                    {
                        SpawnPoint s = SpawnPoint.GetSpawnPoint(spawnID);

                        if (s != null)
                        {
                            // Position starts at zero, and rotation and scale start at the
                            // prefab's values; GetVector3s may overwrite any of them by reference.
                            Vector3 
                                pos = Vector3.zero, 
                                rot = toClone.transform.eulerAngles, 
                                sc = toClone.transform.localScale;

                            s.GetVector3s(ref pos, ref rot, ref sc);

                            // Scale is always flagged as set here, carrying either the spawn
                            // point's value or the prefab's.
                            SendNetworkMessage(toClone, pos, rot, true, sc);
                        }
                        else
                        {
                            // If no spawn point has this ID, no message is sent and the node
                            // continues.
                            schematic.NodeFinished(next);
                        }
                    }
                    else
                    {
                        Vector3 pos = Vector3.zero, rot = toClone.transform.eulerAngles, sc = toClone.transform.localScale;
                        bool found = false;
                        // For the Object target, found stays false if the list is empty or every
                        // entry is null, unless center mode is used.
                        List<GameObject> objs = usedObject.GetObjects(schematic);

                        if (useCenter)
                        {
                            // Center mode counts as found even for an empty list.
                            found = true;

                            TransformHelper.GetCenterPosRot(objs, ref pos, ref rot);
                        }
                        else
                        {
                            for (int i = 0; i < objs.Count; i++)
                            {
                                // Null entries are skipped: with [null, A, B] only A is used, and
                                // the loop stops there.
                                if (objs[i] != null)
                                {
                                    found = true;

                                    if (mount)
                                    {
                                        place.GetMountTo(objs[i].transform, ref pos, ref rot);
                                    }
                                    else
                                    {
                                        place.GetPlace(objs[i].transform, ref pos, ref rot);
                                    }

                                    break;
                                }
                            }
                        }

                        // The list goes back to the pool before the message is sent and is not
                        // touched afterwards.
                        Maki.Pooling.GameObjectLists.Add(objs);

                        if (found)
                        {
                            // The scale sent is the prefab's own local scale.
                            SendNetworkMessage(toClone, pos, rot, true, sc);
                        }
                        else
                        {
                            schematic.NodeFinished(next);
                        }
                    }
                }
                else
                {
                    schematic.NodeFinished(next);
                }
            }
            else
            {
                // Local spawning finishes the node right after each call, without waiting for
                // anything.
                if (SpawnTarget.Position == targetType)
                {
                    // Without setRotation the rotation is zero, and without setScale the scale is
                    // one. The two flags tell Spawn whether to apply them.
                    Maki.Game.Player.Spawn(
                        position.GetValue(schematic), setRotation, 
                        (setRotation ? rotation.GetValue(schematic) : Vector3.zero), 
                        setScale, (setScale ? scale.GetValue(schematic) : Vector3.one));

                    schematic.NodeFinished(next);
                }
                else if (SpawnTarget.SpawnPoint == targetType)
                {
                    // Spawns at the spawn point with this ID, with a zero vector as the second
                    // argument.
                    Maki.Game.Player.Spawn(spawnID, Vector3.zero);

                    schematic.NodeFinished(next);
                }
                else
                {
                    // If no instance is created, no targets are looked up, but the node still
                    // finishes.
                    GameObject obj = Maki.Game.Player.CreatePrefabInstance();

                    if (obj != null)
                    {
                        List<GameObject> objs = usedObject.GetObjects(schematic);

                        if (useCenter)
                        {
                            // Only the position moves to the targets' center; the rotation stays
                            // as created.
                            obj.transform.position = TransformHelper.GetCenterPosition(objs);
                        }
                        else 
                        {
                            for (int i = 0; i < objs.Count; i++)
                            {
                                if (objs[i] != null)
                                {
                                    if (mount)
                                    {
                                        // When mount is on, the instance is mounted on the target
                                        // using place's settings. Otherwise it is placed at the
                                        // target. Only the first non-null target is used.
                                        place.MountTo(objs[i].transform, obj.transform);
                                    }
                                    else
                                    {
                                        place.Place(objs[i].transform, obj.transform);
                                    }

                                    break;
                                }
                            }
                        }

                        // Returns the target list to the pool once the instance has been
                        // positioned.
                        Maki.Pooling.GameObjectLists.Add(objs);
                    }

                    schematic.NodeFinished(next);
                }
            }
        }

        /// <summary>
        /// Ensures a local player with controller ID 0 exists, then builds a spawn message from the
        /// prefab and transform values. It registers SpawnNotificationCallback for the reply and
        /// sends the message. The node is finished by that callback, not here.
        /// </summary>
        private void SendNetworkMessage(GameObject prefab, Vector3 pos, Vector3 rot, bool setScale, Vector3 sc)
        {
            if (ClientScene.localPlayers.Count == 0)
            {
                ClientScene.AddPlayer((short)0);
            }

            Networking.SpawnPlayerNetMsg msg = new Networking.SpawnPlayerNetMsg();
            msg.Init(prefab, pos, rot, setScale, sc, true);
            // The returned callback ID links the reply for this spawn to this node's callback.
            msg.spawnCallbackID = Maki.Networking.ClientCallback.RegisterGameObject(SpawnNotificationCallback);

            Maki.Networking.Client.Send(Networking.NetMsgType.SpawnPlayer, msg);
        }

        /// <summary>
        /// A non-null spawned object becomes the player, without destroying or copying anything.
        /// The stored schematic, if any, is finished and then cleared, so a repeated call can't
        /// finish it twice.
        /// </summary>
        public void SpawnNotificationCallback(GameObject gameObject)
        {
            if (gameObject != null)
            {
                Maki.Game.Player.SetPlayer(gameObject, false, false, false, false);
            }

            if (schematic != null)
            {
                schematic.NodeFinished(next);
                schematic = null;
            }
        }

        /// <summary>
        /// Builds the editor summary for each target type. For example, a network spawn at spawn
        /// point 3 gives "Network Spawn ID 3".
        /// </summary>
        public override string GetNodeDetails()
        {
            if (SpawnTarget.SpawnPoint == targetType)
            {
                return (networkSpawn ? "Network " : "") + "Spawn ID " + spawnID;
            }
            else if (SpawnTarget.Position == targetType)
            {
                return
                    (networkSpawn ? "Network " : "") + position.ToString() +
                    (setRotation ? ", " + rotation.ToString() : "") +
                    (setScale ? ", " + scale.ToString() : "");
            }
            else if (targetType == SpawnTarget.Object)
            {
                return (networkSpawn ? "Network " : "") + usedObject.ToString() + (mount ? " (mount)" : "");
            }

            // Reached only for a target type other than the three handled above.
            return (networkSpawn ? "Network " : "");
        }

        public override Color EditorColor { get { return Maki.EditorSettings.gameNodeColor; } }
    }
}
