/*
 * Routes networking messages that reach this client into game code. Register binds built-in
 * message types and the custom NetMsgType ids to the private handlers below on the current
 * Maki.Networking.Client, and Unregister removes the same set; both do nothing while no client
 * exists. Connection events are passed on to Maki.Networking.Machines. Data messages are read into
 * typed message objects that apply themselves, for example by calling Change, Mount or
 * LoadLevelClient. Reply messages give a callback ID, sometimes with a value, to
 * Maki.Networking.ClientCallback, so the code waiting on that ID can continue.
 */
using UnityEngine.Networking;

namespace Makinom.Networking {
	public class NetworkClientHandlers {

		/// <summary>
		/// Binds all 29 message types to their handlers. It is skipped entirely when Client is
		/// null, so it has to run after the client has been created; calling it earlier registers
		/// nothing and nothing is retried later. A type added here also has to be added to
		/// Unregister.
		/// </summary>
		public void Register () {
			if (Maki.Networking.Client != null) {
				Maki.Networking.Client.RegisterHandler (MsgType.Connect, OnConnect);
				Maki.Networking.Client.RegisterHandler (MsgType.Disconnect, OnDisconnect);
				Maki.Networking.Client.RegisterHandler (MsgType.Error, OnError);
				Maki.Networking.Client.RegisterHandler (MsgType.NotReady, OnNotReady);
				Maki.Networking.Client.RegisterHandler (MsgType.Scene, OnSceneChanged);
				Maki.Networking.Client.RegisterHandler (NetMsgType.Spawned, PrefabSpawned);
				Maki.Networking.Client.RegisterHandler (NetMsgType.ActivateGameObject, ActivateGameObject);
				Maki.Networking.Client.RegisterHandler (NetMsgType.Mount, Mount);
				Maki.Networking.Client.RegisterHandler (NetMsgType.Unmount, Unmount);
				Maki.Networking.Client.RegisterHandler (NetMsgType.GameStateSync, GameStateSync);
				Maki.Networking.Client.RegisterHandler (NetMsgType.GameStateChanged, GameStateChanged);
				Maki.Networking.Client.RegisterHandler (NetMsgType.GameStatesSynced, GameStatesSynced);
				Maki.Networking.Client.RegisterHandler (NetMsgType.GetServerScene, GetServerScene);
				Maki.Networking.Client.RegisterHandler (NetMsgType.SceneChange, SceneChange);
				Maki.Networking.Client.RegisterHandler (NetMsgType.StringVariable, StringVariable);
				Maki.Networking.Client.RegisterHandler (NetMsgType.BoolVariable, BoolVariable);
				Maki.Networking.Client.RegisterHandler (NetMsgType.IntVariable, IntVariable);
				Maki.Networking.Client.RegisterHandler (NetMsgType.FloatVariable, FloatVariable);
				Maki.Networking.Client.RegisterHandler (NetMsgType.Vector3Variable, Vector3Variable);
				Maki.Networking.Client.RegisterHandler (NetMsgType.RemoveVariable, RemoveVariable);
				Maki.Networking.Client.RegisterHandler (NetMsgType.StringVariableList, StringVariableList);
				Maki.Networking.Client.RegisterHandler (NetMsgType.BoolVariableList, BoolVariableList);
				Maki.Networking.Client.RegisterHandler (NetMsgType.IntVariableList, IntVariableList);
				Maki.Networking.Client.RegisterHandler (NetMsgType.FloatVariableList, FloatVariableList);
				Maki.Networking.Client.RegisterHandler (NetMsgType.Vector3VariableList, Vector3VariableList);
				Maki.Networking.Client.RegisterHandler (NetMsgType.RemoveVariableList, RemoveVariableList);
				Maki.Networking.Client.RegisterHandler (NetMsgType.VariableSynced, VariableSynced);
				Maki.Networking.Client.RegisterHandler (NetMsgType.TaggedMachineID, TaggedMachineID);
				Maki.Networking.Client.RegisterHandler (NetMsgType.TaggedMachineFinished, TaggedMachineFinished);
			}
		}

		/// <summary>
		/// Removes the same 29 message types, in the same order, that Register binds. When no
		/// client exists it does nothing.
		/// </summary>
		public void Unregister () {
			if (Maki.Networking.Client != null) {
				Maki.Networking.Client.UnregisterHandler (MsgType.Connect);
				Maki.Networking.Client.UnregisterHandler (MsgType.Disconnect);
				Maki.Networking.Client.UnregisterHandler (MsgType.Error);
				Maki.Networking.Client.UnregisterHandler (MsgType.NotReady);
				Maki.Networking.Client.UnregisterHandler (MsgType.Scene);
				Maki.Networking.Client.UnregisterHandler (NetMsgType.Spawned);
				Maki.Networking.Client.UnregisterHandler (NetMsgType.ActivateGameObject);
				Maki.Networking.Client.UnregisterHandler (NetMsgType.Mount);
				Maki.Networking.Client.UnregisterHandler (NetMsgType.Unmount);
				Maki.Networking.Client.UnregisterHandler (NetMsgType.GameStateSync);
				Maki.Networking.Client.UnregisterHandler (NetMsgType.GameStateChanged);
				Maki.Networking.Client.UnregisterHandler (NetMsgType.GameStatesSynced);
				Maki.Networking.Client.UnregisterHandler (NetMsgType.GetServerScene);
				Maki.Networking.Client.UnregisterHandler (NetMsgType.SceneChange);
				Maki.Networking.Client.UnregisterHandler (NetMsgType.StringVariable);
				Maki.Networking.Client.UnregisterHandler (NetMsgType.BoolVariable);
				Maki.Networking.Client.UnregisterHandler (NetMsgType.IntVariable);
				Maki.Networking.Client.UnregisterHandler (NetMsgType.FloatVariable);
				Maki.Networking.Client.UnregisterHandler (NetMsgType.Vector3Variable);
				Maki.Networking.Client.UnregisterHandler (NetMsgType.RemoveVariable);
				Maki.Networking.Client.UnregisterHandler (NetMsgType.StringVariableList);
				Maki.Networking.Client.UnregisterHandler (NetMsgType.BoolVariableList);
				Maki.Networking.Client.UnregisterHandler (NetMsgType.IntVariableList);
				Maki.Networking.Client.UnregisterHandler (NetMsgType.FloatVariableList);
				Maki.Networking.Client.UnregisterHandler (NetMsgType.Vector3VariableList);
				Maki.Networking.Client.UnregisterHandler (NetMsgType.RemoveVariableList);
				Maki.Networking.Client.UnregisterHandler (NetMsgType.VariableSynced);
				Maki.Networking.Client.UnregisterHandler (NetMsgType.TaggedMachineID);
				Maki.Networking.Client.UnregisterHandler (NetMsgType.TaggedMachineFinished);
			}
		}

		/// <summary>
		/// Passes the connection, not the message body, to every machine through Machines.
		/// </summary>
		private void OnConnect (NetworkMessage netMsg) {
			Maki.Networking.Machines.OnClientConnect (netMsg.conn);
		}

		/// <summary>
		/// The machines are told about the disconnect first, while the connection is still at hand,
		/// and only then is the local client stopped.
		/// </summary>
		private void OnDisconnect (NetworkMessage netMsg) {
			Maki.Networking.Machines.OnClientDisconnect (netMsg.conn);
            Maki.Networking.StopClient();
		}

		private void OnError (NetworkMessage netMsg) {
			// Reads the built-in error payload so that its numeric error code can be forwarded
			// with the connection.
			UnityEngine.Networking.NetworkSystem.ErrorMessage message = netMsg.ReadMessage<UnityEngine.Networking.NetworkSystem.ErrorMessage> ();
			// The code is forwarded only when reading produced a message; otherwise the error is
			// dropped.
			if (message != null) {
				Maki.Networking.Machines.OnClientError (netMsg.conn, message.errorCode);
			}
		}

		private void OnNotReady (NetworkMessage netMsg) {
			Maki.Networking.Machines.OnClientNotReady (netMsg.conn);
		}

		/// <summary>
		/// The message body is not read; the scene-changed event carries no arguments to the
		/// machines.
		/// </summary>
		private void OnSceneChanged (NetworkMessage netMsg) {
			Maki.Networking.Machines.OnClientSceneChanged ();
		}

		/// <summary>
		/// Reply to a spawn request: the callback ID says which waiting request receives the
		/// spawned game object.
		/// </summary>
		private void PrefabSpawned (NetworkMessage netMsg) {
			CallbackGameObjectNetMsg message = netMsg.ReadMessage<CallbackGameObjectNetMsg> ();
			if (message != null) {
				Maki.Networking.ClientCallback.UseGameObject (message.callbackID, message.gameObject);
			}
		}

		/// <summary>
		/// This and the Mount and Unmount handlers below leave the work to the message object, and
		/// run it only when reading produced a message.
		/// </summary>
		private void ActivateGameObject (NetworkMessage netMsg) {
			ActivateGameObjectNetMsg message = netMsg.ReadMessage<ActivateGameObjectNetMsg> ();
			if (message != null) {
				message.Activate ();
			}
		}

		private void Mount (NetworkMessage netMsg) {
			MountNetMsg message = netMsg.ReadMessage<MountNetMsg> ();
			if (message != null) {
				message.Mount ();
			}
		}

		private void Unmount (NetworkMessage netMsg) {
			UnmountNetMsg message = netMsg.ReadMessage<UnmountNetMsg> ();
			if (message != null) {
				message.Unmount ();
			}
		}

		/// <summary>
		/// GameStateSync and GameStateChanged differ only in the message type read; both apply it
		/// through Change.
		/// </summary>
		private void GameStateSync (NetworkMessage netMsg) {
			GameStateSyncNetMsg message = netMsg.ReadMessage<GameStateSyncNetMsg> ();
			if (message != null) {
				message.Change ();
			}
		}

		private void GameStateChanged (NetworkMessage netMsg) {
			GameStateChangedNetMsg message = netMsg.ReadMessage<GameStateChangedNetMsg> ();
			if (message != null) {
				message.Change ();
			}
		}

		/// <summary>
		/// Carries only a callback ID, so ClientCallback.Use resumes the waiting request with no
		/// value.
		/// </summary>
		private void GameStatesSynced (NetworkMessage netMsg) {
			CallbackNetMsg message = netMsg.ReadMessage<CallbackNetMsg> ();
			if (message != null) {
				Maki.Networking.ClientCallback.Use (message.callbackID);
			}
		}

		private void GetServerScene (NetworkMessage netMsg) {
			CallbackStringNetMsg message = netMsg.ReadMessage<CallbackStringNetMsg> ();
			if (message != null) {
				// The value comes before the callback ID here, the same order UseInt uses further
				// down.
				Maki.Networking.ClientCallback.UseString (message.sceneName, message.callbackID);
			}
		}

		/// <summary>
		/// The scene load on the client is done by the message itself.
		/// </summary>
		private void SceneChange (NetworkMessage netMsg) {
			SceneChangeNetMsg message = netMsg.ReadMessage<SceneChangeNetMsg> ();
			if (message != null) {
				message.LoadLevelClient ();
			}
		}

		/// <summary>
		/// Each single-variable handler, from here through RemoveVariable, reads its own message
		/// type and applies it with Change; removal follows the same path as setting a value.
		/// </summary>
		private void StringVariable (NetworkMessage netMsg) {
			StringVariableNetMsg message = netMsg.ReadMessage<StringVariableNetMsg> ();
			if (message != null) {
				message.Change ();
			}
		}

		private void BoolVariable (NetworkMessage netMsg) {
			BoolVariableNetMsg message = netMsg.ReadMessage<BoolVariableNetMsg> ();
			if (message != null) {
				message.Change ();
			}
		}

		private void IntVariable (NetworkMessage netMsg) {
			IntVariableNetMsg message = netMsg.ReadMessage<IntVariableNetMsg> ();
			if (message != null) {
				message.Change ();
			}
		}

		private void FloatVariable (NetworkMessage netMsg) {
			FloatVariableNetMsg message = netMsg.ReadMessage<FloatVariableNetMsg> ();
			if (message != null) {
				message.Change ();
			}
		}

		private void Vector3Variable (NetworkMessage netMsg) {
			Vector3VariableNetMsg message = netMsg.ReadMessage<Vector3VariableNetMsg> ();
			if (message != null) {
				message.Change ();
			}
		}

		private void RemoveVariable (NetworkMessage netMsg) {
			RemoveVariableNetMsg message = netMsg.ReadMessage<RemoveVariableNetMsg> ();
			if (message != null) {
				message.Change ();
			}
		}

		/// <summary>
		/// The list variants follow the same read-then-Change pattern, once per value type, with
		/// RemoveVariableList as the removal case.
		/// </summary>
		private void StringVariableList (NetworkMessage netMsg) {
			StringVariableListNetMsg message = netMsg.ReadMessage<StringVariableListNetMsg> ();
			if (message != null) {
				message.Change ();
			}
		}

		private void BoolVariableList (NetworkMessage netMsg) {
			BoolVariableListNetMsg message = netMsg.ReadMessage<BoolVariableListNetMsg> ();
			if (message != null) {
				message.Change ();
			}
		}

		private void IntVariableList (NetworkMessage netMsg) {
			IntVariableListNetMsg message = netMsg.ReadMessage<IntVariableListNetMsg> ();
			if (message != null) {
				message.Change ();
			}
		}

		private void FloatVariableList (NetworkMessage netMsg) {
			FloatVariableListNetMsg message = netMsg.ReadMessage<FloatVariableListNetMsg> ();
			if (message != null) {
				message.Change ();
			}
		}

		private void Vector3VariableList (NetworkMessage netMsg) {
			Vector3VariableListNetMsg message = netMsg.ReadMessage<Vector3VariableListNetMsg> ();
			if (message != null) {
				message.Change ();
			}
		}

		private void RemoveVariableList (NetworkMessage netMsg) {
			RemoveVariableListNetMsg message = netMsg.ReadMessage<RemoveVariableListNetMsg> ();
			if (message != null) {
				message.Change ();
			}
		}

		/// <summary>
		/// Reads the same CallbackNetMsg as GameStatesSynced and resumes the waiting request with
		/// no value.
		/// </summary>
		private void VariableSynced (NetworkMessage netMsg) {
			CallbackNetMsg message = netMsg.ReadMessage<CallbackNetMsg> ();
			if (message != null) {
				Maki.Networking.ClientCallback.Use (message.callbackID);
			}
		}

		/// <summary>
		/// Returns the ID from the message to the request that asked for it, through UseInt.
		/// </summary>
		private void TaggedMachineID (NetworkMessage netMsg) {
			TaggedMachineIDNetMsg message = netMsg.ReadMessage<TaggedMachineIDNetMsg> ();
			if (message != null) {
				Maki.Networking.ClientCallback.UseInt (message.taggedID, message.callbackID);
			}
		}

		/// <summary>
		/// Signals only completion, so, as in VariableSynced, just the callback ID is used.
		/// </summary>
		private void TaggedMachineFinished (NetworkMessage netMsg) {
			CallbackNetMsg message = netMsg.ReadMessage<CallbackNetMsg> ();
			if (message != null) {
				Maki.Networking.ClientCallback.Use (message.callbackID);
			}
		}
	}
}
