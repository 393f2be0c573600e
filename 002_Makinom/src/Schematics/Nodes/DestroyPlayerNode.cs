/*
 * Schematic node that destroys the current player game object and then continues. When network
 * destroy is on and the client can send, it asks the network to destroy the object; otherwise it
 * destroys the object locally.
 */
using UnityEngine;
using UnityEngine.Networking;

using Makinom.Schematics;

namespace Makinom.Schematics.Nodes
{
    [NodeInfo("Game/Player")]
    [EditorHelp("Destroy Player", "Destroys the player's game object.", "")]
    public class DestroyPlayerNode : BaseSchematicNode
    {
        [EditorHelp("Network Destroy", "Destroy the game object on the server and all clients.\nThe game object must have a 'NetworkIdentity' component attached and must have been spawned by the server.", "")]
        public bool networkDestroy = false;

        //*****

        public override void Execute(Schematic schematic)
        {
            // With no player object nothing is destroyed, but the node still finishes.
            if (Maki.Game.Player.GameObject != null)
            {
                if (networkDestroy && Maki.Networking.CanClientSend)
                {
                    // When exactly one local player is registered, controller ID 0 is removed from
                    // the client scene before the destroy message goes out.
                    if (ClientScene.localPlayers.Count == 1)
                    {
                        ClientScene.RemovePlayer((short)0);
                    }

                    Maki.Networking.Client.Send(Makinom.Networking.NetMsgType.DestroyGameObject,
                        new Networking.DestroyGameObjectNetMsg(Maki.Game.Player.GameObject, -1));
                }
                else
                {
                    // Local destruction is used when network destroy is off or when the client
                    // can't send.
                    UnityWrapper.Destroy(Maki.Game.Player.GameObject);
                }
            }

            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return (networkDestroy ? "Network" : "");
        }

        public override Color EditorColor { get { return Maki.EditorSettings.gameNodeColor; } }
    }
}
