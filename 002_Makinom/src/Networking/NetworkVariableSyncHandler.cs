/*
 * Mirrors changes of a VariableHandler onto the network. Register subscribes one method per change
 * event and Unregister removes the same set, so the two calls belong together for a handler. Each
 * method sends a message only for keys that Maki.Networking.CheckVariableKey accepts, tags it with
 * the owner GameObject, and Send routes it through the client when it can send, or otherwise to
 * all clients when a server is running.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace Makinom.Networking
{
	public class NetworkVariableSyncHandler
	{
		/// <summary>
		/// Attached to every outgoing message; with the parameterless constructor it stays null.
		/// </summary>
		private GameObject owner;

		public NetworkVariableSyncHandler()
		{
		}

		public NetworkVariableSyncHandler(GameObject owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Subscribing twice makes every change send twice, since each += adds another handler.
		/// </summary>
		public void Register(VariableHandler handler)
		{
			handler.StringChanged += StringChanged;
			handler.BoolChanged += BoolChanged;
			handler.IntChanged += IntChanged;
			handler.FloatChanged += FloatChanged;
			handler.Vector3Changed += Vector3Changed;
			handler.Removed += Removed;
			handler.StringListChanged += StringListChanged;
			handler.BoolListChanged += BoolListChanged;
			handler.IntListChanged += IntListChanged;
			handler.FloatListChanged += FloatListChanged;
			handler.Vector3ListChanged += Vector3ListChanged;
			handler.ListRemoved += ListRemoved;
		}

		public void Unregister(VariableHandler handler)
		{
			handler.StringChanged -= StringChanged;
			handler.BoolChanged -= BoolChanged;
			handler.IntChanged -= IntChanged;
			handler.FloatChanged -= FloatChanged;
			handler.Vector3Changed -= Vector3Changed;
			handler.Removed -= Removed;
			handler.StringListChanged -= StringListChanged;
			handler.BoolListChanged -= BoolListChanged;
			handler.IntListChanged -= IntListChanged;
			handler.FloatListChanged -= FloatListChanged;
			handler.Vector3ListChanged -= Vector3ListChanged;
			handler.ListRemoved -= ListRemoved;
		}

		/// <summary>
		/// Client sending is tried first, so on a host where the client can send, the message goes
		/// through the client; with neither client nor server available the change is dropped.
		/// </summary>
		private void Send(short msgType, MessageBase message)
		{
			if (Maki.Networking.CanClientSend)
				Maki.Networking.Client.Send(msgType, message);
			else if (NetworkServer.active)
				NetworkServer.SendToAll(msgType, message);
		}

		/// <summary>
		/// Keys that fail CheckVariableKey are not sent. Every single-value method below follows
		/// this pattern with its own message class and message type.
		/// </summary>
		public void StringChanged(string key, string value)
		{
			if (Maki.Networking.CheckVariableKey(key))
			{
				var message = new StringVariableNetMsg(key, value);
				message.gameObject = owner;
				Send(NetMsgType.StringVariable, message);
			}
		}

		public void BoolChanged(string key, bool value)
		{
			if (Maki.Networking.CheckVariableKey(key))
			{
				var message = new BoolVariableNetMsg(key, value);
				message.gameObject = owner;
				Send(NetMsgType.BoolVariable, message);
			}
		}

		public void IntChanged(string key, int value)
		{
			if (Maki.Networking.CheckVariableKey(key))
			{
				var message = new IntVariableNetMsg(key, value);
				message.gameObject = owner;
				Send(NetMsgType.IntVariable, message);
			}
		}

		public void FloatChanged(string key, float value)
		{
			if (Maki.Networking.CheckVariableKey(key))
			{
				var message = new FloatVariableNetMsg(key, value);
				message.gameObject = owner;
				Send(NetMsgType.FloatVariable, message);
			}
		}

		public void Vector3Changed(string key, Vector3 value)
		{
			if (Maki.Networking.CheckVariableKey(key))
			{
				var message = new Vector3VariableNetMsg(key, value);
				message.gameObject = owner;
				Send(NetMsgType.Vector3Variable, message);
			}
		}

		/// <summary>
		/// Removals send the remove type in place of a value.
		/// </summary>
		public void Removed(string key, VariableRemoveType type)
		{
			if (Maki.Networking.CheckVariableKey(key))
			{
				var message = new RemoveVariableNetMsg(key, type);
				message.gameObject = owner;
				Send(NetMsgType.RemoveVariable, message);
			}
		}

		/// <summary>
		/// List changes also carry the index and the insert flag exactly as the handler's event
		/// supplies them.
		/// </summary>
		public void StringListChanged(string key, int index, string value, bool insert)
		{
			if (Maki.Networking.CheckVariableKey(key))
			{
				var message = new StringVariableListNetMsg(key, index, value, insert);
				message.gameObject = owner;
				Send(NetMsgType.StringVariableList, message);
			}
		}

		public void BoolListChanged(string key, int index, bool value, bool insert)
		{
			if (Maki.Networking.CheckVariableKey(key))
			{
				var message = new BoolVariableListNetMsg(key, index, value, insert);
				message.gameObject = owner;
				Send(NetMsgType.BoolVariableList, message);
			}
		}

		public void IntListChanged(string key, int index, int value, bool insert)
		{
			if (Maki.Networking.CheckVariableKey(key))
			{
				var message = new IntVariableListNetMsg(key, index, value, insert);
				message.gameObject = owner;
				Send(NetMsgType.IntVariableList, message);
			}
		}

		public void FloatListChanged(string key, int index, float value, bool insert)
		{
			if (Maki.Networking.CheckVariableKey(key))
			{
				var message = new FloatVariableListNetMsg(key, index, value, insert);
				message.gameObject = owner;
				Send(NetMsgType.FloatVariableList, message);
			}
		}

		public void Vector3ListChanged(string key, int index, Vector3 value, bool insert)
		{
			if (Maki.Networking.CheckVariableKey(key))
			{
				var message = new Vector3VariableListNetMsg(key, index, value, insert);
				message.gameObject = owner;
				Send(NetMsgType.Vector3VariableList, message);
			}
		}
		
		/// <summary>
		/// Sends the kind of list change together with the index and the remove type.
		/// </summary>
		public void ListRemoved(string key, VariableListChangeType changeType, int index, VariableRemoveType type)
		{
			if (Maki.Networking.CheckVariableKey(key))
			{
				var message = new RemoveVariableListNetMsg(key, changeType, index, type);
				message.gameObject = owner;
				Send(NetMsgType.RemoveVariableList, message);
			}
		}
	}
}
