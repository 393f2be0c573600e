/*
 * Schematic node that makes a selected game object the player. Locally it passes the destroy-old
 * and copy position, rotation and scale options straight to the player handler. In network mode it
 * sends those options with the new and current player in a message, then sets the player locally
 * without them. SetData also reads an older stored key into the object selection.
 */
using UnityEngine;
using UnityEngine.Networking;

using Makinom.Schematics;
using Makinom.Networking;

namespace Makinom.Schematics.Nodes
{
    [NodeInfo("Game/Player")]
    [EditorHelp("Set Player", "Sets a game object to be the new player.", "")]
    public class SetPlayerNode : BaseSchematicNode
    {
        [EditorHelp("Network Set", "Sets the game object as player for this client in the network environment.\nThe game object must have a 'NetworkIdentity' component attached and must have been spawned by the server.", "")]
        public bool networkSet = false;

        [EditorHelp("Destroy Old Player", "Destroy the current player game object.", "")]
        [EditorInfo(separator = true)]
        public bool destroyOld = false;

        [EditorHelp("Use Position", "Use the position of the current player game object.", "")]
        public bool usePosition = false;

        [EditorHelp("Use Rotation", "Use the rotation of the current player game object.", "")]
        public bool useRotation = false;

        [EditorHelp("Use Scale", "Use the scale of the current player game object.", "")]
        public bool useScale = false;

        [EditorInfo(titleLabel = "Player Object", separator = true)]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        //*****

        public override void SetData(DataObject data)
        {
            base.SetData(data);
            // Data stored under playerObject, when present, loads into the object selection after
            // the base data.
            if (data.Contains<DataObject>("playerObject"))
            {
                usedObject.SetData(data.GetFile("playerObject"));
            }
        }

        public override void Execute(Schematic schematic)
        {
            GameObject player = usedObject.GetObject(schematic);

            if (networkSet && Maki.Networking.CanClientSend)
            {
                // Selecting the object that already is the player sends nothing and changes
                // nothing; the node still finishes.
                if (player != Maki.Game.Player.GameObject)
                {
                    // A local player with controller ID 0 is registered if the client scene has
                    // none yet.
                    if (ClientScene.localPlayers.Count == 0)
                    {
                        ClientScene.AddPlayer((short)0);
                    }

                    // The message carries both the new object and the current player, so it must
                    // be built before the local player is replaced below.
                    SetPlayerNetMsg msg = new SetPlayerNetMsg(player, Maki.Game.Player.GameObject);
                    msg.destroyOld = destroyOld;
                    msg.usePosition = usePosition;
                    msg.useRotation = useRotation;
                    msg.useScale = useScale;

                    Maki.Networking.Client.Send(Networking.NetMsgType.SetPlayer, msg);

                    // All four options are false here because they travel only in the message.
                    Maki.Game.Player.SetPlayer(player, false, false, false, false);
                }
            }
            else
            {
                // Without networking, or when the client can't send, the options are applied
                // directly by the player handler.
                Maki.Game.Player.SetPlayer(player, destroyOld, usePosition, useRotation, useScale);
            }

            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return (networkSet ? "Network " : "") + usedObject.ToString();
        }

        public override Color EditorColor { get { return Maki.EditorSettings.gameNodeColor; } }
    }
}
