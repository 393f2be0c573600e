/*
 * Schematic node that synchronizes game states between client and server. A client that can send
 * either requests states with a GetGameStateNetMsg or pushes its own states as one
 * GameStateChangedNetMsg each. In both cases it registers SyncCallback, so the schematic waits for
 * the server's reply. A running server without that client path sends the current states to all
 * clients and continues at once. The schematic stored in a field is what SyncCallback later
 * continues.
 */
using UnityEngine;
using System.Collections.Generic;
using Makinom;
using Makinom.Schematics;
using Makinom.UI;
using System.Text;

using Makinom.Networking;

using UnityEngine.Networking;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Synchronize Game States", "Synchronize the game states.\nEither gets game states from the server or sends them from the client to the server (updating other clients).\nThis node waits for the server's response when getting the game state(s) from the server or sending the local states to the server. When used on the server (without a local client), the server's game state(s) will be sent to all clients (doesn't wait for responses).\nIt's not guaranteed that the game state(s) are synchronized in the next node(s).")]
	[NodeInfo("Networking/Synchronize", "Game/Game")]
	public class SynchronizeGameStatesNode : BaseSchematicNode
	{
		/// <summary>
		/// Set only when a callback is registered, and read by SyncCallback to continue the waiting
		/// schematic.
		/// </summary>
		private Schematic schematic;
		/// <summary>
		/// Reused buffer for the To Server messages, cleared after sending.
		/// </summary>
		private List<GameStateChangedNetMsg> msgList;
		
		[EditorHelp("Route", "Select the route the game state(s) will be synchronized:\n- From Server: Get the game state(s) from the server and waits for the response. When used on the server (without a local client), sends the game state(s) to all clients and continues without waiting.\n- To Server: Send the game state(s) of the client to the server (updating all other clients) and waits for the response. When used on the server (without a local client), sends the game state(s) to all clients and continues without waiting.")]
		public NetworkSendRoute route = NetworkSendRoute.FromServer;
		
		[EditorHelp("All Game States", "Synchronize all game states.")]
		public bool all = false;

		[EditorHelp("Game State", "Select the game state that will be synchronized.\nOnly game states with 'Network Synchronize' enabled can be synchronized.")]
		[EditorInfo(DataType.GameState)]
		[EditorArray(false, "Add Game State", "Adds a game state that will be synchronized.", "", "Remove", "Removes this game state.", "", isHorizontal=true)]
		[EditorLayout("all", false, endCheckGroup=true)]
		public int[] gameStateID = new int[0];
		
		public SynchronizeGameStatesNode()
		{
		
		}

		public override void Execute(Schematic schematic)
		{
			// Stays true unless a callback was registered. In that case SyncCallback finishes the
			// node instead of Execute.
			bool doEmpty = true;
			
			if(Maki.Networking.CanClientSend)
			{
				if(route == NetworkSendRoute.FromServer)
				{
					GetGameStateNetMsg msg = GetMessage();
					if(msg != null)
					{
						doEmpty = false;
						this.schematic = schematic;
						msg.callbackID = Maki.Networking.ClientCallback.Register(SyncCallback);
						Maki.Networking.Client.Send(NetMsgType.GetGameState, msg);
					}
				}
				else if(NetworkSendRoute.ToServer == route)
				{
					ArrayHelper.GetBlank(ref this.msgList);
					// With all set, each index from 0 to GameStates.Count-1 is passed to Get as
					// the ID. Otherwise the selected IDs are used.
					for(int i=0; i<(all ? Maki.GameStates.Count : gameStateID.Length); i++)
					{
						GameState gameState = Maki.GameStates.Get(all ? i : gameStateID[i]);
						// States without networkSynchronize are skipped. If none remain, nothing
						// is sent, no callback is registered and the node continues immediately.
						if(gameState.networkSynchronize)
						{
							msgList.Add(new GameStateChangedNetMsg(gameState.RealID, gameState.IsActive));
						}
					}
					for(int i=0; i<msgList.Count; i++)
					{
						// Only the last message carries a callback ID, so one reply ends the wait.
						// Example: three synchronized states send three messages and register one
						// callback, on the third.
						if(i == msgList.Count-1)
						{
							doEmpty = false;
							this.schematic = schematic;
							msgList[i].callbackID = Maki.Networking.ClientCallback.Register(SyncCallback);
						}
						Maki.Networking.Client.Send(NetMsgType.GameStateChanged, msgList[i]);
					}
					msgList.Clear();
				}
			}
			else if(NetworkServer.active)
			{
				GetGameStateNetMsg msg = GetMessage();
				if(msg != null)
				{
					// The server builds the reply itself with GetResponse and broadcasts it under
					// GameStateSync without waiting.
					NetworkServer.SendToAll(NetMsgType.GameStateSync, msg.GetResponse());
				}
			}
			
			if(doEmpty)
			{
				schematic.NodeFinished(next);
			}
		}
		
		/// <summary>
		/// Returns a request for all states when all is set. Otherwise the request lists only the
		/// selected IDs whose state has networkSynchronize. Returns null when none qualify, for
		/// example with an empty selection, and Execute then continues without sending.
		/// </summary>
		private GetGameStateNetMsg GetMessage()
		{
			if(all)
			{
				GetGameStateNetMsg msg = new GetGameStateNetMsg();
				msg.all = true;
				return msg;
			}
			else
			{
				List<int> states = new List<int>();
				for(int i=0; i<gameStateID.Length; i++)
				{
					GameState gameState = Maki.GameStates.Get(gameStateID[i]);
					if(gameState.networkSynchronize)
					{
						states.Add(gameStateID[i]);
					}
				}
				if(states.Count > 0)
				{
					return new GetGameStateNetMsg(states);
				}
			}
			return null;
		}
		
		public void SyncCallback()
		{
			// Does nothing when no schematic was stored.
			if(schematic != null)
			{
				schematic.NodeFinished(next);
			}
		}
		
		public override string GetNodeDetails()
		{
			if(all)
			{
				return route.ToString() + ": All";
			}
			else
			{
				StringBuilder msg = new StringBuilder(route.ToString());
				msg.Append(": ");
				// Selected states are joined by ", " after the route name.
				for(int i=0; i<gameStateID.Length; i++)
				{
					if(i>0)
					{
						msg.Append(", ");
					}
					msg.Append(Maki.GameStates.GetName(gameStateID[i]));
				}
				return msg.ToString();
			}
		}
		
		public override Color EditorColor
		{
			get{ return Maki.EditorSettings.functionNodeColor; }
		}
	}
}
