/*
 * Switches a selection of game objects on or off, one at a time, optionally with a delay between
 * them and over the network. Execute fetches the objects, resets the index, reads the delay once
 * and handles the first object through Continue. Continue processes one object and then either
 * schedules itself after the delay, calls itself at once, or finishes. The list, the index and the
 * delay are node-instance state shared between Execute and later Continue calls. waitBetween
 * decides whether the flow advances right after the first object or only after the last one.
 */
using System;
using System.Collections.Generic;
using Makinom.Networking;
using UnityEngine;
using UnityEngine.Networking;

namespace Makinom.Schematics.Nodes
{
    /// <summary>
    /// Sets an object active or inactive.
    /// </summary>
    [EditorHelp("Activate Object", "Sets a game object active (enabled) or inactive (disabled).", "")]
    [NodeInfo("Game Object/Game Object")]
    public class ActivateObjectNode : BaseSchematicNode
    {
        #region Inspector Variables

        /// <summary>
        /// If set, the object will be activate/inactivate on all clients using the network.
        /// </summary>
        [EditorHelp("Network Activate", "Activate/inactivate the game object on the server and all clients.\nThe game object must have a 'NetworkIdentity' component attached and must have been spawned by the server.", "")]
        public bool networkActivate = false;
        /// <summary>
        /// Whether the game object will be activated or deactivated.
        /// </summary>
        [EditorHelp("Set Active", "If enabled, the game object will be set activate.\nIf disabled, the game object will be deactivated.", "")]
        public bool setActive = false;

        /// <summary>
        /// The object(s) to set activated/deactivated.
        /// </summary>
        [EditorInfo(separator=true)]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        /// <summary>
        /// Optional time to wait between activating two objects.
        /// </summary>
        [EditorHelp("Time Between (s)", "The time in seconds between activating two objects.\nOnly used if greater than 0 and more than one object will be used.", "")]
        public SchematicFloat timeBetweenValue = new SchematicFloat();
        /// <summary>
        /// If wait between is used, the schematic waits until the time between value passed before advancing the next node.
        /// </summary>
        [EditorHelp("Wait Between", "Wait for all objects to activate before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
        public bool waitBetween = true;

        #endregion

        /// <summary>
        /// Holds the objects of the run in progress and is null when no run is active. Every path
        /// that ends a run returns it to the pool.
        /// </summary>
        private List<GameObject> list;
        private int index = 0;

        /// <summary>
        /// Evaluated once per Execute, so every gap within one run uses the same delay.
        /// </summary>
        private float tmpTimeBetween = 0;

        /// <inheritdoc />
        public override void SetData(DataObject data)
        {
            // The base load runs first, so the legacy keys below can replace the loaded values.
            base.SetData(data);

            // Older data stored a plain number here. It is wrapped in a new SchematicFloat that
            // replaces the configured one.
            if (data.Contains<float>("timeBetween"))
            {
                float tmp = 0;
                data.Get<float>("timeBetween", ref tmp);
                timeBetweenValue = new SchematicFloat(tmp);
            }
            
            // Older data kept the object selection under "onObject".
            if (data.Contains<DataObject>("onObject"))
                usedObject.SetData(data.GetFile("onObject"));
        }

        /// <summary>
        /// Executes the node.
        /// </summary>
        /// <param name="schematic">Schematic</param>
        public override void Execute(Schematic schematic)
        {
            // Pooling
            if (list != null) Maki.Pooling.GameObjectLists.Add(list);
            
            // Retrieve
            list = usedObject.GetObjects(schematic);
            // Each run starts from the first object, even if an earlier run was cut short.
            index = 0;

            // With an empty selection, the list is pooled and the flow advances at once, whatever
            // waitBetween says.
            if (list.Count > 0)
            {
                // Prepare
                tmpTimeBetween = timeBetweenValue.GetValue(schematic);
                
                // First one
                Continue(schematic);
                
                // If we don't wait for the activation, continue directly
                if (!waitBetween)
                    schematic.NodeFinished(next);
            }
            else
            {
                // Pooling
                Maki.Pooling.GameObjectLists.Add(list);
                // Cleared so the next Execute does not add the same list to the pool a second
                // time.
                list = null;
                
                schematic.NodeFinished(next);
            }
        }

        /// <inheritdoc />
        public override void Continue(Schematic schematic)
        {
            // Activate/Deactive
            if (list[index] != null)
            {
                // Null entries are skipped but still advance the index. If the client can send,
                // only a message is sent and nothing changes locally here. The server branch runs
                // only when the client cannot send.
                if (networkActivate && Maki.Networking.CanClientSend)
                {
                    // Use network
                    Maki.Networking.Client.Send(NetMsgType.ActivateGameObject, new ActivateGameObjectNetMsg(list[index], setActive));
                }
                else if (networkActivate && NetworkServer.active)
                {
                    // Act on the server then tell clients
                    list[index].SetActive(setActive);
                    // The server applies the change itself before telling all clients.
                    NetworkServer.SendToAll(NetMsgType.ActivateGameObject, new ActivateGameObjectNetMsg(list[index], setActive));
                }
                else
                {
                    // Without networkActivate, or with no client or server active, the change is
                    // purely local.
                    list[index].SetActive(setActive);
                }
            }
            
            // Advance index
            index++;
            
            // Continue with next or end
            if (index < list.Count)
            {
                // With a delay of 0.5 and three objects, the first switches at once, the second
                // after 0.5 s and the third after 1 s. With a delay of zero or less, the whole
                // list is handled in one chain of recursive calls, one call per object.
                if (tmpTimeBetween > 0)
                    schematic.StartContinue(tmpTimeBetween, this);
                else
                    Continue(schematic);
            }
            else
            {
                // Pooling
                Maki.Pooling.GameObjectLists.Add(list);
                list = null;
                // Reset so a later Continue or Execute does not start from a stale position.
                index = 0;
                
                // Without waitBetween, Execute has already advanced the flow, so calling
                // NodeFinished here would advance it twice.
                if (waitBetween)
                    schematic.NodeFinished(next);
            }
        }

        /// <inheritdoc />
        public override string GetNodeDetails()
        {
            // The text shows the selection, whether the change goes over the network, and the
            // direction of the switch.
            return usedObject + ": " + (networkActivate ? "Network " : "") + (setActive ? "Activate" : "Deactivate");
        }

        /// <inheritdoc />
        public override Color EditorColor
        {
            get { return Maki.EditorSettings.gameObjectNodeColor; }
        }
    }
}
