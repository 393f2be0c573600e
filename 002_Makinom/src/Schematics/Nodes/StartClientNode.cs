/*
 * Schematic node that starts a UNET client and then waits for it to connect. Execute picks one of
 * three routes: a local client on the local server, the default connection, or an explicit IP and
 * port. It then registers itself with schematic.WaitForNode, passing the timeout and nextFail.
 * While waiting, Tick is polled: once the client is connected it sets nextNode to next and can
 * ready the client. Failed is the timeout path, and it can stop the client.
 */
using UnityEngine;
using Makinom;
using Makinom.Schematics;
using Makinom.UI;
using Makinom.Networking;

using UnityEngine.Networking;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Start Client", "Starts a UNET client and connects to a server.\nThe schematic will continue after the client connected to a server or a defined connection timeout passed.\nIf the client connects to a server, 'Success' will be executed, otherwise 'Failed'.")]
	[NodeInfo("Networking/Client")]
	public class StartClientNode : BaseSchematicCheckNode, INodeUpdate
	{
		[EditorHelp("Server IP", "Define the server IP the client will connect to.")]
		[EditorInfo(separator=true)]
		[EditorLayout("useDefaultConnection", false, autoInit=true)]
		public SchematicString ip;
		
		[EditorHelp("Server Port", "Define the server port the client will connect to.The value will be converted into an int.")]
		[EditorInfo(separator=true, titleLabel="Server Port")]
		[EditorLayout(endCheckGroup=true, endGroups=2, autoInit=true)]
		public SchematicFloat port;

		[EditorHelp("Set Ready", "Set the client to be ready.")]
		public bool setReady = false;
		
		[EditorHelp("Local Client", "Start a local client and connect to a local server.")]
		public bool isLocal = false;
		
		[EditorHelp("Default Connection", "Start the client connecting to the default server IP and port defined in the networking settings.")]
		[EditorLayout("isLocal", false)]
		public bool useDefaultConnection = true;
		
		[EditorHelp("Connection Timeout (s)", "The time in seconds to wait for the connection to be established.\nIf the client can't connect to the server in the defined time, the client will be stopped.")]
		[EditorInfo(separator=true, titleLabel="Connection Timeout")]
		public SchematicFloat time = new SchematicFloat(3);
		
		[EditorHelp("Stop on Fail", "The client is stopped when the connection isn't established during the connection timeout.")]
		public bool stopOnFail = true;
		
		public StartClientNode()
		{
		
		}

		public override void Execute(Schematic schematic)
		{
			if(isLocal)
			{
				// Only this route stores the client directly and calls the machines'
				// OnStartClient. The other routes go through Maki.Networking.StartClient.
				Maki.Networking.Client = ClientScene.ConnectLocalServer();
				Maki.Networking.Machines.OnStartClient(Maki.Networking.Client);
			}
			else if(useDefaultConnection)
			{
				Maki.Networking.StartClient();
			}
			else
			{
				// The port is stored as a float and truncated by the int cast, so 7777.9 becomes
				// 7777.
				Maki.Networking.StartClient(ip.GetValue(schematic), (int)port.GetValue(schematic));
			}
			
			// The node does not call NodeFinished itself. The wait ends either through Tick or
			// after the timeout, with nextFail as the fallback.
			schematic.WaitForNode(this, time.GetValue(schematic), nextFail);
		}
		
		/// <summary>
		/// Returning true with nextNode set to next ends the wait on success. Returning false keeps
		/// the node waiting.
		/// </summary>
		public bool Tick(float delta, Schematic schematic, ref int nextNode)
		{
			if(Maki.Networking.Client != null && Maki.Networking.Client.isConnected)
			{
				nextNode = next;
				if(setReady)
				{
					Maki.Networking.ReadyClient();
				}
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// nextNode is left unchanged here, so the fallback passed to WaitForNode stays in effect.
		/// With stopOnFail off, the client is left running.
		/// </summary>
		public void Failed(Schematic schematic, ref int nextNode)
		{
			if(stopOnFail)
			{
				Maki.Networking.StopClient();
			}
		}
		
		public override string GetNodeDetails()
		{
			// The summary shows the route, and the IP and port only when both other routes are
			// off.
			return isLocal ? "Local Client" : (useDefaultConnection ? "Default Connection" : ip.ToString() + ", " + port.ToString());
		}
		
		public override Color EditorColor
		{
			get{ return Maki.EditorSettings.functionNodeColor; }
		}
	}
}
