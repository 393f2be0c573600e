/*
 * Hooks Unity's UNET NetworkManager callbacks into Makinom. Each override runs the base behaviour
 * first where it calls it, does any framework bookkeeping, and then forwards the event to
 * Maki.Networking.Machines. Server start registers the server handlers and, if the flag is set,
 * starts global variable sync. Client stop unregisters the client handlers and prefabs, clears
 * pending client callbacks and may stop that sync. A new server connection first gets the start-up
 * game state and global variable messages, and only then are the machines told about it.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace Makinom.Networking
{
	/// <summary>
	/// An empty menu path keeps this component out of Unity's Add Component menu.
	/// </summary>
	[AddComponentMenu("")]
	public class MakinomNetworkManager : NetworkManager
	{
		// Client
		public override void OnClientConnect( NetworkConnection conn )
		{
			base.OnClientConnect( conn );
			Maki.Networking.Machines.OnClientConnect( conn );
		}

		public override void OnClientDisconnect( NetworkConnection conn )
		{
			base.OnClientDisconnect( conn );
			// Pending client callbacks are cleared before the machines hear of the disconnect.
			Maki.Networking.ClientCallback.Clear();
			Maki.Networking.Machines.OnClientDisconnect( conn );
		}

		public override void OnClientError( NetworkConnection conn, int errorCode )
		{
			base.OnClientError( conn, errorCode );
			Maki.Networking.Machines.OnClientError( conn, errorCode );
		}

		public override void OnClientNotReady( NetworkConnection conn )
		{
			base.OnClientNotReady( conn );
			Maki.Networking.Machines.OnClientNotReady( conn );
		}

		public override void OnClientSceneChanged( NetworkConnection conn )
		{
			base.OnClientSceneChanged( conn );
			Maki.Networking.Machines.OnClientSceneChanged();
		}

		// Server
		public override void OnServerAddPlayer( NetworkConnection conn, short playerControllerId )
		{
			// The base method is not called, so adding a player for the connection is left to the
			// machines alone.
			Maki.Networking.Machines.OnServerAddPlayer( conn, playerControllerId );
		}

		public override void OnServerConnect( NetworkConnection conn )
		{
			base.OnServerConnect( conn );

			// Start-up sync goes to this connection only, and is queued before the machines see
			// the connection.
			if( Maki.Networking.syncStartGameStates )
			{
				NetworkServer.SendToClient( conn.connectionId, NetMsgType.GameStateSync, new GameStateSyncNetMsg() );
			}
			if( Maki.Networking.syncStartGlobalVariables )
			{
				// Each entry pairs a message type with its message, and each entry is sent to the
				// new client as its own message.
				var netSync = Maki.Game.Variables.GetNetworkSync();
				for( int i = 0; i < netSync.Count; i++ )
				{
					NetworkServer.SendToClient( conn.connectionId, netSync[i].Key, netSync[i].Value );
				}
			}
			
			Maki.Networking.Machines.OnServerConnect( conn );
		}

		public override void OnServerDisconnect( NetworkConnection conn )
		{
			base.OnServerDisconnect( conn );
			Maki.Networking.Machines.OnServerDisconnect( conn );
		}

		public override void OnServerError( NetworkConnection conn, int errorCode )
		{
			base.OnServerError( conn, errorCode );
			Maki.Networking.Machines.OnServerError( conn, errorCode );
		}

		public override void OnServerReady( NetworkConnection conn )
		{
			base.OnServerReady( conn );
			Maki.Networking.Machines.OnServerReady( conn );
		}

		public override void OnServerRemovePlayer( NetworkConnection conn, PlayerController player )
		{
			// As with adding, the base method is skipped, so removing a player is handled only by
			// the machines.
			Maki.Networking.Machines.OnServerRemovePlayer( conn, player );
		}

		public override void OnServerSceneChanged( string sceneName )
		{
			base.OnServerSceneChanged( sceneName );
			Maki.Networking.Machines.OnServerSceneChanged();
		}

		public override void OnStartClient( NetworkClient client )
		{
			base.OnStartClient( client );
			// The client is stored before the machines are notified, so machine code can already
			// reach it through Maki.Networking.Client.
			Maki.Networking.Client = client;

			Maki.Networking.Machines.OnStartClient( client );
		}

		public override void OnStartServer()
		{
			base.OnStartServer();
			Maki.Networking.RegisterServerHandlers();
			if( Maki.Networking.syncChangeGlobalVariables )
			{
				Maki.Networking.StartGlobalVariableSync();
			}

			Maki.Networking.Machines.OnStartServer();
		}

		public override void OnStopClient()
		{
			base.OnStopClient();

			Maki.Networking.UnregisterClientHandlers();
			Maki.Networking.UnregisterPrefabs();
			Maki.Networking.ClientCallback.Clear();

			// The same syncChangeGlobalVariables flag that starts global variable sync in
			// OnStartServer stops it here when the client stops.
			if( Maki.Networking.syncChangeGlobalVariables )
			{
				Maki.Networking.StopGlobalVariableSync();
			}

			Maki.Networking.Machines.OnStopClient();
		}

		public override void OnStopServer()
		{
			base.OnStopServer();
			Maki.Networking.UnregisterServerHandlers();

			Maki.Networking.Machines.OnStopServer();
		}
	}
}
