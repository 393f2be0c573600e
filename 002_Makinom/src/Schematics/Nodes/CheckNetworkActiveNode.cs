/*
 * Schematic check node that branches on whether the UNET server and/or client are running, as
 * chosen by the check field. Execute passes the enum to NetworkHelper.CheckNetworkActive and
 * continues at next on true or at nextFail on false. The node keeps no state between runs.
 */
using UnityEngine;
using Makinom;
using Makinom.Schematics;
using Makinom.UI;

using Makinom.Networking;

using UnityEngine.Networking;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Check Network Active", "Checks if server or client are active.\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.")]
	[NodeInfo("Networking/Networking", "Check/Networking")]
	public class CheckNetworkActiveNode : BaseSchematicCheckNode
	{
		[EditorHelp("Check Network Active", "Select if server or client must be active:\n- Ignore: No check.\n- None: Neither server nor client must be active.\n- Client: The client must be active (server is ignored).\n- Client Only: Only client must be active (server must be inactive).\n- Client Connected: The client must be active and connected to a server (server is ignored).\n- Client Only Connected: The client must be active and connected to a server (server must be inactive).\n- Server: The server must be active (client is ignored).\n- Server Only: Only the server must be active (client must be inactive.\n- Both: Server and client must be active.")]
		public NetworkActiveCheck check = NetworkActiveCheck.Ignore;
		
		public CheckNetworkActiveNode()
		{
		
		}
		
		public override void Execute(Schematic schematic)
		{
			// The enum value alone decides the branch, and the node is not affected by any earlier
			// run.
			if(NetworkHelper.CheckNetworkActive(check))
			{
				schematic.NodeFinished(next);
			}
			else
			{
				schematic.NodeFinished(nextFail);
			}
		}
		
		public override string GetNodeDetails()
		{
			// The enum name is shown as the node's summary text in the editor.
			return check.ToString();
		}
		
		public override Color EditorColor
		{
			get{ return Maki.EditorSettings.functionNodeColor; }
		}
	}
}
