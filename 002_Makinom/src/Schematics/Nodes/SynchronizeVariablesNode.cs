/*
 * Schematic node that synchronizes global variables, or the variables of selected game objects,
 * over UNET. Execute resets a pending-reply counter and calls Sync once for global variables, or
 * once per selected object that has a VariableHandler. Sync builds the messages for the chosen
 * route. A client requests or sends them and registers a callback on the last message of each
 * batch, counting it. A running server broadcasts set messages to all clients without counting.
 * SyncCallback counts replies down and continues at zero, and if nothing was counted Execute
 * continues at once.
 */
using UnityEngine;
using System.Collections.Generic;
using Makinom;
using Makinom.Schematics;
using Makinom.UI;

using Makinom.Networking;

using UnityEngine.Networking;

using System.Text;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Synchronize Variables", "Synchronize global or object variables, only variables that can be synchronized will be used (defined by the include/exclude settings).\nEither gets variables from the server or sends them from the client to the server (updating other clients).\nWhen used on the server (without a local client), the server's variables will be sent to all clients.\nOnly initiates the synchronization and doesn't wait for it to finish - the variables will most likely not be synchronized in the next node(s).")]
	[NodeInfo("Networking/Synchronize", "Value/Variable")]
	public class SynchronizeVariablesNode : BaseSchematicNode
	{
		[EditorHelp("Variable Object")]
		[EditorLayout("useObject", true, endCheckGroup=true, autoInit=true)]
		public SchematicObjectSelection usedObject;
		
		private Schematic schematic;
		/// <summary>
		/// Number of outstanding server replies, one per batch that registered a callback.
		/// </summary>
		private int counter = 0;
		
		[EditorHelp("Route", "Select the route the variables will be synchronized:\n- From Server: Get the variables from the server. When used on the server (without a local client), sends the variables to all clients.\n- To Server: Send the variables of the client to the server (updating all other clients). When used on the server (without a local client), sends the variables to all clients.")]
		public NetworkSendRoute route = NetworkSendRoute.FromServer;
		
		[EditorHelp("All Variables", "Synchronize all variables.")]
		public bool all = false;
		
		[EditorHelp("Object Variables", "Synchronize object variables of a defined game object.\nIf disabled, synchronizes the global variables.")]
		[EditorInfo(separator=true, titleLabel="Object Variables")]
		public bool useObject = false;
		
		[EditorArray(false, "Add Variable", "Adds a variable that will be synchronized.", "", "Remove", "Removes this variable from the list", "", isMove=true, isCopy=true, foldout=true, foldoutText= new string[]{"Synchronize Variable", "Define the variable that will be synchronized.", ""})]
		[EditorLayout("all", false, endCheckGroup=true)]
		public NetworkSyncVariable[] variable = new NetworkSyncVariable[0];
		
		public SynchronizeVariablesNode()
		{
		
		}
		
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			// The object selection is only created from the 'variableObject' sub-file when
			// useObject is enabled.
			if(data.Contains<DataObject>("variableObject") && useObject)
			{
				usedObject = new SchematicObjectSelection();
				usedObject.SetData(data.GetFile("variableObject"));
			}
		}

		public override void Execute(Schematic schematic)
		{
			// Reset on every run because the node instance keeps the count between executions.
			counter = 0;
			this.schematic = schematic;
			
			if(useObject)
			{
				List<GameObject> objects = usedObject.GetObjects(schematic);
				for(int i=0; i<objects.Count; i++)
				{
					// Null entries and objects without a VariableHandler are skipped and add
					// nothing to the counter.
					if(objects[i] != null)
					{
						VariableHandler handler = VariableHandler.GetHandler(objects[i]);
						if(handler != null)
						{
							Sync(objects[i], handler, schematic);
						}
					}
				}
				
				// The object list is returned to the pool once all objects are synced.
				Maki.Pooling.GameObjectLists.Add(objects);
			}
			else
			{
				// Global variables use a null game object on the messages.
				Sync(null, Maki.Game.Variables, schematic);
			}
			
			if(counter == 0)
			{
				schematic.NodeFinished(next);
			}
		}
		
		private void Sync(GameObject gameObject, VariableHandler handler, Schematic schematic)
		{
			if(Maki.Networking.CanClientSend)
			{
				if(route == NetworkSendRoute.FromServer)
				{
					if(all)
					{
						// A full request is a single GameObjectNetMsg, so it counts as one pending
						// reply.
						counter ++;
						GameObjectNetMsg msg = new GameObjectNetMsg(gameObject);
						msg.callbackID = Maki.Networking.ClientCallback.Register(SyncCallback);
						Maki.Networking.Client.Send(NetMsgType.VariableSync, msg);
					}
					else
					{
						// Each configured variable appends its get messages. The key of each pair
						// is the message type used to send it.
						List<KeyValuePair<short, BaseVariableNetMsg>> list = new List<KeyValuePair<short, BaseVariableNetMsg>>();
						for(int i=0; i<variable.Length; i++)
						{
							variable[i].AddGetMessage(schematic, ref list);
						}
						if(list != null && list.Count > 0)
						{
							for(int i=0; i<list.Count; i++)
							{
								// Only the last message of the batch registers a callback and
								// increments the counter. Example: two objects yielding three
								// messages each send six messages and leave counter at 2.
								if(i == list.Count -1)
								{
									counter ++;
									list[i].Value.callbackID = Maki.Networking.ClientCallback.Register(SyncCallback);
								}
								list[i].Value.gameObject = gameObject;
								Maki.Networking.Client.Send(list[i].Key, list[i].Value);
							}
						}
					}
				}
				else if(NetworkSendRoute.ToServer == route)
				{
					List<KeyValuePair<short, BaseVariableNetMsg>> list = null;
					
					if(all)
					{
						// All mode sends whatever the handler returns from GetNetworkSync. A null
						// or empty result sends nothing.
						list = handler.GetNetworkSync();
					}
					else
					{
						list = new List<KeyValuePair<short, BaseVariableNetMsg>>();
						for(int i=0; i<variable.Length; i++)
						{
							variable[i].AddSetMessage(handler, schematic, ref list);
						}
					}
					if(list != null && list.Count > 0)
					{
						for(int i=0; i<list.Count; i++)
						{
							if(i == list.Count -1)
							{
								counter ++;
								list[i].Value.callbackID = Maki.Networking.ClientCallback.Register(SyncCallback);
							}
							list[i].Value.gameObject = gameObject;
							Maki.Networking.Client.Send(list[i].Key, list[i].Value);
						}
					}
				}
			}
			else if(NetworkServer.active)
			{
				// The messages are built the same way as on the To Server route, but broadcast
				// without callbacks, so counter stays 0 and Execute continues immediately.
				List<KeyValuePair<short, BaseVariableNetMsg>> list = null;
				
				if(all)
				{
					list = handler.GetNetworkSync();
				}
				else
				{
					list = new List<KeyValuePair<short, BaseVariableNetMsg>>();
					for(int i=0; i<variable.Length; i++)
					{
						variable[i].AddSetMessage(handler, schematic, ref list);
					}
				}
				if(list != null && list.Count > 0)
				{
					for(int i=0; i<list.Count; i++)
					{
						list[i].Value.gameObject = gameObject;
						NetworkServer.SendToAll(list[i].Key, list[i].Value);
					}
				}
			}
		}
		
		public void SyncCallback()
		{
			// Each reply decrements the counter, and the schematic only continues when the last
			// pending reply arrives.
			counter --;
			if(schematic != null && counter == 0)
			{
				schematic.NodeFinished(next);
			}
		}
		
		public override string GetNodeDetails()
		{
			// The result reads like "Global FromServer: All", or lists each variable separated by
			// ", ".
			StringBuilder msg = new StringBuilder();
			
			if(useObject)
			{
				msg.Append(usedObject.ToString()).Append(" ");
			}
			else
			{
				msg.Append("Global ");
			}
			
			msg.Append(route.ToString());
			
			if(all)
			{
				msg.Append(": All");
			}
			else
			{
				msg.Append(": ");
				for(int i=0; i<variable.Length; i++)
				{
					if(i>0)
					{
						msg.Append(", ");
					}
					msg.Append(variable[i].ToString());
				}
			}
			
			return msg.ToString();
		}
		
		public override Color EditorColor
		{
			get{ return Maki.EditorSettings.functionNodeColor; }
		}
	}
}
