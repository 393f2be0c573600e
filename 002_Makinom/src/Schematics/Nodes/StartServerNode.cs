/*
 * Schematic nodes for the UNET server: start it with success and failure branches, stop it,
 * disconnect all clients, and check whether it runs in this application. Stop and disconnect act
 * directly when NetworkServer is active here. Otherwise they send a request message through
 * Maki.Networking's client when it can send, and do nothing if neither holds. Each node except the
 * two checks always goes on to next.
 */
using UnityEngine.Networking;
using Makinom.Schematics;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Start Server", "Starts the UNET server in the running application.\nStarting the server can fail if there already is a server running or the port is already used (e.g. by another server).\nIf the server is started successfully, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Networking/Server")]
	public class StartServerNode : BaseSchematicCheckNode
	{
		[EditorHelp("Server Port", "Define the port the server will listen at.\nClients need to connect to this port to reach the server.\nThe value will be converted into an int.", "")]
		[EditorInfo(titleLabel="Server Port", separator=true)]
		[EditorLayout("useDefaultPort", false, endCheckGroup=true, autoInit=true)]
		public SchematicFloat port;
		[EditorHelp("Default Port", "Start the server on the default port defined in the networking settings.", "")]
		public bool useDefaultPort = true;

		public StartServerNode()
		{ }

		public override void Execute(Schematic schematic)
		{
			bool result = false;
			if(useDefaultPort)
			{
				result = Maki.Networking.StartServer();
			}
			else
			{
				result = Maki.Networking.StartServer((int)port.GetValue(schematic));
			}

			// A true result from StartServer takes the success branch (next); false takes
			// nextFail.
			if(result)
				schematic.NodeFinished(next);
			else
				schematic.NodeFinished(nextFail);
		}

		public override string GetNodeDetails()
		{
			// Editor summary: "Default Port", or the port value's text.
			return useDefaultPort ? "Default Port" : port.ToString();
		}

		public override Color EditorColor
		{
			get{ return Maki.EditorSettings.functionNodeColor; }
		}
	}

	[EditorHelp("Stop Server", "Stops the UNET server and disconnects all clients.\nCan be called on the server and clients.", "")]
	[NodeInfo("Networking/Server")]
	public class StopServerNode : BaseSchematicNode
	{
		public StopServerNode()
		{ }

		public override void Execute(Schematic schematic)
		{
			if(NetworkServer.active)
			{
				Maki.Networking.StopServer();
			}
			else if(Maki.Networking.CanClientSend)
			{
				// No server runs here, so a StopServer message type with an empty payload is sent
				// through the client. The node does not check Send's result and moves on at once.
				Maki.Networking.Client.Send((short)Networking.NetMsgType.StopServer, new UnityEngine.Networking.NetworkSystem.EmptyMessage());
			}

			schematic.NodeFinished(next);
		}

		public override Color EditorColor
		{
			get{ return Maki.EditorSettings.functionNodeColor; }
		}
	}

	[EditorHelp("Disconnect All Clients", "Disconnects all clients currently connected to the UNET server.\nCan be called on the server and clients.", "")]
	[NodeInfo("Networking/Server")]
	public class DisconnectAllClientsNode : BaseSchematicNode
	{
		public DisconnectAllClientsNode()
		{ }

		public override void Execute(Schematic schematic)
		{
			if(NetworkServer.active)
			{
				// Runs only where the server is active; a client sends the DisconnectAll message
				// type with an empty payload instead.
				NetworkServer.DisconnectAll();
			}
			else if(Maki.Networking.CanClientSend)
			{
				Maki.Networking.Client.Send((short)Networking.NetMsgType.DisconnectAll, new UnityEngine.Networking.NetworkSystem.EmptyMessage());
			}

			schematic.NodeFinished(next);
		}

		public override Color EditorColor
		{
			get{ return Maki.EditorSettings.functionNodeColor; }
		}
	}

	[EditorHelp("Is Server Active", "Checks if the UNET server is active in this application.\nIf the server is active, 'Active' will be executed, otherwise 'Inactive'.", "")]
	[NodeInfo("Networking/Server", "Check/Networking")]
	public class IsServerActiveNode: BaseSchematicCheckNode
	{
		public IsServerActiveNode()
		{ }

		public override void Execute(Schematic schematic)
		{
			// Checks only this application's NetworkServer state: active goes to next, otherwise
			// nextFail.
			if(NetworkServer.active)
				schematic.NodeFinished(next);
			else
				schematic.NodeFinished(nextFail);
		}

		public override string GetNextName(int index)
		{
			// Output slot 0 is labelled "Active" and slot 1 "Inactive"; any other slot gets an
			// empty label.
			if(index == 0)
				return "Active";
			else if(index == 1)
				return "Inactive";
			else
				return "";
		}

		public override Color EditorColor
		{
			get{ return Maki.EditorSettings.functionNodeColor; }
		}
	}
}
