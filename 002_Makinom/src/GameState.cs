/*
 * A game state: a named flag (e.g. "Game Paused", "In Control") that schematics and conditions
 * check and change. It starts with its initial state and follows the game's state changes on its
 * own: a change listed in autoActivate makes it active, one in autoInactivate inactive. A change
 * made through IsActive is sent to the network when the state and the networking settings
 * synchronize it; changes received from the network use SetStateNoNotify.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using Makinom.Networking;

namespace Makinom
{
	public class GameState : BaseIndexData
	{
		[EditorHelp("Name", "The name of this game state.", "")]
		[EditorInfo("Base Settings", "Set the name and initial state of this game state.", "", expandWidth = true)]
		public string name = "";

		[EditorHelp("Initial State", "The game state is active when Makinom starts.\nIf disabled, it's inactive.", "")]
		public bool initialState = false;

		[EditorHelp("Network Synchronize", "Changes to this game state are synchronized with the server and all clients.\nOnly used if 'Change Sync Game States' is enabled in the networking settings.", "")]
		[EditorInfo(endFoldout = true)]
		public bool networkSynchronize = false;

		[EditorHelp("Auto Activate", "The game state becomes active when one of these changes happens.", "")]
		[EditorInfo("Auto Activate", "The game state becomes active on these changes of the game's state.", "", endFoldout = true)]
		[EditorArray(true, "Add Change", "Adds a change that activates the game state.", "", "Remove", "Removes this change.", "")]
		public GameStateChangeType[] autoActivate = new GameStateChangeType[0];

		[EditorHelp("Auto Inactivate", "The game state becomes inactive when one of these changes happens.", "")]
		[EditorInfo("Auto Inactivate", "The game state becomes inactive on these changes of the game's state.", "", endFoldout = true)]
		[EditorArray(true, "Add Change", "Adds a change that inactivates the game state.", "", "Remove", "Removes this change.", "")]
		public GameStateChangeType[] autoInactivate = new GameStateChangeType[0];

		// in-game
		private bool isActive = false;

		public GameState()
		{
		}

		public GameState(string name)
		{
			this.name = name;
		}

		public GameState(string name, bool initialState, GameStateChangeType[] autoActivate, GameStateChangeType[] autoInactivate)
		{
			this.name = name;
			this.initialState = initialState;
			this.autoActivate = autoActivate;
			this.autoInactivate = autoInactivate;
		}

		public override string Name
		{
			get { return this.name; }
		}

		/// <summary>
		/// Whether the game state is active. Setting a new value sends it to the network when the
		/// state is synchronized.
		/// </summary>
		public bool IsActive
		{
			get { return this.isActive; }
			set
			{
				if(this.isActive != value)
				{
					this.isActive = value;
					this.SendChange();
				}
			}
		}

		/// <summary>
		/// Sets the state without sending it to the network (used for received changes).
		/// </summary>
		public void SetStateNoNotify(bool active)
		{
			this.isActive = active;
		}

		/// <summary>
		/// Sets the state to its initial state (when Makinom starts).
		/// </summary>
		public void SetInitialState()
		{
			this.isActive = this.initialState;
		}

		/// <summary>
		/// Activates or inactivates the state if the change is listed in autoActivate or
		/// autoInactivate. Each game follows its own changes, so they aren't sent to the network.
		/// </summary>
		public void StateChangeEvent(GameStateChangeType type)
		{
			if(this.autoActivate != null && Array.IndexOf(this.autoActivate, type) >= 0)
			{
				this.isActive = true;
			}
			else if(this.autoInactivate != null && Array.IndexOf(this.autoInactivate, type) >= 0)
			{
				this.isActive = false;
			}
		}

		/// <summary>
		/// A client sends the change to the server (which passes it on to the other clients), a
		/// server sends it to all clients.
		/// </summary>
		private void SendChange()
		{
			if(this.networkSynchronize && Maki.Initialized && Maki.Networking.syncChangeGameStates)
			{
				GameStateChangedNetMsg msg = new GameStateChangedNetMsg(this.RealID, this.isActive);
				if(Maki.Networking.CanClientSend)
				{
					Maki.Networking.Client.Send(NetMsgType.GameStateChanged, msg);
				}
				else if(NetworkServer.active)
				{
					NetworkServer.SendToAll(NetMsgType.GameStateChanged, msg);
				}
			}
		}
	}
}
