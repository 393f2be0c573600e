/*
 * Keeps a list of network machine components and relays each client and server networking event to
 * every registered one. The list is filled by RegisterNetworkMachine, emptied one by one or all at
 * once, and each OnClient, OnServer, OnStart and OnStop method loops over it in registration order
 * with the same arguments. Events that arrive while the list is empty go nowhere.
 */
using Makinom.Behaviours;
using System.Collections.Generic;
using UnityEngine.Networking;

namespace Makinom.Networking {

	public class NetworkMachineHandler {

		/// <summary>
		/// Registered components, without duplicates, in the order they were added; this order is
		/// the order of notification.
		/// </summary>
		private List<NetworkMachineComponent> machines = new List<NetworkMachineComponent> ();

		/// <summary>
		/// A component that is already in the list is ignored, so it is never notified twice for
		/// one event.
		/// </summary>
		public void RegisterNetworkMachine (NetworkMachineComponent machine) {
			if (!machines.Contains (machine)) {
				machines.Add (machine);
			}
		}

		/// <summary>
		/// Removing a component that was never registered does nothing.
		/// </summary>
		public void UnregisterNetworkMachine (NetworkMachineComponent machine) {
			if (machines.Contains (machine)) {
				machines.Remove (machine);
			}
		}

		/// <summary>
		/// Drops all components at once, and later events reach none of them until they are
		/// registered again.
		/// </summary>
		public void ClearNetworkMachines () {
			machines.Clear ();
		}

		public void OnClientConnect (NetworkConnection conn) {
			// Each relay loops by index and checks Count on every pass, so it reads the list as it
			// stands at that moment.
			for (int i = 0; i < machines.Count; i++) {
				machines [i].OnClientConnect (conn);
			}
		}

		public void OnClientDisconnect (NetworkConnection conn) {
			for (int i = 0; i < machines.Count; i++) {
				machines [i].OnClientDisconnect (conn);
			}
		}

		public void OnClientError (NetworkConnection conn, int errorCode) {
			for (int i = 0; i < machines.Count; i++) {
				machines [i].OnClientError (conn, errorCode);
			}
		}

		public void OnClientNotReady (NetworkConnection conn) {
			for (int i = 0; i < machines.Count; i++) {
				machines [i].OnClientNotReady (conn);
			}
		}

		public void OnClientSceneChanged () {
			for (int i = 0; i < machines.Count; i++) {
				machines [i].OnClientSceneChanged ();
			}
		}

		/// <summary>
		/// The server-side relays pass their arguments, such as the player controller ID here,
		/// through unchanged.
		/// </summary>
		public void OnServerAddPlayer (NetworkConnection conn, short playerControllerId) {
			for (int i = 0; i < machines.Count; i++) {
				machines [i].OnServerAddPlayer (conn, playerControllerId);
			}
		}

		public void OnServerConnect (NetworkConnection conn) {
			for (int i = 0; i < machines.Count; i++) {
				machines [i].OnServerConnect (conn);
			}
		}

		public void OnServerDisconnect (NetworkConnection conn) {
			for (int i = 0; i < machines.Count; i++) {
				machines [i].OnServerDisconnect (conn);
			}
		}

		public void OnServerError (NetworkConnection conn, int errorCode) {
			for (int i = 0; i < machines.Count; i++) {
				machines [i].OnServerError (conn, errorCode);
			}
		}

		public void OnServerReady (NetworkConnection conn) {
			for (int i = 0; i < machines.Count; i++) {
				machines [i].OnServerReady (conn);
			}
		}

		public void OnServerRemovePlayer (NetworkConnection conn, PlayerController player) {
			for (int i = 0; i < machines.Count; i++) {
				machines [i].OnServerRemovePlayer (conn, player);
			}
		}

		public void OnServerSceneChanged () {
			for (int i = 0; i < machines.Count; i++) {
				machines [i].OnServerSceneChanged ();
			}
		}

		public void OnStartClient (NetworkClient client) {
			for (int i = 0; i < machines.Count; i++) {
				machines [i].OnStartClient (client);
			}
		}

		public void OnStartServer () {
			for (int i = 0; i < machines.Count; i++) {
				machines [i].OnStartServer ();
			}
		}

		public void OnStopClient () {
			for (int i = 0; i < machines.Count; i++) {
				machines [i].OnStopClient ();
			}
		}

		public void OnStopServer () {
			for (int i = 0; i < machines.Count; i++) {
				machines [i].OnStopServer ();
			}
		}
	}
}
